/*
 * Runs the fox pet's two attacks. Update counts up to skill_cd and starts Fox Fire whenever no
 * attack is in progress. StartFlameRush is the ultimate, entered through PetStatus.CommenceUlt.
 * Both paths set commencingAttack, lock PetMovement and position the pet by combat type. FoxFire
 * fires a pooled projectile, and FlameRush spawns the rush object. Each then schedules EnableMove
 * two seconds later, which clears the flag, unlocks movement and resets the timer.
 * FlameRushSequence deals repeated area damage while pulling enemies, but it does not re-enable
 * movement itself.
 */
using UnityEngine;
using System.Collections;
using EZ_Pooling;

public class Pet_Fox : MonoBehaviour {

	public ParticleSystem foxFirePrep;
	public ParticleSystem flameRushPrep;
	public ParticleSystem fireStorm;

	public Transform foxFire;
	public GameObject flameRush;

	public float frRadius;
	public float frMaxHit;
	public float frDelay;

	public LayerMask layerMask;

	public AudioClip fireStormFx;
	public AudioClip chargeFx;

	AudioSource m_audio;

	PetStatus status;
	PetMovement movement;
	Animator anim;
	GameManager manager;

	float autoTimer;

	bool commencingAttack;

	void Start () {
		manager = GameManager.instance;
		status = GetComponent<PetStatus>();
		anim = GetComponent<Animator>();
		movement = GetComponent<PetMovement>();
		m_audio = GetComponent<AudioSource>();
	}

	void Update () {
		if(!status.isInited) return;
		// Nothing runs before PetStatus has set isInited, and the timer pauses while the game is
		// on HOLD or an attack is running.
		if(manager.state == GAME_STATE.HOLD) return;
		if(commencingAttack) return;

		autoTimer += Time.deltaTime;

		if(autoTimer >= status.skill_cd){
			autoTimer = 0;
			StartFoxFire();
		}
	}

	void StartFoxFire(){
		CancelInvoke();
		movement.DisableMove();

		switch(status.combatType){
		case PetCombatType.toMaster:
			movement.TeleportToTarget();
			movement.LookAtClosestEnemy();
			break;
		// Unlike the ultimate, the toNearest auto attack turns toward the enemy without
		// teleporting.
		case PetCombatType.toNearest:
			movement.LookAtClosestEnemy();
			break;
		case PetCombatType.free:
			movement.LookAtClosestEnemy();
			break;
		}

		commencingAttack = true;
		foxFirePrep.Play();
		if(chargeFx){
			m_audio.PlayOneShot(chargeFx);
		}
		anim.SetTrigger("attack");
	}

	public void FoxFire(){
		// Spawned from the EZ pool 1 unit above the charge effect, facing the way the fox faces.
		// Damage is skill_valA percent of the pet's damage.
		Transform fireObj = EZ_PoolManager.Spawn(foxFire, foxFirePrep.transform.position + Vector3.up * 1f, transform.rotation);
		fireObj.GetComponent<LouisaProjectile>().Shoot(transform, status.damage * (status.skill_valA/100f), false);

		CamShaker.instance.ShakeWithParam(1.3f, 0.3f);
		Invoke("EnableMove", 2f);
	}

	public void StartFlameRush(){
		// Refused while any attack runs, so UltSuccess is only reported when the ult starts.
		if(commencingAttack) return;

		GameManager.instance.UltSuccess();
		CancelInvoke();
		movement.DisableMove();

		switch(status.combatType){
		case PetCombatType.toMaster:
			movement.TeleportToTarget();
			movement.LookAtFront();
			break;
		case PetCombatType.toNearest:
			movement.TeleportToNearest();
			movement.LookAtClosestEnemy();
			break;
		case PetCombatType.free:
			movement.LookAtClosestEnemy();
			break;
		}

		commencingAttack = true;

		if(fireStormFx){
			m_audio.PlayOneShot(fireStormFx);
		}
		StartCoroutine(FlameRushSequence());
	}

	IEnumerator FlameRushSequence(){
		anim.SetTrigger("ult");

		if(flameRushPrep){
			flameRushPrep.Play();
		}

		if(fireStorm){
			fireStorm.Play();
		}
		
		CamShaker.instance.ShakeWithParam(0.7f, 0.3f);

		// Resets the auto timer so the next Fox Fire is not due right after the ult.
		autoTimer = 0f;
		for(int i = 0; i < frMaxHit; i++){
			// Each tick deals half of ult_valA percent: damage 80 with ult_valA 150 gives 60 per
			// tick. There are ceil(frMaxHit) ticks frDelay apart.
			float finDmg = status.damage * (status.ult_valA/200f);
			Collider[] victims = Physics.OverlapSphere(transform.position, frRadius, layerMask);
			foreach(Collider victim in victims){
				if(victim.CompareTag("Enemy")){
					bool dead;
					victim.GetComponent<EnemyHealth>().TakeDamage(transform, finDmg, false, 0f, false, out dead);
					// Every tick but the last pulls enemies toward the fox. The last tick passes
					// null instead of the fox's transform.
					if(i == frMaxHit - 1){
						victim.GetComponent<EnemyAI>().Pull(null, 4f, 100f);
					}else{
						victim.GetComponent<EnemyAI>().Pull(transform, 4f, 100f);
					}
				}
				if(victim.CompareTag("Chest")){
					victim.GetComponent<TreasureChest>().Open();
				}
			}
			
			yield return new WaitForSeconds(frDelay);
		}
	}

	public void FlameRush(){
		// The offset is in world space: 4 units toward world -z whatever way the fox faces. The
		// rush deals the full ult_valA percent.
		GameObject rush = (GameObject)Instantiate(flameRush, transform.position + new Vector3(0f, 0f, -4f), transform.rotation);
		rush.GetComponent<AlasterShieldRush>().SetDamage(transform, status.damage * (status.ult_valA/100f), 0f);

		CamShaker.instance.ShakeWithParam(1.3f, 0.3f);
		Invoke("EnableMove", 2f);
	}

	/// <summary>
	/// Within this class, only FoxFire and FlameRush schedule this call.
	/// </summary>
	void EnableMove(){
		commencingAttack = false;
		movement.EnableMove();

		autoTimer = 0f;
	}
}
