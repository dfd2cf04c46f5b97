/*
 * Holds a pet's level, experience, hunger and skill numbers, and derives skill strength and
 * cooldowns from the level. InitStatus (in play, with the owning player) or InitMenu (in menus)
 * starts an Init coroutine. At the end of the frame it copies the player's damage, loads the level
 * for this pet's id from GameDataManager, computes both skills' values and sets isInited. The Pet_
 * skill scripts wait for isInited and then read these fields. CommenceUlt sends the ultimate to
 * the component that matches the id.
 */
using UnityEngine;
using System.Collections;

public class PetStatus : MonoBehaviour 
{
	public string id;

	public int level;
	public int exp;
	public int hunger;

	[HideInInspector]
	public float damage;
	[HideInInspector]
	public float moveSpd = 5f;

	public PetSkill skillA;
	[HideInInspector]
	public float skill_valA;
	[HideInInspector]
	public float skill_valB;	// duration
	[HideInInspector]
	public float skill_cd;

	public PetSkill skillB;
	[HideInInspector]
	public float ult_valA;
	[HideInInspector]
	public float ult_valB;
	[HideInInspector]
	public float ult_cd;

	PlayerStatus master;

	[HideInInspector]
	public bool isInited;

	public PetCombatType combatType;

	/// <summary>
	/// The combat type is stored as an int under "petCombat" and cast straight to the enum.
	/// </summary>
	public void InitStatus(PlayerStatus dmgSrc){
		master = dmgSrc;
		combatType = (PetCombatType)PlayerPrefs.GetInt("petCombat");

		StartCoroutine(Init());
	}

	IEnumerator Init(){
		// Reading of the master and GameDataManager is deferred to the end of the current frame.
		yield return new WaitForEndOfFrame();

		if(master){
			damage = master.damage;
		}


		GameDataManager gdm = GameDataManager.instance;
		// An id other than fox, golem or fairy keeps level, exp and hunger at their inspector
		// values.
		switch (id) {
		case "fox":
			level = gdm.fox_level;
			exp = gdm.fox_exp;
			hunger = gdm.fox_hunger;
			break;
		case "golem":
			level = gdm.golem_level;
			exp = gdm.golem_exp;
			hunger = gdm.golem_hunger;
			break;
		case "fairy":
			level = gdm.fairy_level;
			exp = gdm.fairy_exp;
			hunger = gdm.fairy_hunger;
			break;
		}

		// Level 1 uses the base values, level 10 the final values, and other levels step from base
		// by (level-1) deltas. Example: baseA 100, deltaA 10 at level 4 gives 130, and
		// baseCooldown 8, deltaCooldown 0.5 gives 6.5. Levels outside 1–10 extrapolate the same
		// way.
		switch (level) {
		case 1:
			skill_valA = skillA.baseA;
			skill_valB = skillA.baseB;
			skill_cd = skillA.baseCooldown;

			ult_valA = skillB.baseA;
			ult_valB = skillB.baseB;
			ult_cd = skillB.baseCooldown;
			break;
		case 10:
			skill_valA = skillA.finalA;
			skill_valB = skillA.finalB;
			skill_cd = skillA.finalCooldown;
			
			ult_valA = skillB.finalA;
			ult_valB = skillB.finalB;
			ult_cd = skillB.finalCooldown;
			break;
		default:
			skill_valA = skillA.baseA + skillA.deltaA * (level-1);
			skill_valB = skillA.baseB + skillA.deltaB * (level-1);
			skill_cd = skillA.baseCooldown - skillA.deltaCooldown * (level-1);

			ult_valA = skillB.baseA + skillB.deltaA * (level-1);
			ult_valB = skillB.baseB + skillB.deltaB * (level-1);
			ult_cd = skillB.baseCooldown - skillB.deltaCooldown * (level-1);
			break;
		}

		isInited = true;
	}

	/// <summary>
	/// Runs Init without setting master, so damage keeps whatever value it already had.
	/// </summary>
	public void InitMenu(){
		StartCoroutine(Init());
	}

	/// <summary>
	/// Needs the component for the matching id on the same object; an unknown id does nothing.
	/// </summary>
	public void CommenceUlt(){
		switch (id) {
		case "fox":
			GetComponent<Pet_Fox>().StartFlameRush();
			break;
		case "golem":
			GetComponent<Pet_Golem>().StartWrath();
			break;
		case "fairy":
			GetComponent<Pet_Fairy>().SnowBurst();
			break;
		}
	}

	[System.Serializable]
	public struct PetSkill
	{
		public string name;

		public float baseA;
		public float deltaA;
		public float finalA;

		public float baseB;
		public float deltaB;
		public float finalB;

		public float baseCooldown;
		public float deltaCooldown;
		public float finalCooldown;
	}
}
