/*
 * Drives the battle scene through Host's console commands and checks the pet, the enemies and the
 * potion slots through their fields, positions and saved prefs. Each test sets prefs, loads the
 * battle and advances time with "wait", which steps the engine in 0.02 second frames. Prefs set
 * for one Load stay set for the next load in the same test, and several tests rely on that. Watch
 * collects the clones a prefab makes; a clone that later compares equal to null has been
 * destroyed, through Unity's overloaded equality.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests : SceneTest
{
	/// <summary>
	/// Put on a prefab, its clones wake and add themselves to the list they share.
	/// </summary>
	public class Spawned : MonoBehaviour
	{
		public List<GameObject> made = new List<GameObject> ();
		void Awake () { made.Add (gameObject); }
	}

	static List<GameObject> Watch (string prefab)
	{
		// The list returned belongs to the prefab's own component, so the test keeps reading
		// clones made later.
		return Host.Find ("Battle/Prefabs/" + prefab).AddComponent<Spawned> ().made;
	}

	static PetStatus Load (params string[] prefs)
	{
		// Prefs go in before the load so the scene reads them as it wakes; the 0.1 second wait
		// then runs five more frames.
		Run (prefs);
		Run ("load battle", "wait 0.1");
		return Get<PetStatus> ("Battle/Pet");
	}

	static float Hp (int enemy) { return Get<EnemyHealth> ("Battle/Enemy" + enemy).health; }
	static Transform Pet { get { return Host.Find ("Battle/Pet").transform; } }
	static Transform Player { get { return Host.Find ("Battle/Player").transform; } }
	/// <summary>
	/// Ult asks the GameManager for the pet's ultimate; PressA is the press NGUI would send to
	/// potion slot A.
	/// </summary>
	const string Ult = "send Battle/GameManager PetUlt", PressA = "send Battle/SlotA OnPress true";

	[Fact]
	public void ThePetTakesItsMastersDamageAndItsLevelsValues ()
	{
		PetStatus p = Load ();
		// A level 1 fox with the default master: damage 20, skill 100 every 3 seconds, ult 80
		// every 20 seconds.
		Assert.Equal (new[] { 20f, 100, 3, 80, 20 }, new[] { p.damage, p.skill_valA, p.skill_cd, p.ult_valA, p.ult_cd });
		p = Load ("pref fox_level 4");
		Assert.Equal (new[] { 130f, 2.7f, 110, 17 }, new[] { p.skill_valA, p.skill_cd, p.ult_valA, p.ult_cd });
		// The pet's damage comes from the master's saved data, 50 here, while level 10 gives skill
		// 200 every 2 seconds and ult 170 every 11.
		p = Load ("pref fox_level 10", "pref data_alaster {\"level\":1,\"damage\":50}");
		Assert.Equal (new[] { 50f, 200, 2, 170, 11 }, new[] { p.damage, p.skill_valA, p.skill_cd, p.ult_valA, p.ult_cd });
		p = Load ("pref pet fairy", "pref fairy_level 4");
		Assert.Equal (new[] { 1.3f, 2.6f }, new[] { p.skill_valB, p.ult_valB });
	}

	[Fact]
	public void ThePetWalksToItsFollowPointStopsWithinOneAndSetsOffBeyondTwo ()
	{
		Load ();
		Animator anim = Get<Animator> ("Battle/Pet");
		Assert.Equal (1, anim.GetFloat ("speed"));
		Run ("wait 1.5");
		Vector3 stop = Pet.position, follow = new Vector3 (-2, 0, -2);
		Assert.InRange (Vector3.Distance (stop, follow), 0.5f, 1);
		Assert.Equal (0, anim.GetFloat ("speed"));
		Assert.Equal ((new Vector3 (-2, 0, 3) - stop).normalized, Pet.forward);
		Vector3 away = (follow - stop).normalized;
		// Moving the player 0.6 along the stop-to-follow direction leaves the pet at most 1.6 from
		// a follow point that moves with the player, under two, so it stays; a move of 1.5 puts it
		// at least 2.0 away, and it sets off.
		Player.localPosition = away * 0.6f;
		Run ("wait 0.1");
		Assert.Equal (stop, Pet.position);
		Player.localPosition = away * 1.5f;
		Run ("wait 0.1");
		Assert.Equal (1, anim.GetFloat ("speed"));
		Assert.NotEqual (stop, Pet.position);
	}

	[Fact]
	public void AnAttackHoldsThePetStillUntilItEnds ()
	{
		Load ("pref petCombat 2");
		// At 3.1 seconds the first attack has begun; the far player does not move the pet for 2
		// seconds, only after one more.
		Run ("wait 3.1");
		Vector3 at = Pet.position;
		Player.localPosition = new Vector3 (8, 0, 0);
		Run ("wait 2");
		Assert.Equal (at, Pet.position);
		Run ("wait 1");
		Assert.NotEqual (at, Pet.position);
	}

	[Fact]
	public void TheFoxFiresAtTheNearestEnemyEverySkillCd ()
	{
		Load ("pref fox_level 4");
		Run ("wait 2.5");
		// Skill cd is 2.7 at level 4: no hit by 2.5 seconds, one by 3.7, and only Enemy1, the
		// nearest, loses health.
		Assert.Equal (1000, Hp (1));
		Run ("wait 1.2");
		Assert.Equal (new[] { 974f, 1000, 1000 }, new[] { Hp (1), Hp (2), Hp (3) });
	}

	[Fact]
	public void FlameRushTicksPullsOpensTheChestThenRushes ()
	{
		Load ();
		List<GameObject> rush = Watch ("FlameRush");
		Transform enemy = Host.Find ("Battle/Enemy3").transform;
		Run (Ult, "wait 0.9");
		// At 0.9 seconds the ult has ticked Enemy3 down to 960, pulled it to about 4 from the fox
		// and opened the chest, all before any FlameRush clone.
		Assert.Equal (960, Hp (3));
		Assert.InRange (Vector3.Distance (enemy.position, Pet.position), 3.9f, 4.1f);
		Assert.True (Get<TreasureChest> ("Battle/Chest").opened);
		Assert.Empty (rush);
		Run ("wait 1.1");
		Assert.Equal (944, Hp (3));
		// By 2 seconds a single FlameRush clone has been made and already destroyed.
		Assert.True (rush.Count == 1 && rush [0] == null);
		// The last tick ended the pull: the enemies stay when the fox moves.
		Vector3 at = enemy.position;
		Pet.localPosition = new Vector3 (-2, 0, -30);
		Run ("wait 0.1");
		Assert.Equal (at, enemy.position);
	}

	[Fact]
	public void TheFairysBladeAndSnowBurstHitThenFreezeForUltValB ()
	{
		Load ("pref pet fairy");
		List<GameObject> ice = Watch ("Freezing");
		// The first skill hit lands on Enemy1 only, for 24.
		Run ("wait 4.9");
		Assert.Equal (new[] { 976f, 1000 }, new[] { Hp (1), Hp (2) });
		Run ("wait 1.6", Ult, "wait 1");
		Assert.Equal (new[] { 946f, 970 }, new[] { Hp (1), Hp (2) });
		Run ("wait 0.2");
		Assert.Equal (new[] { 846f, 870 }, new[] { Hp (1), Hp (2) });
		Assert.Equal (3, ice.Count);
		Run ("wait 1.8");
		// The freeze is still on 1.8 seconds later and off after 0.2 more, when the first clone is
		// gone.
		Assert.True (Get<EnemyAI> ("Battle/Enemy2").frozen);
		Run ("wait 0.2");
		Assert.False (Get<EnemyAI> ("Battle/Enemy2").frozen);
		Assert.True (ice [0] == null);
	}

	[Fact]
	public void WrathHitsAroundTheGolemAndTheUltWaitsUltCdOfPlay ()
	{
		Load ("pref pet golem");
		GameManager gm = Get<GameManager> ("Battle/GameManager");
		Host.Find ("Battle/Enemy3").transform.localPosition = new Vector3 (50, 0, 50);
		// Enemy3 is out of reach, and the second Ult in the same instant is refused, so only
		// Enemy1 loses 40, once.
		Run (Ult, Ult);
		Assert.Equal (new[] { 960f, 1000 }, new[] { Hp (1), Hp (3) });
		// Twenty seconds on HOLD do not count toward the ult cooldown: 19.8 seconds of PLAY are
		// still too few, and 20.0 are enough.
		gm.state = GAME_STATE.HOLD;
		Run ("wait 20");
		gm.state = GAME_STATE.PLAY;
		Run ("wait 19.8", Ult);
		Assert.Equal (960, Hp (1));
		Run ("wait 0.2", Ult);
		Assert.Equal (920, Hp (1));
	}

	[Fact]
	public void TheUltIsRefusedWhileThePetAttacks ()
	{
		Load ();
		// At 3.1 seconds the pet is attacking, so the ult is refused; 1.5 seconds later it is
		// accepted and lands 0.9 seconds after that.
		Run ("wait 3.1", Ult, "wait 1");
		Assert.Equal (1000, Hp (3));
		Run ("wait 1.5", Ult, "wait 0.9");
		Assert.Equal (960, Hp (3));
	}

	[Fact]
	public void EachCombatModeTeleportsAsPetMovementSays ()
	{
		Vector3 enemy = new Vector3 (0, 0, 8);
		Load ();
		List<GameObject> fx = Watch ("Fx");
		Run (Ult);
		// With petCombat unset, the ult teleports the pet to (-2, 0, -2) facing forward, with an
		// Fx clone at that spot that is destroyed within 1.1 seconds.
		Assert.Equal (new Vector3 (-2, 0, -2), Pet.position);
		Assert.Equal (Vector3.forward, Pet.forward);
		Assert.Equal (Pet.position, fx [0].transform.position);
		Run ("wait 1.1");
		Assert.True (fx [0] == null);

		Vector3 from = Load ("pref petCombat 1").transform.position;
		Run (Ult);
		// petCombat 1 teleports the pet halfway from where it stood to the enemy at (0, 0, 8) and
		// turns it to face that enemy.
		Assert.Equal (Vector3.Lerp (from, enemy, 0.5f), Pet.position);
		Assert.Equal ((enemy - Pet.position).normalized, Pet.forward);
		// Still toNearest: its auto attack turns but does not teleport.
		Load ();
		Run ("wait 2.8");
		from = Pet.position;
		Run ("wait 0.3");
		Assert.Equal (from, Pet.position);
		Assert.Equal ((enemy - from).normalized, Pet.forward);

		from = Load ("pref petCombat 2").transform.position;
		Run (Ult);
		Assert.Equal (from, Pet.position);
		Assert.Equal ((enemy - from).normalized, Pet.forward);
	}

	[Fact]
	public void APotionPressUsesOneAndTheNextWaitsFourTenths ()
	{
		Load ("pref consumeA hp_potion", "pref consumeA_amount 3");
		PlayerHealth hp = Get<PlayerHealth> ("Battle/Player");
		Run ("send Battle/Player HealByAmount -250", PressA, PressA);
		// Two presses in one instant use one potion: 500 minus 250 plus 30 percent of 500 is 400,
		// the slot label and consumeA_amount drop to 2, and dq_potion counts 1.
		Assert.Equal (400, hp.health);
		Assert.Equal ("2", Text ("Battle/SlotA/Label"));
		Assert.Equal (new[] { 2, 1 }, new[] { PlayerPrefs.GetInt ("consumeA_amount"), PlayerPrefs.GetInt ("dq_potion") });
		// A press 0.3 seconds after a use is refused; at 0.42 seconds it goes through.
		Run ("wait 0.3", PressA);
		Assert.Equal (400, hp.health);
		Run ("wait 0.12", PressA);
		Assert.Equal (500, hp.health);
		Assert.Equal (1, PlayerPrefs.GetInt ("consumeA_amount"));
	}

	[Fact]
	public void EachPotionKindDoesItsWork ()
	{
		Load ("pref consumeA hp_flask", "pref consumeA_amount 1", "pref consumeB mp_potion", "pref consumeB_amount 1");
		PlayerHealth hp = Get<PlayerHealth> ("Battle/Player");
		PlayerStatus st = Get<PlayerStatus> ("Battle/Player");
		st.mp = 100;
		Run ("send Battle/Player HealByAmount -300", PressA, "send Battle/SlotB OnPress true");
		// hp_flask heals a flat 200 (500 - 300 + 200), and mp_potion raises mp from 100 to 160.
		Assert.Equal (new[] { 400f, 160 }, new[] { hp.health, st.mp });
		Load ("pref consumeA cleanser", "pref consumeA_amount 1");
		hp = Get<PlayerHealth> ("Battle/Player");
		hp.poisoned = hp.stunned = hp.burning = hp.frozen = true;
		Run (PressA);
		Assert.False (hp.poisoned || hp.stunned || hp.burning || hp.frozen);
	}

	[Fact]
	public void APressDoesNothingOnAnEmptySlotOnHoldOrAfterTheBattleEnds ()
	{
		Load ("pref consumeA hp_potion", "pref consumeA_amount 3");
		GameManager gm = Get<GameManager> ("Battle/GameManager");
		Run ("send Battle/Player HealByAmount -300", "send Battle/SlotB OnPress true");
		gm.state = GAME_STATE.HOLD;
		Run (PressA);
		gm.state = GAME_STATE.PLAY;
		gm.win = true;
		Run (PressA);
		gm.win = false;
		gm.lose = true;
		Run (PressA);
		Assert.Equal (200, Get<PlayerHealth> ("Battle/Player").health);
		Assert.Equal (new[] { 3, 0 }, new[] { PlayerPrefs.GetInt ("consumeA_amount"), PlayerPrefs.GetInt ("dq_potion") });
	}

	[Fact]
	public void AfterClearRestockTopsTheSlotUpToFiveFromTheStock ()
	{
		Load ("pref consumeA hp_potion", "pref consumeA_amount 2", "pref item_hp_potion 10");
		Run ("send Battle/SlotA AfterClearRestock", "send Battle/SlotB AfterClearRestock");
		// The slot tops up from 2 to 5 by taking 3 of the 10 in stock; the empty slot B stays
		// empty.
		Assert.Equal (new[] { 5, 7 }, new[] { PlayerPrefs.GetInt ("consumeA_amount"), PlayerPrefs.GetInt ("item_hp_potion") });
		Assert.Equal ("", PlayerPrefs.GetString ("consumeB"));
		// consumeA is still hp_potion from the first load; with 1 in stock, the slot only reaches
		// 3.
		Load ("pref consumeA_amount 2", "pref item_hp_potion 1");
		Run ("send Battle/SlotA AfterClearRestock");
		Assert.Equal (new[] { 3, 0 }, new[] { PlayerPrefs.GetInt ("consumeA_amount"), PlayerPrefs.GetInt ("item_hp_potion") });
	}
}
