/*
 * Damages enemies repeatedly inside a radius that tracks a followed transform. SetDamage must run
 * before the first Update, because Update reads follow and Hit reads hits. Each collider's hit
 * count in hits caps how often that enemy is struck for the whole life of the effect. SkillEnd
 * destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stays on follow and every hitInterval hits each enemy in its radius, up to maxHit times each.
/// The first hit comes at the first frame. Chests in range open.
/// </summary>
public class SoulViolentReap : MonoBehaviour {

	public float radius;
	public float hitInterval;
	public LayerMask layerMask;

	Transform source;
	float damage;
	float stun;
	Transform follow;
	int maxHit;
	GameObject hitFx;
	AudioClip hitSound;
	AudioSource m_audio;

	/// <summary>
	/// Blows dealt so far per collider; a collider not yet in the map counts as zero through
	/// TryGetValue.
	/// </summary>
	Dictionary<Collider, int> hits;
	float timer;

	void Update () {
		transform.position = follow.position;

		timer += Time.deltaTime;
		// The timer resets to zero instead of keeping the remainder. With hitInterval 0.2 at 60
		// fps, a blow lands about every 12 frames.
		if(timer < hitInterval) return;
		timer = 0f;

		foreach(Collider victim in Physics.OverlapSphere(transform.position, radius, layerMask)){
			if(victim.CompareTag("Enemy")){
				Hit(victim);
			}
			if(victim.CompareTag("Chest")){
				victim.GetComponent<TreasureChest>().Open();
			}
		}
	}

	public void SetDamage (Transform source, float damage, float stun, Transform follow, int maxHit, GameObject hitFx, AudioClip hitSound) {
		this.source = source;
		this.damage = damage;
		this.stun = stun;
		this.follow = follow;
		this.maxHit = maxHit;
		this.hitFx = hitFx;
		this.hitSound = hitSound;
		m_audio = GetComponent<AudioSource>();
		hits = new Dictionary<Collider, int>();
		timer = hitInterval;
	}

	void Hit (Collider victim) {
		int n;
		hits.TryGetValue(victim, out n);
		// An enemy that has taken maxHit blows is skipped from then on; with maxHit 0, no enemy is
		// ever hit.
		if(n >= maxHit) return;
		hits[victim] = n + 1;

		bool dead;
		victim.GetComponent<EnemyHealth>().TakeDamage(source, damage, false, stun, false, out dead);
		if(hitFx){
			Instantiate(hitFx, victim.transform.position, hitFx.transform.rotation);
		}
		// The sound plays only when a clip was given and the object carries an AudioSource.
		if(hitSound && m_audio){
			m_audio.PlayOneShot(hitSound);
		}
	}

	public void SkillEnd () {
		Destroy(gameObject);
	}
}
