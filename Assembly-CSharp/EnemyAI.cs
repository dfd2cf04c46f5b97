using UnityEngine;

public class EnemyAI : MonoBehaviour {

	public bool frozen;

	Transform pullTarget;
	float pullDistance;
	float pullSpeed;

	void Update () {
		if(!pullTarget || frozen) return;

		float dist = Vector3.Distance(transform.position, pullTarget.position);
		if(dist > pullDistance){
			transform.position = Vector3.MoveTowards(transform.position, pullTarget.position, System.Math.Min(pullSpeed * Time.deltaTime, dist - pullDistance));
		}
	}

	/// <summary>
	/// Drags the enemy toward target at speed until within distance. A null target ends the pull.
	/// </summary>
	public void Pull (Transform target, float distance, float speed) {
		pullTarget = target;
		pullDistance = distance;
		pullSpeed = speed;
	}
}
