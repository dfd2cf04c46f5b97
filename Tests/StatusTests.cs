/*
 * Opens the status page after seeding saved character data. It checks the shown level, SP, stats,
 * bonus rows and abilities, then the add, cancel, confirm and reset flows and what they write back
 * to data_<name>. The numbers across the tests fit 3 SP per level above 1, a base stat equal to
 * the level, and 2 damage for each STR point.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StatusTests : SceneTest
{
	const string S = "Menu/Status/";
	/// <summary>
	/// The JSON is left open so each test can append more fields and the closing brace.
	/// </summary>
	const string Al = "pref data_alaster {\"character\":0,\"level\":10,\"damage\":20,\"defense\":10,\"critical\":5,\"hp\":500,\"mp\":200,\"hpRegen\":1,\"mpRegen\":1";

	/// <summary>
	/// Prefs go in before load, so the scene is built from them.
	/// </summary>
	static void Open (params string[] prefs)
	{
		Run (prefs);
		Run ("load menu", "send Menu/Status OpenStatus");
	}

	static string Row (string row)
	{
		return Text (S + "Details/" + row + "/val");
	}

	static bool On (string path)
	{
		return Host.Find (path).activeSelf;
	}

	/// <summary>
	/// Reads back what Confirm or Reset saved for alaster.
	/// </summary>
	static PlayerAttributes Saved ()
	{
		return JsonUtility.FromJson<PlayerAttributes> (PlayerPrefs.GetString ("data_alaster"));
	}

	[Fact]
	public void OpenStatusShowsTheSavedLevelExpAndSp ()
	{
		// Level 10 gives 27 SP, and 5 points in each of four stats spend 20, leaving 7. 450 of
		// 1,000 exp sets the bar to 0.45.
		Open ("pref selected edna", "pref data_edna {\"character\":1,\"level\":10,\"exp\":450,\"Str\":5,\"Agi\":5,\"Int\":5,\"Vit\":5}");
		Assert.Equal (1f, Get<UIWidget> ("Menu/Status").alpha);
		Assert.Equal ("Lv 10", Text (S + "Main/level"));
		Assert.Equal (0.45f, Get<UISlider> (S + "Main/level/exp").value, 3);
		Assert.Equal ("450/1,000", Text (S + "Main/level/exp/expLabel"));
		Assert.Equal ("SP : 7", Text (S + "Main/SP"));
		Assert.True (On (S + "Main/SPReminder") && On ("Menu/MainMenu/StatusReminder"));
	}

	[Fact]
	public void PastTheTableItShowsMaxAnUnknownSelectionShowsAlasterAndSpZeroAddsNothing ()
	{
		// The unknown selection falls back to alaster, whose level 11 is past the exp table. His
		// 30 spent points equal 3 × 10, so SP is 0 and AddSTR changes nothing.
		Open ("pref selected zed", "pref data_edna {\"character\":1,\"level\":3}", "pref data_alaster {\"character\":0,\"level\":11,\"Str\":10,\"Agi\":10,\"Int\":10}");
		Assert.Equal ("Lv 11", Text (S + "Main/level"));
		Assert.Equal (1f, Get<UISlider> (S + "Main/level/exp").value);
		Assert.Equal ("MAX", Text (S + "Main/level/exp/expLabel"));
		Run ("send Menu/Status AddSTR");
		Assert.Equal ("SP : 0", Text (S + "Main/SP"));
		Assert.False (On (S + "Main/SPReminder") || On ("Menu/MainMenu/StatusReminder"));
	}

	[Fact]
	public void EquipmentCostumesAndThePassiveAddToTheBonuses ()
	{
		Open (Al + "}",
			"pref alaster_armor {\"id\":\"plate\",\"enhanceLevel\":2,\"mainOption1\":{\"option\":2,\"value\":10},\"subOption1\":{\"option\":9,\"value\":2.6},\"socket1\":{\"option\":9,\"value\":2.6}}",
			"pref alaster_weapon {\"id\":\"sword\",\"mainOption1\":{\"option\":1,\"value\":50}}",
			"pref alaster_glove {\"id\":\"mitt\",\"subOption2\":{\"option\":11,\"value\":3}}",
			"pref costume_alaster_2 1", "pref costume_alaster_4 1", "pref costume_alaster_1 2");
		// Two STR 2.6 give 4, not 5; the sub-option and socket are not enhanced.
		Assert.Equal ("14", Text (S + "Main/str/val"));
		// The glove's option 11 adds 3 to the base 10.
		Assert.Equal ("13", Text (S + "Main/int/val"));
		// 28 is the saved 20 plus 2 for each of the 4 STR from equipment. The green part is the
		// bonus.
		Assert.Equal ("28[00ff00](+55)[-]", Row ("Damage"));
		Assert.Equal ("14[00ff00](+12)[-]", Row ("Defense"));
		Assert.Equal ("0.80%[00ff00](+10.00%)[-]", Row ("Stun"));
		Assert.Equal ("230[00ff00](+350)[-]", Row ("MaxMP"));
		Assert.Equal ("1.30", Row ("MpRegen"));
		Assert.Equal ("500[00ff00](+800)[-]", Row ("MaxHP"));
		Assert.Equal ("5.00%[00ff00](+5.00%)[-]", Row ("Critical"));
		Assert.Equal ("0.00%[00ff00](+10.00%)[-]", Row ("Fire"));
		// Slots read armor, glove, an empty slot, then weapon, each showing the item id as its
		// sprite.
		Assert.Equal (new[] { "plate", "mitt", null, "sword" }, Get<PlayerEquip> (S + "Equip").slots.Select (s => s.spriteName));
	}

	[Fact]
	public void EdnasIntFeedsHerDamageAndHerPassiveHerCooldown ()
	{
		Open ("pref selected edna", "pref data_edna {\"character\":1,\"level\":10,\"damage\":20}",
			"pref edna_weapon {\"mainOption1\":{\"option\":1,\"value\":50},\"subOption1\":{\"option\":11,\"value\":3},\"subOption2\":{\"option\":9,\"value\":3}}");
		// For her, the 3 INT from option 11 give 20 + 6 = 26, while the STR from option 9 adds
		// nothing. The cancelled AddINT leaves 26 in place.
		Assert.Equal ("26[00ff00](+55)[-]", Row ("Damage"));
		Assert.Equal ("0.00%[00ff00](+5.00%)[-]", Row ("CdRed"));
		Run ("send Menu/Status AddINT", "send Menu/Status Cancel");
		Assert.Equal ("26[00ff00](+55)[-]", Row ("Damage"));
	}

	[Fact]
	public void TogglesShowDetailsAbilitiesInOrderAndCombinedTotals ()
	{
		Open (Al + "}", "pref alaster_armor {\"mainOption1\":{\"option\":1,\"value\":50},\"subOption1\":{\"option\":21,\"value\":25},\"subOption2\":{\"option\":18,\"value\":5},\"socket1\":{\"option\":26,\"value\":3}}");
		Run ("send Menu/Status ToggleDetails");
		Assert.True (On (S + "Details"));
		Assert.Equal ("Hide details ", Text (S + "Main/detail"));
		Run ("send Menu/Status ToggleAbilities");
		Assert.False (On (S + "Details"));
		string t = S + "Abilities/sv/Table/Ability";
		// Rows come out as options 18, 21, 26, even though the armor holds them as 21, 18, 26.
		Assert.Equal ("[FF5555]Limit Break + 5.00%", Text (t + "0/stat"));
		Assert.Equal ("Fury duration increase to [FFFF00]25.00s[-]", Text (t + "1/desc"));
		Assert.Equal ("[FF62FB]Resistance + 3.00%", Text (t + "2/stat"));
		Assert.False (On (t + "3"));
		Assert.Equal ("0.00%[00ff00](+3.00%)[-]", Row ("Stun"));
		Run ("send Menu/Status ToggleCombine");
		// Combined, each row shows one total: 20 + 55 = 75 and 0 + 3 = 3.00%.
		Assert.Equal ("75", Row ("Damage"));
		Assert.Equal ("3.00%", Row ("Stun"));
		Run ("send Menu/Status ToggleCombine");
		Assert.Equal ("20[00ff00](+55)[-]", Row ("Damage"));
	}

	[Fact]
	public void TheDefenceTooltipShowsOnHoverWithRowsCappedAtLv99And90Percent ()
	{
		Open ("pref data_alaster {\"level\":75,\"defense\":70000}");
		Run ("send Menu/Status/DefButton OnHover true");
		Assert.True (On (S + "DefTooltip"));
		// The last two rows are both capped at Lv99, and the Lv75 row at 90%.
		Assert.Equal ("[ffff00]90.00%[-] damage reduction against enemy Lv75\n[ffff00]82.35%[-] damage reduction against enemy Lv85\n[ffff00]73.68%[-] damage reduction against enemy Lv95\n"
			+ "[ffff00]70.71%[-] damage reduction against enemy Lv99\n[ffff00]70.71%[-] damage reduction against enemy Lv99", Text (S + "DefTooltip/Label"));
		Run ("send Menu/Status/DefButton OnHover false");
		Assert.False (On (S + "DefTooltip"));
	}

	[Fact]
	public void AddedPointsPreviewAndConfirmSavesThem ()
	{
		Open (Al + ",\"Str\":5,\"Agi\":5,\"Int\":5,\"Vit\":5}");
		// One point in each stat takes SP from 7 to 3. The shown STR 16 is base 10 plus 6, in
		// green while previewed.
		Run ("send Menu/Status AddSTR", "send Menu/Status AddAGI", "send Menu/Status AddINT", "send Menu/Status AddVIT");
		Assert.Equal ("[00ff00]16", Text (S + "Main/str/val"));
		Assert.Equal ("[00ff00]16", Text (S + "Main/vit/val"));
		Assert.Equal ("SP : 3", Text (S + "Main/SP"));
		Assert.Equal (new[] { "[00ff00]22", "[00ff00]11", "[00ff00]0.20%", "[00ff00]5.10%", "[00ff00]0.20%", "[00ff00]0.10%", "[00ff00]210", "[00ff00]1.10", "[00ff00]520", "[00ff00]1.20", "[00ff00]0.20%" },
			new[] { "Damage", "Defense", "Stun", "Critical", "AttackSpeed", "CdRed", "MaxMP", "MpRegen", "MaxHP", "HpRegen", "Poison" }.Select (Row));
		Assert.True (On (S + "Details") && On (S + "Main/btnConfirm") && On (S + "Main/btnCancel"));
		Assert.False (On (S + "Main/btnReset") || On (S + "Details/combine"));
		Run ("send Menu/Status Confirm");
		PlayerAttributes p = Saved ();
		// Confirm bakes the gains into the saved stats: damage 20 + 2, hp 500 + 20, mp 200 + 10.
		Assert.Equal ((6, 6, 6, 6, 22f, 520f, 210f), (p.Str, p.Agi, p.Int, p.Vit, p.damage, p.hp, p.mp));
		Assert.Equal ("16", Text (S + "Main/str/val"));
		Assert.Equal ("22", Row ("Damage"));
		Assert.True (On (S + "Main/btnReset") && !On (S + "Main/btnConfirm"));
	}

	[Fact]
	public void ConfirmSavesWithoutTheEquipmentsStatPoints ()
	{
		Open (Al + ",\"Str\":5}", "pref alaster_armor {\"subOption1\":{\"option\":9,\"value\":2}}");
		Assert.Equal ("24", Row ("Damage"));
		Run ("send Menu/Status AddSTR", "send Menu/Status Confirm");
		// The saved damage is 20 + 2 for the added point and defense 10 + 1, without the armor's 2
		// STR. The row adds that STR back: 22 + 2 × 2 = 26.
		Assert.Equal ((6, 22f, 11f), (Saved ().Str, Saved ().damage, Saved ().defense));
		Assert.Equal ("26", Row ("Damage"));
	}

	[Fact]
	public void ACancelledPreviewIsNotTakenByALaterConfirm ()
	{
		Open (Al + ",\"Agi\":5}");
		Run ("send Menu/Status AddAGI", "send Menu/Status AddAGI", "send Menu/Status Cancel", "send Menu/Status AddVIT", "send Menu/Status Confirm");
		// The two cancelled AGI points are dropped, so only the VIT point is saved.
		Assert.Equal ((5, 1, 0f), (Saved ().Agi, Saved ().Vit, Saved ().attackSpeed));
		Assert.Equal ("0.00%", Row ("AttackSpeed"));
	}

	[Fact]
	public void WithoutSpAddingDoesNothingAndANegativeSpStillReminds ()
	{
		// Level 2 gives 3 SP against 5 spent, so SP is -2 and every add is refused. STR 7 is the
		// level 2 plus 5.
		Open ("pref data_alaster {\"level\":2,\"Str\":5,\"damage\":30}");
		Run ("send Menu/Status AddSTR", "send Menu/Status AddAGI", "send Menu/Status AddINT", "send Menu/Status AddVIT");
		Assert.Equal ("SP : -2", Text (S + "Main/SP"));
		Assert.Equal ("7", Text (S + "Main/str/val"));
		Assert.Equal ("30", Row ("Damage"));
		Assert.False (On (S + "Main/btnCancel"));
		Assert.True (On (S + "Main/SPReminder"));
	}

	[Fact]
	public void CancelPutsItBackAndResetRefundsAndSaves ()
	{
		// Level 10 gives 27 SP and 10 are spent, so SP is 17. Reset returns all 10 and strips
		// their gains: 30 - 5 × 2 = 20 damage and 600 - 5 × 20 = 500 hp.
		Open ("pref data_alaster {\"level\":10,\"Str\":5,\"Vit\":5,\"damage\":30,\"hp\":600}");
		Run ("send Menu/Status AddSTR", "send Menu/Status Cancel");
		Assert.Equal ("15", Text (S + "Main/str/val"));
		Assert.Equal ("SP : 17", Text (S + "Main/SP"));
		Assert.Equal ("30", Row ("Damage"));
		Assert.True (On (S + "Main/btnReset") && On (S + "Details/combine") && !On (S + "Main/btnCancel"));
		Run ("send Menu/Status Reset");
		PlayerAttributes p = Saved ();
		Assert.Equal ((0, 0, 20f, 500f), (p.Str, p.Vit, p.damage, p.hp));
		Assert.Equal ("10", Text (S + "Main/str/val"));
		Assert.Equal ("SP : 27", Text (S + "Main/SP"));
		Assert.Equal ("20", Row ("Damage"));
		Assert.True (On (S + "Main/SPReminder"));
	}
}
