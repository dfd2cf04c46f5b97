/*
 * Drives the menu scene through Host's console commands and checks the costume viewer, the daily
 * challenges, the booster, the timed buffs and small scene objects through prefs, label texts and
 * active states. Most tests set "dailyDate" to today first, so loading does not start a new day;
 * setting it to 2000-01-01 forces a new one. Output returns what the given commands printed, which
 * is how scene loads and opened URLs are checked.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuDailyTests : SceneTest
{
	/// <summary>
	/// V, D and T are path prefixes for the costume viewer, the daily group and the timed buff
	/// object.
	/// </summary>
	const string V = "Menu/MainMenu/CostumeViewer", D = "Menu/Daily/", T = "Menu/TimedBuff";
	/// <summary>
	/// Today's date in the format the daily refresh compares, so loads made with it keep the day's
	/// entries.
	/// </summary>
	static readonly string Today = "pref dailyDate " + DateTime.Now.ToString ("yyyy-MM-dd");

	static void OpenViewer (int saved, int ruby = 0)
	{
		// Louisa's costumes have ids 301 to 305, so saved holds one of these or 0; the viewer is
		// activated before OpenViewer is sent to it.
		Run ("pref selected louisa", "pref costume_louisa " + saved, "pref ruby " + ruby, Today, "load menu", "activate " + V + " on", "send " + V + " OpenViewer");
	}

	static bool On (string path)
	{
		return Host.Find (path).activeSelf;
	}

	static bool Worn (int i)
	{
		return On ("Menu/Character/Costume" + i);
	}

	[Fact]
	public void TheViewerShowsTheSavedCostumeAndStepsRoundWithPricesAndPanels ()
	{
		Run ("pref costume_louisa_4 1");
		// A saved 303 opens at index 3, locked and priced 75; costume_louisa_4 has already
		// unlocked index 4.
		OpenViewer (303);
		Assert.StartsWith ("LNY Louisa", Text (V + "/Name"));
		Assert.True (Worn (3) && !Worn (0));
		Assert.True (On (V + "/Locked") && !On (V + "/Unlocked"));
		Assert.Equal ("75", Text (V + "/Price"));

		Run ("send " + V + " Next");
		Assert.True (Worn (4) && !Worn (3));
		Assert.True (On (V + "/Unlocked") && !On (V + "/Locked"));

		// Two more steps go to 4 and 5, then wrap to 0, "No Costume", which counts as unlocked;
		// Previous from 0 wraps to 5, priced 125.
		Run ("send " + V + " Next", "send " + V + " Next");
		Assert.Equal ("No Costume", Text (V + "/Name"));
		Assert.True (Worn (0) && On (V + "/Unlocked"));

		Run ("send " + V + " Previous");
		Assert.StartsWith ("Elysian Knight Louisa", Text (V + "/Name"));
		Assert.Equal ("125", Text (V + "/Price"));
	}

	[Fact]
	public void BuyingSpendsRubyOnlyWhenItCoversThePriceAndSelectSavesTheId ()
	{
		OpenViewer (0, 100);
		// From 0, Previous reaches index 5 at 125 ruby, more than the 100 held, so the purchase is
		// refused and nothing is saved.
		Run ("send " + V + " Previous", "send " + V + " BuyWithRuby");
		Assert.Equal (100, PlayerPrefs.GetInt ("ruby"));
		Assert.False (PlayerPrefs.HasKey ("costume_louisa_5"));
		Assert.True (On (V + "/Locked"));

		// Two more steps back reach index 3 at 75: 100 - 75 leaves 25 ruby, and the costume is
		// unlocked.
		Run ("send " + V + " Previous", "send " + V + " Previous", "send " + V + " BuyWithRuby");
		Assert.Equal ("25", Text ("Menu/MainMenu/Ruby"));
		Assert.Equal (1, PlayerPrefs.GetInt ("costume_louisa_3"));
		Assert.True (On (V + "/Unlocked") && !On (V + "/Locked"));

		Run ("send " + V + " Select");
		// Select saves the id, 300 + 3, and closes the viewer.
		Assert.Equal (303, PlayerPrefs.GetInt ("costume_louisa"));
		Assert.False (On (V));
		Assert.True (Worn (3));
	}

	[Fact]
	public void ClosingTheViewerPutsTheSavedCostumeBack ()
	{
		OpenViewer (302);
		// Closing after stepping from 302 to index 3 puts costume 2 back on and leaves the saved
		// id alone.
		Run ("send " + V + " Next", "send " + V + " CloseViewer");
		Assert.True (Worn (2) && !Worn (3));
		Assert.False (On (V));
		Assert.Equal (302, PlayerPrefs.GetInt ("costume_louisa"));
	}

	[Fact]
	public void ANewDayRefreshesEntriesAndTheBoosterButTheSameDayKeepsThem ()
	{
		Run ("pref dailyDate 2000-01-01", "pref entry_treasure 1", "pref premium 1", "pref dailyBoosterQuota 0", "pref stageProgress 23", "load menu");
		// An old date with premium 1 refills each challenge to 3 entries, offers the booster at
		// stage 23 and stores today's date.
		Assert.Equal ("[ffffff]Entry : 3", Text (D + "Treasure/Entry"));
		Assert.Equal (3, PlayerPrefs.GetInt ("entry_march"));
		Assert.True (On (D + "Booster/Activate"));
		Assert.Equal (DateTime.Now.ToString ("yyyy-MM-dd"), PlayerPrefs.GetString ("dailyDate"));

		Run ("pref entry_treasure 1", "pref premium 0", "pref dailyBoosterQuota 0", "load menu");
		// The same day keeps entry_treasure at 1, and with premium 0 and no quota the booster
		// shows its no-charges text; a later new day without premium refills to 2.
		Assert.Equal ("[ffffff]Entry : 1", Text (D + "Treasure/Entry"));
		Assert.False (On (D + "Booster/Activate"));
		Assert.Equal ("No charges left. Come back tomorrow!", Text (D + "Booster/Info"));

		Run ("pref dailyDate 2000-01-01", "load menu");
		Assert.Equal ("[ffffff]Entry : 2", Text (D + "Treasure/Entry"));
	}

	[Fact]
	public void HoldingAChallengeEntersAtOneAndAHalfSecondsAndLocksTheOther ()
	{
		Run ("pref timeCounter 100.0", "pref buff_exp_end 1000.5", "load menu", "send " + D + "Treasure OnPress true", "wait 1");
		// One second of a 1.5 second hold fills about two thirds of the bar; releasing the press
		// empties it.
		Assert.InRange (Get<UISlider> (D + "Treasure/Progress").value, 0.6f, 0.7f);
		Run ("send " + D + "Treasure OnPress false", "wait 0.1");
		Assert.Equal (0f, Get<UISlider> (D + "Treasure/Progress").value);

		Assert.DoesNotContain ("Load", Output ("send " + D + "Treasure OnPress true", "wait 1"));
		// A fresh hold enters at 1.6 seconds, leaves entry_treasure at 1 and saves the scene in
		// loadLevel.
		Assert.Contains ("LoadScene treasure", Output ("wait 0.6"));
		Assert.Equal (1, PlayerPrefs.GetInt ("entry_treasure"));
		Assert.Equal ("[ffffff]Entry : 1", Text (D + "Treasure/Entry"));
		Assert.Equal ("treasure", PlayerPrefs.GetString ("loadLevel"));

		Get<UILabel> ("Menu/MainMenu/ExpTime").text = "";
		// Once treasure is entered, holding March for 2 seconds loads nothing, leaves entry_march
		// at 2 and the bar empty, and the cleared ExpTime label stays empty.
		Assert.DoesNotContain ("LoadScene", Output ("send " + D + "March OnPress true", "wait 2"));
		Assert.Equal (2, PlayerPrefs.GetInt ("entry_march"));
		Assert.Equal (0f, Get<UISlider> (D + "March/Progress").value);
		Assert.Equal ("", Text ("Menu/MainMenu/ExpTime"));
	}

	[Fact]
	public void WithoutEntriesTheBarHidesAndHoldsDoNothing ()
	{
		Run (Today, "pref entry_treasure 0", "pref entry_march 1", "load menu");
		// With no entries the progress bar is hidden, the count turns red and a hold prints
		// nothing.
		Assert.False (On (D + "Treasure/Progress"));
		Assert.Equal ("[ff0000]Entry : 0", Text (D + "Treasure/Entry"));
		Assert.Equal ("", Output ("send " + D + "Treasure OnPress true", "wait 2"));
		Assert.Equal (0, PlayerPrefs.GetInt ("entry_treasure"));

		Run ("send " + D + "Treasure OnPress false", "send " + D + "March OnPress true", "wait 1.6");
		Assert.Equal ("[ff0000]Entry : 0", Text (D + "March/Entry"));
	}

	[Fact]
	public void TheBoosterShowsFromStage23AndActivatesTenUses ()
	{
		Run ("pref stageProgress 22", "load menu");
		Assert.False (On (D + "Booster/Activate") || On (D + "Notifier"));

		Run ("pref stageProgress 23", "pref dailyDate 2000-01-01", "load menu");
		Assert.True (On (D + "Booster/Activate") && On (D + "Booster/Notifier"));
		Assert.True (On (D + "Notifier"));

		Run ("send " + D + "Booster ActivateBooster");
		// Activation sets a quota of 10 uses and hides the button and both notifiers.
		Assert.Equal ("Booster is Active. Usage remaining : 10", Text (D + "Booster/Info"));
		Assert.Equal (10, PlayerPrefs.GetInt ("dailyBoosterQuota"));
		Assert.False (On (D + "Booster/Activate") || On (D + "Booster/Notifier"));
		Assert.False (On (D + "Notifier"));
	}

	[Fact]
	public void TheGroupNotifierShowsWhileAnySourceFlagsAndUnlockablesFollowProgress ()
	{
		// The group notifier stays on while any added source has not been removed, here source 1.
		Run (Today, "pref stageProgress 10", "load menu", "send Menu/Daily AddNotif 0", "send Menu/Daily AddNotif 1", "send Menu/Daily RemoveNotif 0");
		Assert.True (On (D + "Notifier"));
		Run ("send Menu/Daily RemoveNotif 1");
		Assert.False (On (D + "Notifier"));

		// At stage 10 the threshold-10 unlockable is enabled with its blocker hidden, and
		// threshold 30 stays blocked.
		Assert.True (Get<UIButton> (D + "Unlock10").isEnabled);
		Assert.False (On (D + "Unlock10/Blocker"));
		Assert.False (Get<UIButton> (D + "Unlock30").isEnabled);
		Assert.True (On (D + "Unlock30/Blocker"));
	}

	[Fact]
	public void ATimedBuffEndsFifteenMinutesPastPlayTimeAndAgainExtendsIt ()
	{
		Run (Today, "pref timeCounter 100.0", "load menu", "send " + T + " ActivateEXP");
		float end = PlayerPrefs.GetFloat ("buff_exp_end");
		// The end is the play-time counter plus 900 seconds, shown as "15 min"; activating again
		// adds another 900 to the end, shown as "30 min".
		Assert.Equal (Get<GameDataManager> ("Menu/GameData").timeCounter + 900f, end, 0.01f);
		Run ("wait 1.1");
		Assert.Equal ("15 min", Text ("Menu/MainMenu/ExpTime"));
		Run ("send " + T + " ActivateEXP", "wait 1");
		Assert.Equal (end + 900f, PlayerPrefs.GetFloat ("buff_exp_end"), 0.01f);
		Assert.Equal ("30 min", Text ("Menu/MainMenu/ExpTime"));
	}

	[Fact]
	public void AtItsEndABuffShowsZeroAndEnds ()
	{
		Run (Today, "pref timeCounter 100.0", "pref buff_exp_end 101.5", "pref buff_loot_end 101.5", "load menu", "wait 2.1");
		// Both buffs end 1.5 seconds past the counter: after 2.1 seconds both labels read zero,
		// the flags are off and the end keys are deleted.
		Assert.Equal ("00:00:00", Text ("Menu/MainMenu/ExpTime"));
		Assert.Equal ("00:00:00", Text ("Menu/MainMenu/LootTime"));
		TimedBuff buff = Get<TimedBuff> (T);
		Assert.False (buff.expActive || buff.lootActive);
		Assert.False (PlayerPrefs.HasKey ("buff_exp_end") || PlayerPrefs.HasKey ("buff_loot_end"));
	}

	[Fact]
	public void ABuffThatEndedWhileTheCountdownWasStoppedIsClearedAtTheStart ()
	{
		Run (Today, "pref timeCounter 9000.0", "pref buff_loot_end 7000.0", "load menu", "send " + T + " ActivateLoot", "wait 1.1");
		// The saved loot end of 7000 is already behind a counter of 9000, so it is cleared at
		// load, and activation starts a fresh 15 minutes instead of extending it.
		Assert.Equal ("15 min", Text ("Menu/MainMenu/LootTime"));
	}

	[Fact]
	public void APermanentPurchaseIsLeftOutAndCheckBuffEndsOnlyPassedBuffs ()
	{
		Run (Today, "pref more_exp 1", "pref timeCounter 100.0", "pref buff_exp_end 1000.5", "pref buff_loot_end 5000.5", "load menu", "wait 1");
		// more_exp 1 leaves the exp label empty; loot ends 4900.5 seconds after 100, shown as 82
		// min.
		Assert.Equal ("", Text ("Menu/MainMenu/ExpTime"));
		Assert.Equal ("82 min", Text ("Menu/MainMenu/LootTime"));

		Get<GameDataManager> ("Menu/GameData").timeCounter = 1000.5f;
		// With the counter set exactly at the exp end, CheckBuff ends the exp buff and keeps the
		// loot buff.
		Run ("send " + T + " CheckBuff");
		TimedBuff buff = Get<TimedBuff> (T);
		Assert.False (buff.expActive);
		Assert.False (PlayerPrefs.HasKey ("buff_exp_end"));
		Assert.True (buff.lootActive);
	}

	[Fact]
	public void TheUrlButtonOpensItsUrlAndAnEmptyOneNothing ()
	{
		Run (Today, "load menu");
		Assert.Contains ("OpenURL https://example.com/community", Output ("send Menu/Url OnClick"));
		Assert.Equal ("", Output ("send Menu/UrlEmpty OnClick"));
	}

	[Fact]
	public void TheShowcaseScalesOutAfterNoWingsTimeAndBackAfterWingsTime ()
	{
		Run (Today, "load menu", "wait 1.9");
		Transform t = Host.Find ("Menu/Showcase").transform;
		// Scale stays 1 until noWingsTime of 2 seconds, reaches 1.2 within the 0.5 second tween,
		// and returns to 1 after wingsTime of 3 seconds.
		Assert.Equal (Vector3.one, t.localScale);
		Run ("wait 0.7");
		Assert.Equal (1.2f, t.localScale.x, 0.001f);
		Run ("wait 2.3");
		Assert.Equal (1.2f, t.localScale.x, 0.001f);
		Run ("wait 0.7");
		Assert.Equal (1f, t.localScale.x, 0.001f);
	}

	[Fact]
	public void AParticleObjectIsGoneItsTimeAfterStart ()
	{
		Run (Today, "load menu");
		GameObject fx = Host.Find ("Menu/Fx");
		Run ("wait 1.9");
		// The fx has a time of 2: it is still there at 1.9 seconds and destroyed by 2.1, seen
		// through Unity's null comparison.
		Assert.True (fx != null);
		Run ("wait 0.2");
		Assert.True (fx == null);
	}
}
