/*
 * Builds the menu scene's object tree under a root named "Menu" that stays inactive until
 * Host.Load activates it, so every reference between components is already set when the first
 * Awake runs. Each numbered step uses Kit's helpers to add named children, and those names form
 * the paths that tests and console commands use, such as "Menu/MainMenu/CostumeViewer". Objects
 * that must start hidden are switched off after their children are made. Renaming a child or
 * reordering steps changes both those paths and the order in which components wake.
 */
using System;
using System.Linq;
using UnityEngine;
using static Kit;

/// <summary>
/// The menu scene as its scene file would hold it: objects, components and inspector values. The game
/// data objects come first, so they wake first.
/// </summary>
public static class MenuScene
{
	public static GameObject Build ()
	{
		GameObject root = new GameObject ("Menu");
		// Built inactive so that components added below it do not wake while the tree is still
		// incomplete.
		root.SetActive (false);

		// 1. Game data.
		GameDataManager gdm = GameData (root);
		// TimedBuff reads the play-time counter of this same GameDataManager; the tests compare
		// buff ends to its timeCounter.
		Add<TimedBuff> (root, "TimedBuff").gdm = gdm;
		Add<DailyQuest> (root, "DailyQuest");
		GearChangeManager gcm = Add<GearChangeManager> (root, "GearChange");
		// Each character gets six entries: index 0 has id 0 and the rest have base plus index, so
		// costumes (300) gives 0, 301, 302, 303, 304, 305, and a saved 303 selects index 3.
		Func<int, GearChangeManager.Costume[]> costumes = b => Enumerable.Range (0, 6).Select (i => new GearChangeManager.Costume { id = i == 0 ? 0 : b + i }).ToArray ();
		gcm.alasterCostume = costumes (100);
		gcm.ednaCostume = costumes (200);
		gcm.louisaCostume = costumes (300);
		gcm.soulCostume = costumes (400);

		// 2. The main menu: money, buy window, costume viewer, sound.
		MainMenu menu = Add<MainMenu> (root, "MainMenu");
		GameObject mo = menu.gameObject;
		menu.goldLabel = Label (mo, "Gold");
		menu.rubyLabel = Label (mo, "Ruby");
		menu.expTimeLabel = Label (mo, "ExpTime");
		menu.lootTimeLabel = Label (mo, "LootTime");
		menu.buyWindow = Child (mo, "BuyWindow");
		menu.buyName = Label (menu.buyWindow, "Name");
		menu.buyPrice = Label (menu.buyWindow, "Price");
		menu.buyWindow.SetActive (false);
		CostumeSelector viewer = Add<CostumeSelector> (mo, "CostumeViewer");
		// The viewer's own object doubles as the menu's costume viewer, so activating
		// "MainMenu/CostumeViewer" shows the CostumeSelector itself.
		menu.costumeViewer = viewer.gameObject;
		viewer.cosuName = Label (menu.costumeViewer, "Name");
		viewer.priceRuby = Label (menu.costumeViewer, "Price");
		viewer.unlocked = Child (menu.costumeViewer, "Unlocked");
		viewer.locked = Child (menu.costumeViewer, "Locked");
		menu.costumeViewer.SetActive (false);
		// This reminder sits under MainMenu but is also handed to the status window's SpRemains in
		// step 7.
		GameObject statusReminder = Child (mo, "StatusReminder");
		menu.audioSource = mo.AddComponent<AudioSource> ();
		menu.spendMoneyClip = new AudioClip { name = "spend_money" };

		// 3. The character named by "selected".
		PlayerStatus status = Add<PlayerStatus> (root, "Character");
		status.character = Selected ();
		status.passive1ValA = 10;
		status.passive1ValB = 5;
		status.passive3ValA = 5;
		GearChanger gear = status.gameObject.AddComponent<GearChanger> ();
		// One costume child per costume index; the tests read the active one as the costume worn.
		gear.costumes = Enumerable.Range (0, 6).Select (i => Child (status.gameObject, "Costume" + i)).ToArray ();
		menu.charRef = status;

		// 4. The inventory page.
		InventoryMenu inventory = Add<InventoryMenu> (root, "Inventory");
		inventory.inspectLabel = Label (inventory.gameObject, "Inspect");
		inventory.listLabel = Label (inventory.gameObject, "List");
		menu.inventory = inventory;

		// 5. The potion slots.
		foreach (ConsumableGUIButton button in Slots (root, SceneState.menu))
			Child (button.gameObject, "fx").SetActive (false);

		// 6. The shop list in its scroll view.
		GameObject shopList = Child (Add<UIScrollView> (root, "Shop").gameObject, "List");
		(string key, string name, ItemCategory category, int price, bool ruby, int value, bool direct)[] entries = {
			("gold", "Gold Pack", ItemCategory.consume, 10, true, 1000, false),
			("hp_potion", "HP Potion", ItemCategory.consume, 50, false, 0, true),
			("mp_potion", "MP Potion", ItemCategory.consume, 60, false, 0, false),
			("iron", "Iron", ItemCategory.material, 20, false, 0, true) };
		// Each tuple becomes a ShopItem child named by its key, so "Menu/Shop/List/hp_potion"
		// finds the potion entry, and a "name" label holds the display text.
		foreach (var e in entries) {
			ShopItem item = Add<ShopItem> (shopList, e.key);
			item.id = e.key;
			item.category = e.category;
			item.price = e.price;
			item.ruby = e.ruby;
			item.value = e.value;
			item.directPurchase = e.direct;
			Label (item.gameObject, "name", e.name);
		}

		// 7. The status screen with every child its Init looks up.
		PlayerStatusWindow window = Add<PlayerStatusWindow> (root, "Status");
		GameObject so = window.gameObject;
		so.AddComponent<UIWidget> ().alpha = 0f;
		window.equip = Add<PlayerEquip> (so, "Equip");
		window.equip.viewer = Child (window.equip.gameObject, "Viewer");
		window.equip.viewer.SetActive (false);
		window.equip.slots = new[] { "Armor", "Glove", "Shoes", "Weapon" }.Select (n => Add<UISprite> (window.equip.gameObject, n)).ToArray ();
		GameObject main = Child (so, "Main");
		// Nests a slider inside the "level" label and a label inside the slider, giving
		// Main/level/exp/expLabel.
		Label (Add<UISlider> (Label (main, "level").gameObject, "exp").gameObject, "expLabel");
		Label (main, "SP");
		foreach (string stat in new[] { "str", "agi", "int", "vit" })
			Label (Child (main, stat), "val");
		Label (main, "detail", "Show details ");
		Label (main, "ability", "Show abilities ");
		foreach (string button in new[] { "btnReset", "btnCancel", "btnConfirm" })
			Child (main, button);
		// Two reminders: one inside the status page and the one built under MainMenu.
		window.SpRemains = new[] { Child (main, "SPReminder"), statusReminder };
		GameObject details = Child (so, "Details");
		foreach (string row in new[] { "Damage", "Defense", "Critical", "AttackSpeed", "MaxHP", "MaxMP", "HpRegen", "MpRegen", "CdRed", "Stun", "Fire", "Ice", "Poison" })
			Label (Child (details, row), "val");
		Child (details, "combine");
		details.SetActive (false);
		GameObject abilities = Child (so, "Abilities");
		GameObject table = Child (Child (abilities, "sv"), "Table");
		// Nine ability rows, Ability0 to Ability8, under Abilities/sv/Table, each with a stat
		// label and a desc label.
		for (int i = 0; i < 9; i++) {
			GameObject ability = Child (table, "Ability" + i);
			Label (ability, "stat");
			Label (ability, "desc");
		}
		abilities.SetActive (false);
		window.defTooltip = Child (so, "DefTooltip");
		window.defLabel = Label (window.defTooltip, "Label");
		window.defTooltip.SetActive (false);
		Add<DefTooltipBtn> (so, "DefButton").gui = window;

		// 8. The daily group: two challenges and the booster.
		GameObject daily = Child (root, "Daily");
		daily.AddComponent<UIWidget> ();
		// Fades the daily group from alpha 1 to 0 over 0.5 seconds.
		TweenAlpha fade = daily.AddComponent<TweenAlpha> ();
		fade.from = 1f;
		fade.to = 0f;
		fade.duration = 0.5f;
		DailyGroupNotif group = daily.AddComponent<DailyGroupNotif> ();
		group.notifier = Child (daily, "Notifier");
		group.notifier.SetActive (false);
		// Unlock thresholds of 10 and 30: with a stage progress of 10, the tests find Unlock10
		// enabled and Unlock30 still blocked.
		group.unlockables = new[] { 10, 30 }.Select (p => {
			UIButton unlock = Add<UIButton> (daily, "Unlock" + p);
			return new DailyGroupNotif.Unlockable { button = unlock, blocker = Child (unlock.gameObject, "Blocker"), unlockProgress = p };
		}).ToArray ();
		menu.dailyChallenges = new[] { (DailyB.treasure, "Treasure"), (DailyB.march, "March") }.Select (c => {
			DailyBButtons challenge = Add<DailyBButtons> (daily, c.Item2);
			challenge.challenge = c.Item1;
			GameObject flash = Child (challenge.gameObject, "Flash");
			// Each challenge's flash starts invisible and tweens from alpha 0 over 0.2 seconds.
			flash.AddComponent<UIWidget> ().alpha = 0f;
			challenge.flash = flash.AddComponent<TweenAlpha> ();
			challenge.flash.from = 0f;
			challenge.flash.duration = 0.2f;
			challenge.progress = Add<UISlider> (challenge.gameObject, "Progress");
			challenge.entryLabel = Label (challenge.gameObject, "Entry");
			return challenge;
		}).ToArray ();
		DailyBooster booster = Add<DailyBooster> (daily, "Booster");
		booster.activateBtn = Child (booster.gameObject, "Activate");
		booster.activateBtn.SetActive (false);
		booster.info = Label (booster.gameObject, "Info");
		booster.info.gameObject.SetActive (false);
		booster.notifier = Child (booster.gameObject, "Notifier");
		booster.notifier.SetActive (false);
		// Linking the booster to the group lets its notifier count toward the group's Notifier; in
		// the tests, activating the booster hides both.
		booster.group = group;
		menu.dailyBooster = booster;

		// 9. The blacksmith's craft page.
		BlacksmithMenu smith = Add<BlacksmithMenu> (root, "Blacksmith");
		smith.blueprintName = Label (smith.gameObject, "Name");
		smith.costLabel = Label (smith.gameObject, "Cost");
		smith.materialsLabel = Label (smith.gameObject, "Materials");
		GameObject smithList = Child (smith.gameObject, "List");
		(string id, (CraftMaterials, int)[] needs, float cost, bool isItem)[] blueprints = {
			("sword", new[] { (CraftMaterials.iron, 3), (CraftMaterials.leather, 1) }, 500, true),
			("ring", new[] { (CraftMaterials.crystal, 2), (CraftMaterials.iron, 1) }, 800, true),
			("plate", new[] { (CraftMaterials.iron, 5) }, 300, false) };
		foreach (var b in blueprints) {
			CraftingGUIButton craft = Add<CraftingGUIButton> (smithList, b.id);
			craft.parent = smith;
			craft.id = b.id;
			// Each (material, amount) pair becomes a MaterialNeed, so a sword needs 3 iron and 1
			// leather at a cost of 500.
			craft.materials = b.needs.Select (n => new CraftingGUIButton.MaterialNeed { material = n.Item1, amount = n.Item2 }).ToArray ();
			craft.cost = b.cost;
			craft.isItem = b.isItem;
		}

		// 10.-12. The URL buttons, the showcase and a self-destroying particle fx.
		Add<OpenUrlOnClick> (root, "Url").url = "https://example.com/community";
		// A button with an empty URL; clicking it prints nothing.
		Add<OpenUrlOnClick> (root, "UrlEmpty").url = "";
		ZeravShowcase showcase = Add<ZeravShowcase> (root, "Showcase");
		// With noWingsTime 2, wingsTime 3 and a 0.5 second tween, the tests see scale 1 at 1.9
		// seconds, 1.2 by 2.6, still 1.2 at 4.9, and 1 again by 5.6.
		showcase.noWingsTime = 2f;
		showcase.wingsTime = 3f;
		showcase.tweener = showcase.gameObject.AddComponent<TweenScale> ();
		showcase.tweener.from = Vector3.one;
		showcase.tweener.to = new Vector3 (1.2f, 1.2f, 1.2f);
		showcase.tweener.duration = 0.5f;
		ParticleForceDestroy fx = Add<ParticleForceDestroy> (root, "Fx");
		// The fx object still exists 1.9 seconds after load and is destroyed by 2.1.
		fx.time = 2f;
		fx.gameObject.AddComponent<ParticleSystem> ();
		return root;
	}
}
