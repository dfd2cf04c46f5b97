/*
 * Exposes the player object through a static field set in Awake.
 */
using UnityEngine;

public class ActivePlayer : MonoBehaviour {

	public static ActivePlayer instance;

	void Awake () {
		instance = this;
	}
}
