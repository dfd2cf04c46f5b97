using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The item databases and the owned amounts, saved as PlayerPrefs "item_&lt;id&gt;".
/// </summary>
public class InventoryManager : MonoBehaviour
{
	[Serializable]
	public class ItemDatabase
	{
		public Item[] items;

		/// <summary>
		/// The item with that id, or null.
		/// </summary>
		public Item GetItem (string id)
		{
			return Array.Find (items, item => item.id == id);
		}
	}

	public static InventoryManager instance;

	public ItemDatabase consumeDatabase;
	public ItemDatabase materialDatabase;

	void Awake ()
	{
		instance = this;
		foreach (Item item in consumeDatabase.items.Concat (materialDatabase.items))
			item.amount = PlayerPrefs.GetInt ("item_" + item.id);
	}

	public void AddItem (string id, ItemCategory category, int amount)
	{
		Item item = (category == ItemCategory.consume ? consumeDatabase : materialDatabase).GetItem (id);
		SetAmount (item, item.amount + amount);
	}

	public void ReduceConsume (string id, int amount)
	{
		AddItem (id, ItemCategory.consume, -amount);
	}

	/// <summary>
	/// The one place where an owned amount is written.
	/// </summary>
	public void SetAmount (Item item, int amount)
	{
		item.amount = amount;
		PlayerPrefs.SetInt ("item_" + item.id, amount);
	}

	/// <summary>
	/// Each enhance level adds 10% of the base value.
	/// </summary>
	public static float GetEnhancedValue (float value, int enhanceLevel)
	{
		return value * (1 + 0.1f * enhanceLevel);
	}
}
