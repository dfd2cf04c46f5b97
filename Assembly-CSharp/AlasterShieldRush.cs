/*
 * SetDamage must run before any enemy is overlapped, because it stores the source, damage and stun
 * that Update passes on and creates the set that Update checks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rushes forward for its duration, hitting each enemy in its radius once, then is destroyed.
/// </summary>
public class AlasterShieldRush : MonoBehaviour {

	public float speed;
	public float radius;
	public float duration;
	public LayerMask layerMask;

	Transform source;
	float damage;
	float stun;
	HashSet<Collider> hit;

	void Update () {
		transform.position += transform.forward * speed * Time.deltaTime;

		foreach(Collider victim in Physics.OverlapSphere(transform.position, radius, layerMask)){
			// Add returns false for a collider already in the set, so a repeat overlap deals no
			// second hit; non-enemies are never added.
			if(victim.CompareTag("Enemy") && hit.Add(victim)){
				bool dead;
				victim.GetComponent<EnemyHealth>().TakeDamage(source, damage, false, stun, false, out dead);
			}
		}
	}

	public void SetDamage (Transform source, float damage, float stun) {
		this.source = source;
		this.damage = damage;
		this.stun = stun;
		hit = new HashSet<Collider>();
		// The delay counts duration from this call.
		Destroy(gameObject, duration);
	}
}
