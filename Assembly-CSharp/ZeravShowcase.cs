/*
 * Alternates a scale tween forward and back, holding noWingsTime then wingsTime, counted in
 * unscaled time so it runs even when the game's time scale is zero.
 */
using UnityEngine;

public class ZeravShowcase : MonoBehaviour {

	public float noWingsTime;
	public float wingsTime;

	public TweenScale tweener;

	float counter;
	bool iswingsOut;

	void Update(){
		counter += Time.unscaledDeltaTime;

		if(iswingsOut){
			if(counter >= wingsTime){
				tweener.PlayReverse();
				counter = 0;
				iswingsOut = false;
			}
		}else{
			if(counter >= noWingsTime){
				tweener.PlayForward();
				counter = 0;
				iswingsOut = true;
			}
		}
	}
}
