/*
 * Destroys its game object time seconds after Start runs.
 */
using UnityEngine;

public class ParticleForceDestroy : MonoBehaviour {

	public float time;

	void Start () {
		Destroy(gameObject, time);
	}
}
