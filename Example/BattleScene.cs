/*
 * Assembles the battle scene under a root that stays inactive, so no component added below it runs
 * Awake until that root is activated. By then every inspector value is set. The saved pet id
 * decides which skills and which pet script the pet gets. The fox or fairy script is wired to the
 * prefab objects only after those prefabs have been created. Enemies and the chest share one layer
 * mask, which is handed to every script that hits things.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The battle scene as a Unity scene file would hold it: objects, components and inspector values.
/// The pet is the one named by PlayerPrefs "pet", the player the character named by "selected".
/// </summary>
public static class BattleScene
{
	public static GameObject Build ()
	{
		GameObject root = new GameObject ("Battle");
		// Keeping the root inactive holds back Awake, so fields such as PlayerStatus.character are
		// set before Awake reads them.
		root.SetActive (false);
		// The Enemy and Chest layer bits combined. For example, with Enemy on layer 8 and Chest on
		// layer 9, the mask is 256 | 512 = 768.
		int targets = 1 << LayerMask.NameToLayer ("Enemy") | 1 << LayerMask.NameToLayer ("Chest");

		// Game data first, so it wakes first.
		Kit.GameData (root);
		Kit.Add<DailyQuest> (root, "DailyQuest");
		// GameManager counts down the ult wait only in PLAY, so starting in PLAY lets that wait
		// run from the first frame.
		Kit.Add<GameManager> (root, "GameManager").state = GAME_STATE.PLAY;
		Kit.Add<CamShaker> (root, "Camera").transform.localPosition = new Vector3 (0, 10, -10);

		GameObject player = Kit.Child (root, "Player");
		player.AddComponent<ActivePlayer> ();
		// PlayerStatus.Awake loads this character's saved data through the game data object added
		// above.
		player.AddComponent<PlayerStatus> ().character = Kit.Selected ();
		player.AddComponent<PlayerHealth> ();

		// The pet: its status, movement, animator and audio, then its own script.
		string id = PlayerPrefs.GetString ("pet");
		// An unset or unknown pet id falls back to fox.
		if (id != "fairy" && id != "golem")
			id = "fox";
		GameObject pet = Kit.Child (root, "Pet");
		pet.transform.localPosition = new Vector3 (-6, 0, -6);
		pet.AddComponent<ActivePet> ();
		PetStatus status = pet.AddComponent<PetStatus> ();
		status.id = id;
		PetMovement movement = pet.AddComponent<PetMovement> ();
		Animator anim = pet.AddComponent<Animator> ();
		pet.AddComponent<AudioSource> ();
		Pet_Fox fox = null;
		Pet_Fairy fairy = null;
		if (id == "fox") {
			// After the name come the base, per-step and final values of A, then the same three of
			// B, then the same three of the cooldown.
			status.skillA = Skill ("Fox Fire", 100, 10, 200, 0, 0, 0, 3, 0.1f, 2);
			status.skillB = Skill ("Flame Rush", 80, 10, 170, 0, 0, 0, 20, 1, 11);
			fox = pet.AddComponent<Pet_Fox> ();
			fox.foxFirePrep = Kit.Add<ParticleSystem> (pet, "FoxFirePrep");
			fox.flameRushPrep = Kit.Add<ParticleSystem> (pet, "FlameRushPrep");
			fox.fireStorm = Kit.Add<ParticleSystem> (pet, "FireStorm");
			fox.frRadius = 15;
			fox.frMaxHit = 5;
			fox.frDelay = 0.2f;
			fox.layerMask = targets;
			fox.fireStormFx = new AudioClip { name = "fire_storm" };
			fox.chargeFx = new AudioClip { name = "charge" };
			anim.AddEvent ("attack", 0.5f, "FoxFire");
			anim.AddEvent ("ult", 1f, "FlameRush");
		} else if (id == "fairy") {
			status.skillA = Skill ("Frost Blade", 120, 10, 210, 1, 0.1f, 2, 4, 0.1f, 3);
			status.skillB = Skill ("Snow Burst", 50, 5, 95, 2, 0.2f, 4, 25, 1, 16);
			fairy = pet.AddComponent<Pet_Fairy> ();
			fairy.snow = Kit.Add<Animator> (pet, "Snow");
			fairy.snowIn = Kit.Add<ParticleSystem> (pet, "SnowIn");
			// The blade whirls in front of the fairy.
			fairy.forstBladeFollow = Kit.Child (pet, "BladeFollow").transform;
			fairy.forstBladeFollow.localPosition = new Vector3 (0, 0, 6);
			fairy.sbRadius = 15;
			fairy.sbMaxHit = 3;
			fairy.sbDelay = 0.3f;
			fairy.layerMask = targets;
			fairy.snowBurst = new AudioClip { name = "snow_burst" };
			fairy.snowPrep = new AudioClip { name = "snow_prep" };
			anim.AddEvent ("attack", 0.5f, "FrostBlade");
		} else {
			status.skillA = Skill ("Stomp", 0, 0, 0, 0, 0, 0, 5, 0, 5);
			status.skillB = Skill ("Wrath", 200, 20, 380, 0, 0, 0, 20, 1, 11);
			// Wrath needs only a radius and the mask; it strikes every enemy and chest within 15
			// units.
			Pet_Golem golem = pet.AddComponent<Pet_Golem> ();
			golem.radius = 15;
			golem.layerMask = targets;
		}

		// Enemies on the layer and tag "Enemy", a chest on "Chest".
		Vector3[] at = { new Vector3 (0, 0, 8), new Vector3 (3, 0, 10), new Vector3 (-3, 0, 12) };
		for (int i = 0; i < at.Length; i++) {
			GameObject enemy = Kit.Body (root, "Enemy" + (i + 1), "Enemy", at [i]);
			// Each enemy starts at 1000 health and goes inactive once damage brings it to zero or
			// below.
			enemy.AddComponent<EnemyHealth> ().health = 1000;
			enemy.AddComponent<EnemyAI> ();
		}
		Kit.Body (root, "Chest", "Chest", new Vector3 (6, 0, 6)).AddComponent<TreasureChest> ();

		// The two potion slots.
		Kit.Slots (root, SceneState.battle);

		// Prefabs stay active under an inactive holder: they never wake, their clones do.
		GameObject prefabs = Kit.Child (root, "Prefabs");
		prefabs.SetActive (false);
		LouisaProjectile foxFire = Kit.Add<LouisaProjectile> (prefabs, "FoxFire");
		foxFire.speed = 20;
		foxFire.radius = 1.5f;
		foxFire.lifetime = 2;
		foxFire.layerMask = targets;
		foxFire.gameObject.AddComponent<NguiEzPoolObject> ();
		AlasterShieldRush flameRush = Kit.Add<AlasterShieldRush> (prefabs, "FlameRush");
		flameRush.speed = 10;
		flameRush.radius = 3;
		flameRush.duration = 1;
		flameRush.layerMask = targets;
		// The blade strikes each enemy inside its 6-unit radius at most once every 0.2 s, up to
		// the maxHit it is given.
		SoulViolentReap frostBlade = Kit.Add<SoulViolentReap> (prefabs, "FrostBlade");
		frostBlade.radius = 6;
		frostBlade.hitInterval = 0.2f;
		frostBlade.layerMask = targets;
		GameObject freezing = Kit.Add<Freeze> (prefabs, "Freezing").gameObject;
		GameObject fx = Kit.Add<ParticleForceDestroy> (prefabs, "Fx").gameObject;
		fx.GetComponent<ParticleForceDestroy> ().time = 1;
		fx.AddComponent<ParticleSystem> ();

		// One Fx prefab serves as the teleport effect and, for the fairy, as both snow effects.
		movement.teleportFx = fx;
		// Unity's object bool test skips whichever pet script was not added.
		if (fox) {
			fox.foxFire = foxFire.transform;
			fox.flameRush = flameRush.gameObject;
		}
		if (fairy) {
			fairy.frostBlade = frostBlade.gameObject;
			fairy.snowTransition = fx;
			fairy.freezing = freezing;
			fairy.snowBurstFx = fx;
		}
		// The root is returned while still inactive.
		return root;
	}

	static PetStatus.PetSkill Skill (string name, float baseA, float deltaA, float finalA, float baseB, float deltaB, float finalB,
		float baseCooldown, float deltaCooldown, float finalCooldown)
	{
		return new PetStatus.PetSkill {
			name = name, baseA = baseA, deltaA = deltaA, finalA = finalA, baseB = baseB, deltaB = deltaB, finalB = finalB,
			baseCooldown = baseCooldown, deltaCooldown = deltaCooldown, finalCooldown = finalCooldown
		};
	}
}
