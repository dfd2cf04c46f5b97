/*
 * Runs the fairy pet's two attacks. Update counts up to skill_cd and starts Frost Blade whenever
 * no attack is in progress. SnowBurst is the ultimate, entered through PetStatus.CommenceUlt. Both
 * paths set commencingAttack, lock PetMovement and position the pet by combat type. Frost Blade
 * goes through FrostBlade, then FrostBladeEnd a second later, then EnableMove a second after that.
 * Snow Burst runs a coroutine of repeated area hits, then a stronger final hit that also freezes
 * enemies, then EnableMove. EnableMove clears the flag, unlocks movement and restarts the auto
 * timer.
 */
using UnityEngine;
using System.Collections;

public class Pet_Fairy : MonoBehaviour {

	public GameObject frostBlade;
	public GameObject snowTransition;
	public Transform forstBladeFollow;
	public Animator snow;
	public ParticleSystem snowIn;
	public GameObject freezing;
	public float freezeDuration;
	public GameObject snowBurstFx;
	public float sbRadius;
	public float sbMaxHit;
	public float sbDelay;
	public LayerMask layerMask;
	public AudioClip snowBurst;
	public AudioClip snowPrep;

	PetStatus status;
	PetMovement movement;
	Animator anim;
	GameManager manager;
	AudioSource m_audio;

	float autoTimer;

	bool commencingAttack;

	GameObject blade;

	void Start () {
		manager = GameManager.instance;
		status = GetComponent<PetStatus>();
		anim = GetComponent<Animator>();
		movement = GetComponent<PetMovement>();
		m_audio = GetComponent<AudioSource>();
	}

	void Update () {
		// The timer does not run until PetStatus has computed skill_cd, and it stays paused while
		// the game is on HOLD or an attack is running.
		if(!status.isInited) return;
		if(manager.state == GAME_STATE.HOLD) return;
		if(commencingAttack) return;
	
		autoTimer += Time.deltaTime;

		if(autoTimer >= status.skill_cd){
			autoTimer = 0;
			StartFrostBlade();
		}
	}

	void StartFrostBlade(){
		// Clears any FrostBladeEnd or EnableMove still pending on this component before a new
		// attack.
		CancelInvoke();
		movement.DisableMove();

		switch(status.combatType){
		case PetCombatType.toMaster:
			movement.TeleportToTarget();
			movement.LookAtClosestEnemy();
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
		snow.SetTrigger("spin");
		anim.SetTrigger("attack");
	}

	void FrostBlade(){
		// skill_valA is a percentage of the pet's damage: damage 50 with skill_valA 120 gives 60.
		float finalDmg = status.damage * (status.skill_valA/100f);

		// Stored for FrezeTarget, which reads the field rather than taking a duration.
		freezeDuration = status.skill_valB;

		blade = (GameObject)Instantiate(frostBlade, transform.position, frostBlade.transform.rotation);
		blade.GetComponent<SoulViolentReap>().SetDamage(transform, finalDmg, 0f, forstBladeFollow, 1, null, null);

		Invoke("FrostBladeEnd", 1f);
	}

	void FrostBladeEnd(){
		snow.SetTrigger("idle");
		blade.GetComponent<SoulViolentReap>().SkillEnd();
		// The transition effect appears 2 units below the blade's current position.
		Instantiate(snowTransition, blade.transform.position - Vector3.up * 2f, snowTransition.transform.rotation);
		snowIn.Play();

		Invoke("EnableMove", 1f);
	}
	
	public void SnowBurst(){
		// Refused while any attack runs, so UltSuccess is only reported when the ult actually
		// starts.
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

		freezeDuration = status.ult_valB;

		commencingAttack = true;
		Instantiate(snowBurstFx, transform.position, snowBurstFx.transform.rotation);
		m_audio.PlayOneShot(snowPrep);
		snow.SetTrigger("spin");
		anim.SetTrigger("ult");

		StartCoroutine(SnowBurstSequence());
	}

	IEnumerator SnowBurstSequence(){
		autoTimer = 0f;

		bool dead;
		// Each tick deals ult_valA/100 of damage to every Enemy in sbRadius and opens every Chest.
		// There are ceil(sbMaxHit) ticks sbDelay apart, so 5 ticks at 0.2 take about 1 second.
		float finDmg = status.damage * (status.ult_valA / 100);
		for (int i = 0; i < sbMaxHit; i++) {
			Collider[] victims = Physics.OverlapSphere (transform.position, sbRadius, layerMask);	
			foreach (Collider victim in victims) {
				if (victim.CompareTag ("Enemy")) {
					victim.GetComponent<EnemyHealth> ().TakeDamage (transform, finDmg, false, 0f, false, out dead);
				}
				if (victim.CompareTag ("Chest")) {
					victim.GetComponent<TreasureChest> ().Open ();
				}
			}

			yield return new WaitForSeconds (sbDelay);
		}

		yield return new WaitForSeconds(0.2f);

		// The final hit divides by 10 rather than 100, so it is ten times a tick: damage 50,
		// ult_valA 200 gives 100 per tick and 1000 at the end.
		finDmg = status.damage * (status.ult_valA / 10f);
		Collider[] finalVictims = Physics.OverlapSphere (transform.position, sbRadius, layerMask);	
		foreach (Collider victim in finalVictims) {
			if (victim.CompareTag ("Enemy")) {
				victim.GetComponent<EnemyHealth> ().TakeDamage (transform, finDmg, false, 0f, false, out dead);
				FrezeTarget(victim.transform);
			}
			if (victim.CompareTag ("Chest")) {
				victim.GetComponent<TreasureChest> ().Open ();
			}
		}
		CamShaker.instance.ShakeWithParam(1f, 0.3f);

		if(snowBurst){
			m_audio.PlayOneShot(snowBurst);
		}

		snow.SetTrigger("idle");
		snowIn.Play();

		// Because EnableMove resets autoTimer, the next Frost Blade waits a full skill_cd after
		// the ult ends.
		Invoke("EnableMove", 1f);
	}

	/// <summary>
	/// Spawns the freeze effect at the target and hands it the target's EnemyAI and the current
	/// freezeDuration.
	/// </summary>
	public void FrezeTarget(Transform t){
		GameObject frzObj = (GameObject)Instantiate(freezing, t.position, freezing.transform.rotation);
		frzObj.GetComponent<Freeze>().FreezeEnemy(t.GetComponent<EnemyAI>(), freezeDuration);
	}

	void EnableMove(){
		commencingAttack = false;
		movement.EnableMove();

		autoTimer = 0;
	}
}
