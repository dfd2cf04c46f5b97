using UnityEngine;
using EZ_Pooling;

/// <summary>
/// A pooled projectile: flies forward until it hits an enemy or a chest, or its lifetime ends.
/// </summary>
public class LouisaProjectile : MonoBehaviour {

	public float speed;
	public float radius;
	public float lifetime;
	public LayerMask layerMask;

	Transform source;
	float damage;
	bool critical;
	float age;

	void Update () {
		age += Time.deltaTime;
		transform.position += transform.forward * speed * Time.deltaTime;

		if(Hit() || age >= lifetime){
			EZ_PoolManager.Despawn(transform);
		}
	}

	/// <summary>
	/// Starts a flight. The pool reuses the projectile, so this resets it.
	/// </summary>
	public void Shoot (Transform source, float damage, bool critical) {
		this.source = source;
		this.damage = damage;
		this.critical = critical;
		age = 0f;
	}

	bool Hit () {
		foreach(Collider victim in Physics.OverlapSphere(transform.position, radius, layerMask)){
			if(victim.CompareTag("Enemy")){
				bool dead;
				victim.GetComponent<EnemyHealth>().TakeDamage(source, damage, critical, 0f, false, out dead);
				return true;
			}
			if(victim.CompareTag("Chest")){
				victim.GetComponent<TreasureChest>().Open();
				return true;
			}
		}
		return false;
	}
}
