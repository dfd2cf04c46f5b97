/*
 * Drives one consumable slot button (A or B): it mirrors that slot's item and count from the saved
 * consumable data, refills the slot from the inventory, swaps in the item being inspected in the
 * menu, and spends one charge per press in battle. Start runs Init before Refresh because Refresh
 * writes to the icon and label that Init looks up, and Restock calls Init itself for the same
 * reason. Changes go through con (ChangeItem, AddItem, Consume) and are usually followed by
 * Refresh, which reloads con from GameDataManager so the cached item and amt match the stored
 * state.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ConsumableGUIButton : MonoBehaviour
{
	public SceneState scene;
	public ConsumeSlot slot;
	/// <summary>
	/// Item currently held by this slot, as last loaded by Refresh.
	/// </summary>
	private Item item;
	/// <summary>
	/// Database item picked up by AssignToSlot to replace the slot's contents.
	/// </summary>
	private Item assign;
	/// <summary>
	/// Cached charge count of the slot, kept in step with the label.
	/// </summary>
	private int amt;
	private GameDataManager gdm;
	private PlayerConsumable con;
	private UISprite icon;
	private UILabel amount;
	private GameObject fx;
	private Collider col;
	private MainMenu menu;
	private InventoryManager im;
	private bool isInit;
	/// <summary>
	/// timer counts up while onCooldown is set; Update clears both after 0.4 seconds.
	/// </summary>
	private float timer;
	private bool onCooldown;
	private void Start ()
	{
		Init ();
		Refresh ();
	}

	private void Init ()
	{
		// Guard so repeated calls from Start and Restock skip the child lookups.
		if (isInit)
			return;
		
		col = GetComponent<Collider> ();
		menu = MainMenu.instance;
		im = InventoryManager.instance;
		gdm = GameDataManager.instance;
		icon = transform.Find ("icon").GetComponent<UISprite> ();
		amount = transform.Find ("Label").GetComponent<UILabel> ();
		// The fx child is only looked up in the menu scene; SetTouch checks fx before using it.
		if (scene == SceneState.menu)
			fx = transform.Find ("fx").gameObject;
		isInit = true;
	}

	private void Refresh ()
	{
		con = gdm.LoadConsumableData ();
		if (slot == ConsumeSlot.A) {
			item = con.slotA;
			amt = con.amountA;
		} else {
			item = con.slotB;
			amt = con.amountB;
		}
		// An empty slot clears its icon and label and writes the null item back through
		// ChangeItem.
		if (item == null) {
			icon.spriteName = string.Empty;
			amount.text = string.Empty;
			con.ChangeItem (slot, item);
			return;
		}
		icon.spriteName = item.id;
		amount.text = amt.ToString ();
	}

	public void Restock ()
	{
		Init ();
		Refresh ();
		if(item == null)
			return;
		if(string.IsNullOrEmpty(item.id))
			return;
		// Tops the slot up to 5 from the menu inventory. Example: amt 2 and an inventory stack of
		// 2 gives need 3; 2 - 3 <= 0, so both are taken, amt becomes 4 and the stack 0. With a
		// stack of 10, 3 are taken, leaving 7 and amt 5.
		if(amt < 5) {
			Item foundItem = menu.inventory.returnItemById (item.id);
			int need = 5 - amt;
			int returnedAmt = 0;
			if (foundItem != null) {
				if (foundItem.amount - need <= 0) {
					amt += foundItem.amount;
					returnedAmt = foundItem.amount;
					foundItem.amount = 0;
				} else {
					foundItem.amount -= need;
					amt += need;
					returnedAmt = need;
				}
			}
			// amt is 0 only when the slot was empty and no stock was found, so the slot is cleared
			// instead of added to.
			if(amt == 0)
				con.ChangeItem (slot, null);
			else
				con.AddItem (slot, returnedAmt);
			
			// An emptied inventory stack is deleted; otherwise its reduced amount is saved back.
			if (foundItem != null) {
				if (foundItem.amount <= 0) {
					menu.inventory.DeleteByFoundId (ItemCategory.consume);
				} else {
					menu.inventory.ChangeFoundConsumableData (foundItem.GetJsonData ());
				}
			}
			menu.inventory.RefreshConsume ();
			Refresh ();
		}
	}

	/// <summary>
	/// Unlike Restock, uses the cached item and amt without Refresh, reads stock from
	/// im.consumeDatabase, and removes the taken amount through ReduceConsume rather than editing
	/// the item; the label is not updated here.
	/// </summary>
	public void AfterClearRestock ()
	{
		if(item == null)
			return;
		if(string.IsNullOrEmpty(item.id))
			return;
		if(amt < 5) {
			Item foundItem = im.consumeDatabase.GetItem(item.id);
			int need = 5 - amt;
			int returnedAmt = 0;
				if (foundItem.amount - need <= 0) {
					amt += foundItem.amount;
					returnedAmt = foundItem.amount;
				} else {
					amt += need;
					returnedAmt = need;
				}
			con.AddItem (slot, returnedAmt);
			im.ReduceConsume (item.id, returnedAmt);
		}
	}
	
	private void Update ()
	{
		// Enforces a 0.4 second lockout after each use, checked in UseItem.
		if(onCooldown) {
			timer += Time.deltaTime;
			if(timer >= 0.4f) {
				timer = 0;
				onCooldown = false;
			}
		}
	}
	
	private void OnClick()
	{
		if(scene == SceneState.menu) {
			// In the menu, a press assigns the inspected inventory item if there is one; otherwise
			// a filled slot opens its own inspect view.
			if(menu.inventory.GetInspectedItem()) {
				AssignToSlot();
			} else {
				if(item != null)
					Inspect(item);
			}
		}
	}

	/// <summary>
	/// Battle use hangs off OnPress, so the item fires on touch down rather than on click.
	/// </summary>
	private void OnPress (bool pressed)
	{
		if (pressed == true) {
			if (scene == SceneState.battle)
				UseItem ();
		}
	}
	
	private void AssignToSlot()
	{
		assign = im.consumeDatabase.GetItem(menu.inventory.GetInspectedItem().id);
		// The same item only restocks; a different item first returns the old stack to the
		// inventory.
		if(item != null) {
			if(assign.id == item.id) {
				Restock();
				return;
			} else {
				im.AddItem(item.id, ItemCategory.consume, amt);
			}
		}
		
		int takenAmmo;
		// Takes at most 5. Example: assign.amount 3 takes all 3, the stack reaches 0 and is
		// deleted from the inventory.
		if(assign.amount >= 5) {
			takenAmmo = 5;
		} else {
			takenAmmo = assign.amount;
		}
		
		amt = takenAmmo;
		assign.amount -= takenAmmo;
		if(assign.amount == 0) {
			menu.inventory.DeleteItem(ItemCategory.consume);
		} else {
			menu.inventory.ChangeConsumableData(assign.GetJsonData());
		}
		amount.text = takenAmmo.ToString ();
		con.ChangeItem(slot, assign, takenAmmo);
		menu.inventory.RefreshConsume();
		Refresh ();
	}
	
	private void UseItem()
	{
		// No use while the game is on hold, won or lost, or the slot has no charges.
		if(GameManager.instance.state == GAME_STATE.HOLD) {
			return;
		}
		if (GameManager.instance.win)
			return;
		if (GameManager.instance.lose)
			return;
		if(amt == 0) {
			return;
		}
		
		if(onCooldown)
			return;

		// percentValue picks the percent-based heal or recovery over the fixed-amount one; other
		// item types only spend a charge.
		if(item.type == ItemType.hpPotion) {
			if(item.percentValue) {
				ActivePlayer.instance.GetComponent<PlayerHealth>().Heal(item.value);
			} else {
				ActivePlayer.instance.GetComponent<PlayerHealth>().HealByAmount(item.value);
			}
		} else if(item.type == ItemType.mpPotion) {
			if(item.percentValue) {
				ActivePlayer.instance.GetComponent<PlayerStatus>().RecoverMP(item.value);
			} else {
				ActivePlayer.instance.GetComponent<PlayerStatus>().RecoverMPFixed(item.value, true);
			}
		} else if(item.type == ItemType.cleanser) {
			ActivePlayer.instance.GetComponent<PlayerHealth>().Cleanser();
		}

		
		amt--;
		amount.text = amt.ToString ();

		con.Consume (slot);
		
		onCooldown = true;
		
		// Any exception from quest progress is swallowed so it cannot interrupt a use whose charge
		// is already spent.
		try{
			DailyQuest.instance.UsePotion();
		} catch {
			
		}
	}

	private void Inspect(Item e)
	{
		MainMenu.instance.inventory.InspectBringConsume(e, slot);
	}
	
	/// <summary>
	/// Empties the slot and gives its remaining charges back to the inventory.
	/// </summary>
	public void RemoveSelected()
	{
		con.ChangeItem(slot, null);
		im.AddItem(item.id, ItemCategory.consume, amt);
		menu.inventory.RefreshConsume();
		Refresh ();
	}

	/// <summary>
	/// Collider and fx are toggled separately, and either may be absent.
	/// </summary>
	public void SetTouch (bool on, bool _fx)
	{
		if(col)
			col.enabled = on;
		if(fx)
			fx.SetActive (_fx);
	}
}
