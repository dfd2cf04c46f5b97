using System.Linq;
using UnityEngine;

/// <summary>
/// The inventory page: the owned consumables, the inspected item, and the item found for a
/// potion slot's restock.
/// </summary>
public class InventoryMenu : MonoBehaviour
{
	public UILabel inspectLabel, listLabel;

	private Item inspected;
	private Item found;

	void OnEnable ()
	{
		RefreshConsume ();
	}

	/// <summary>
	/// An entry's click: that consumable becomes the inspected item.
	/// </summary>
	public void Inspect (string id)
	{
		inspected = InventoryManager.instance.consumeDatabase.GetItem (id);
		inspectLabel.text = inspected.id + " x" + inspected.amount;
	}

	public Item GetInspectedItem ()
	{
		return inspected;
	}

	public void DeleteItem (ItemCategory category)
	{
		Delete (inspected);
		inspected = null;
	}

	/// <summary>
	/// Saves the amount of the item in the JSON.
	/// </summary>
	public void ChangeConsumableData (string json)
	{
		Item item = JsonUtility.FromJson<Item> (json);
		InventoryManager.instance.SetAmount (InventoryManager.instance.consumeDatabase.GetItem (item.id), item.amount);
	}

	/// <summary>
	/// A copy of the owned consumable, kept as the found item; null when none is owned.
	/// </summary>
	public Item returnItemById (string id)
	{
		Item item = InventoryManager.instance.consumeDatabase.GetItem (id);
		found = item.amount > 0 ? JsonUtility.FromJson<Item> (item.GetJsonData ()) : null;
		return found;
	}

	public void DeleteByFoundId (ItemCategory category)
	{
		Delete (found);
		found = null;
	}

	public void ChangeFoundConsumableData (string json)
	{
		ChangeConsumableData (json);
	}

	/// <summary>
	/// Empties the stock of the item's database entry.
	/// </summary>
	private void Delete (Item item)
	{
		InventoryManager.instance.SetAmount (InventoryManager.instance.consumeDatabase.GetItem (item.id), 0);
	}

	/// <summary>
	/// Shows a potion slot's item.
	/// </summary>
	public void InspectBringConsume (Item item, ConsumeSlot slot)
	{
		inspectLabel.text = item.id + " (slot " + slot + ")";
	}

	/// <summary>
	/// Lists the owned consumables, one "&lt;id&gt; x&lt;amount&gt;" a line.
	/// </summary>
	public void RefreshConsume ()
	{
		listLabel.text = string.Join ("\n", InventoryManager.instance.consumeDatabase.items.Where (item => item.amount > 0).Select (item => item.id + " x" + item.amount));
	}
}
