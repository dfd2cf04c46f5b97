/*
 * Drives the menu scene through console lines given to Run: pref seeds a saved value, load builds
 * the scene, send delivers a message to an object by path, activate turns an object off or on, and
 * wait lets time pass. The tests then check labels, sprites and PlayerPrefs. Prefs and the scene
 * carry over between Runs within a test, so later steps build on earlier ones.
 */
using UnityEngine;
using Xunit;

public class MenuShopTests : SceneTest
{
	/// <summary>
	/// Path of the HP potion's shop entry, a direct buy that costs 50 gold in these tests, unlike
	/// mp_potion, which opens the buy window.
	/// </summary>
	const string Hp = "Menu/Shop/List/hp_potion";

	/// <summary>
	/// An absent key reads 0, so checking for 0 passes both for a zeroed count and for a deleted
	/// one.
	/// </summary>
	static int Pref (string key)
	{
		return PlayerPrefs.GetInt (key);
	}

	[Fact]
	public void ASlotShowsWhatIsSavedAndAnEmptySlotSavesItselfEmpty ()
	{
		// Slot B has nothing saved, yet after loading consumeB exists as an empty string, so
		// loading writes an empty slot back.
		Run ("pref consumeA hp_potion", "pref consumeA_amount 2", "load menu");
		Assert.Equal ("hp_potion", Get<UISprite> ("Menu/SlotA/icon").spriteName);
		Assert.Equal ("2", Text ("Menu/SlotA/Label"));
		Assert.Equal ("", Text ("Menu/SlotB/Label"));
		Assert.True (PlayerPrefs.HasKey ("consumeB"));
		Assert.Equal ("", PlayerPrefs.GetString ("consumeB"));
		Assert.Equal ("hp_potion", PlayerPrefs.GetString ("consumeA"));
	}

	[Fact]
	public void PuttingAPotionInTakesUpToFiveAndDeletesAnEmptiedEntry ()
	{
		// With 3 in stock, slot A takes all 3, which is under the cap of 5. The emptied stock
		// entry then leaves both the list and the inspection instead of showing x0.
		Run ("pref item_hp_potion 3", "load menu", "send Menu/Inventory Inspect hp_potion", "send Menu/SlotA OnClick");
		Assert.Equal ("3", Text ("Menu/SlotA/Label"));
		Assert.Equal (0, Pref ("item_hp_potion"));
		Assert.Equal ("", Text ("Menu/Inventory/List"));
		Assert.Null ((object)Get<InventoryMenu> ("Menu/Inventory").GetInspectedItem ());

		// With 10 in stock only 5 move, leaving 10 - 5 = 5.
		Run ("pref item_hp_potion 10", "load menu", "send Menu/Inventory Inspect hp_potion", "send Menu/SlotB OnClick");
		Assert.Equal ("5", Text ("Menu/SlotB/Label"));
		Assert.Equal (5, Pref ("consumeB_amount"));
		Assert.Equal (5, Pref ("item_hp_potion"));
		Assert.Equal ("hp_potion x5", Text ("Menu/Inventory/List"));
	}

	[Fact]
	public void ADifferentPotionGoesBackWithItsCountAndTheSamePotionOnlyRestocks ()
	{
		// Slot A holds 2 mp_potion. Putting hp_potion in returns those 2 (4 + 2 = 6) and takes 5
		// of the 10 hp_potion.
		Run ("pref item_hp_potion 10", "pref item_mp_potion 4", "pref consumeA mp_potion", "pref consumeA_amount 2",
			"load menu", "send Menu/Inventory Inspect hp_potion", "send Menu/SlotA OnClick");
		Assert.Equal ("hp_potion", Get<UISprite> ("Menu/SlotA/icon").spriteName);
		Assert.Equal ("5", Text ("Menu/SlotA/Label"));
		Assert.Equal (6, Pref ("item_mp_potion"));
		Assert.Equal (5, Pref ("item_hp_potion"));

		// Slot A now holds hp_potion at 2, so the click only tops up by 3. Stock goes from 5 to 2
		// and mp_potion is untouched.
		Run ("pref consumeA_amount 2", "load menu", "send Menu/Inventory Inspect hp_potion", "send Menu/SlotA OnClick");
		Assert.Equal ("5", Text ("Menu/SlotA/Label"));
		Assert.Equal (2, Pref ("item_hp_potion"));
		Assert.Equal (6, Pref ("item_mp_potion"));
	}

	[Fact]
	public void RestockTopsTheSlotUpToFiveFromTheStock ()
	{
		// 10 in stock and 2 in the slot: 3 move, giving 5 in the slot and 7 in stock.
		Run ("pref item_hp_potion 10", "pref consumeA hp_potion", "pref consumeA_amount 2", "load menu", "send Menu/SlotA Restock");
		Assert.Equal ("5", Text ("Menu/SlotA/Label"));
		Assert.Equal ("hp_potion x7", Text ("Menu/Inventory/List"));

		// Only 1 is left, so slot A reaches 3 and stock 0. Slot B was saved empty on load and
		// stays without an icon.
		Run ("pref item_hp_potion 1", "pref consumeA_amount 2", "load menu", "send Menu/SlotA Restock", "send Menu/SlotB Restock");
		Assert.Equal (3, Pref ("consumeA_amount"));
		Assert.Equal (0, Pref ("item_hp_potion"));
		Assert.Equal ("", Text ("Menu/Inventory/List"));
		Assert.Equal ("", Get<UISprite> ("Menu/SlotB/icon").spriteName);

		// A slot at 0 with no stock left is cleared.
		Run ("pref consumeA_amount 0", "load menu", "send Menu/SlotA Restock");
		// GetString also gives "" for a missing key, so this passes whether the slot is saved
		// empty or deleted.
		Assert.Equal ("", PlayerPrefs.GetString ("consumeA"));
		Assert.Equal ("", Text ("Menu/SlotA/Label"));
	}

	[Fact]
	public void AClickWithNothingInspectedShowsTheSlotAndRemoveSelectedPutsThePotionBack ()
	{
		// With nothing inspected, the click shows the slot's own item. RemoveSelected then returns
		// its 4 to the 1 in stock, making 5.
		Run ("pref item_hp_potion 1", "pref consumeB hp_potion", "pref consumeB_amount 4", "load menu", "send Menu/SlotB OnClick");
		Assert.Equal ("hp_potion (slot B)", Text ("Menu/Inventory/Inspect"));

		Run ("send Menu/SlotB RemoveSelected");
		Assert.Equal (5, Pref ("item_hp_potion"));
		Assert.Equal ("", PlayerPrefs.GetString ("consumeB"));
		Assert.Equal (0, Pref ("consumeB_amount"));
		Assert.Equal ("", Text ("Menu/SlotB/Label"));
		Assert.Equal ("hp_potion x5", Text ("Menu/Inventory/List"));
	}

	[Fact]
	public void SetTouchSetsTheColliderByItsFirstValueAndTheFxByItsSecond ()
	{
		Run ("load menu");
		Run ("send Menu/SlotA SetTouch false true");
		Assert.True (Host.Find ("Menu/SlotA/fx").activeSelf);
		Assert.False (Get<Collider> ("Menu/SlotA").enabled);
		Run ("send Menu/SlotA SetTouch true false");
		Assert.False (Host.Find ("Menu/SlotA/fx").activeSelf);
		Assert.True (Get<Collider> ("Menu/SlotA").enabled);
	}

	[Fact]
	public void ShopNamesShowWhatIsOwnedOnceEachTimeTheyOpen ()
	{
		Run ("pref item_hp_potion 2", "pref item_iron 7", "load menu");
		Assert.Equal ("Gold Pack", Text ("Menu/Shop/List/gold/name"));
		Assert.Equal ("Iron (own: 7)", Text ("Menu/Shop/List/iron/name"));

		// The buy raises the count to 3. The name is read after the entry is turned off and on
		// again, when it is rewritten.
		Run ("pref gold 50", "send " + Hp + " OnClick", "activate " + Hp + " off", "activate " + Hp + " on");
		Assert.Equal ("HP Potion (own: 3)", Text (Hp + "/name"));
	}

	[Fact]
	public void TheInventoryPageListsWhatIsOwnedEachTimeItIsShown ()
	{
		Run ("pref gold 50", "pref item_hp_potion 2", "load menu", "send " + Hp + " OnClick", "activate Menu/Inventory off", "activate Menu/Inventory on");
		Assert.Equal ("hp_potion x3", Text ("Menu/Inventory/List"));
	}

	[Fact]
	public void ADirectEntryBuysOneOnlyWhenTheGoldCoversIt ()
	{
		// 120 - 50 for the potion leaves 70, and iron then takes 20, leaving 50. dq_purchase
		// counts both buys.
		Run ("pref gold 120", "pref item_hp_potion 2", "load menu", "send " + Hp + " OnClick", "send Menu/Shop/List/iron OnClick");
		Assert.Equal ("50", Text ("Menu/MainMenu/Gold"));
		Assert.Equal (3, Pref ("item_hp_potion"));
		Assert.Equal (1, Pref ("item_iron"));
		Assert.EndsWith ("3)", Text (Hp + "/name"));
		Assert.Equal (2, Pref ("dq_purchase"));

		// The first click spends the last 50. The second finds 0 gold and buys nothing.
		Run ("send " + Hp + " OnClick", "send " + Hp + " OnClick");
		Assert.Equal (0, Pref ("gold"));
		Assert.Equal (4, Pref ("item_hp_potion"));
		Assert.Equal (3, Pref ("dq_purchase"));
	}

	[Fact]
	public void HoldingADirectEntryBuysEvery008sAfterHalfASecondUntilReleasedOrDragged ()
	{
		// Nothing is bought by 0.54 s. The first buy lands by 0.56 s, and one every 0.08 s after
		// it (0.56, 0.64 … 0.96) makes 6 by 1.00 s.
		Run ("pref gold 100000", "load menu", "send " + Hp + " OnPress true", "wait 0.54");
		Assert.Equal (0, Pref ("item_hp_potion"));
		Run ("wait 0.02");
		Assert.Equal (1, Pref ("item_hp_potion"));
		Run ("wait 0.44");
		Assert.Equal (6, Pref ("item_hp_potion"));
		Run ("send " + Hp + " OnPress false", "wait 1");
		Assert.Equal (6, Pref ("item_hp_potion"));

		// Dragging the list at 0.2 s, before the half-second delay, ends the hold. Only the 6
		// earlier buys were paid: 100000 - 6 × 50 = 99700.
		Run ("send " + Hp + " OnPress true", "wait 0.2", "send Menu/Shop OnDrag true", "wait 1");
		Assert.Equal (6, Pref ("item_hp_potion"));
		Assert.Equal (99700, Pref ("gold"));
	}

	[Fact]
	public void TheBuyWindowBuysWithGoldOrRubyOnlyWhenThereIsEnough ()
	{
		Run ("pref gold 100", "pref ruby 15", "load menu", "send Menu/Shop/List/mp_potion OnClick");
		Assert.True (Host.Find ("Menu/MainMenu/BuyWindow").activeSelf);
		Assert.Equal ("MP Potion", Text ("Menu/MainMenu/BuyWindow/Name"));
		Assert.Equal ("60", Text ("Menu/MainMenu/BuyWindow/Price"));
		Assert.Equal (0, Pref ("item_mp_potion"));

		// The first confirm pays 60 (100 → 40). The second window opens, but 40 cannot cover 60,
		// so there is one potion, one dq_purchase and the window ends closed.
		Run ("send Menu/MainMenu BuyConfirm", "send Menu/Shop/List/mp_potion OnClick", "send Menu/MainMenu BuyConfirm");
		Assert.False (Host.Find ("Menu/MainMenu/BuyWindow").activeSelf);
		Assert.Equal ("40", Text ("Menu/MainMenu/Gold"));
		Assert.Equal (1, Pref ("item_mp_potion"));
		Assert.Equal (1, Pref ("dq_purchase"));

		// The gold pack takes 10 ruby (15 → 5) and adds 1000 gold (40 → 1040). The second try,
		// with only 5 ruby, fails.
		Run ("send Menu/Shop/List/gold OnClick", "send Menu/MainMenu BuyConfirm", "send Menu/Shop/List/gold OnClick", "send Menu/MainMenu BuyConfirm");
		Assert.Equal ("1040", Text ("Menu/MainMenu/Gold"));
		Assert.Equal ("5", Text ("Menu/MainMenu/Ruby"));
	}

	[Fact]
	public void ABlueprintShowsItsIdCostAndEachMaterialOwnedOverNeeded ()
	{
		Run ("pref item_iron 4", "pref item_crystal 1", "load menu", "send Menu/Blacksmith/List/ring OnClick");
		Assert.Equal ("ring", Text ("Menu/Blacksmith/Name"));
		Assert.Equal ("800", Text ("Menu/Blacksmith/Cost"));
		// Each line reads owned/needed: crystal falls short at 1 of 2, while iron has 4 of 1.
		Assert.Equal ("crystal 1/2\niron 4/1", Text ("Menu/Blacksmith/Materials"));
	}
}
