/*
 * Publishes the last instance to wake in a static field.
 */
using UnityEngine;

public class ActivePet : MonoBehaviour {

	public static ActivePet instance;

	void Awake () {
		instance = this;
	}
}
