using UnityEngine;

/// <summary>
/// Jitters the camera around its rest position, which a shake during a shake keeps.
/// </summary>
public class CamShaker : MonoBehaviour {

	public static CamShaker instance;

	Vector3 rest;
	float amount;
	float timeLeft;
	System.Random random = new System.Random();

	void Awake () {
		instance = this;
	}

	void Update () {
		if(timeLeft <= 0f) return;

		timeLeft -= Time.deltaTime;
		transform.localPosition = timeLeft > 0f ? rest + new Vector3(Jitter(), Jitter(), 0f) : rest;
	}

	public void ShakeWithParam (float amount, float duration) {
		if(timeLeft <= 0f){
			rest = transform.localPosition;
		}
		this.amount = amount;
		timeLeft = duration;
	}

	float Jitter () {
		return (float)(random.NextDouble() * 2 - 1) * amount;
	}
}
