using UnityEngine;

public enum ItemCategory
{
	consume,
	material
}

public enum ItemType
{
	hpPotion,
	mpPotion,
	cleanser
}

/// <summary>
/// An item definition and its owned amount.
/// </summary>
[System.Serializable]
public class Item
{
	public string id;
	public ItemType type;
	public float value;
	public bool percentValue;
	public int amount;

	public string GetJsonData ()
	{
		return JsonUtility.ToJson (this);
	}

	/// <summary>
	/// True when the item exists, so `if (item)` tests it.
	/// </summary>
	public static implicit operator bool (Item item)
	{
		return (object)item != null;
	}
}
