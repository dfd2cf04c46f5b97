using UnityEngine;

public enum ConsumeSlot
{
	A,
	B
}

/// <summary>
/// The two potion slots; every change to a slot is saved at once.
/// </summary>
[System.Serializable]
public class PlayerConsumable
{
	public Item slotA;
	public Item slotB;
	public int amountA;
	public int amountB;

	public void ChangeItem (ConsumeSlot slot, Item item, int amount = 0)
	{
		if (slot == ConsumeSlot.A) {
			slotA = item;
			amountA = amount;
		} else {
			slotB = item;
			amountB = amount;
		}
		Save (slot);
	}

	public void AddItem (ConsumeSlot slot, int amount)
	{
		if (slot == ConsumeSlot.A)
			amountA += amount;
		else
			amountB += amount;
		Save (slot);
	}

	public void Consume (ConsumeSlot slot)
	{
		AddItem (slot, -1);
	}

	/// <summary>
	/// Saves only the changed slot, since each slot button holds its own copy of both.
	/// </summary>
	private void Save (ConsumeSlot slot)
	{
		Item item = slot == ConsumeSlot.A ? slotA : slotB;
		PlayerPrefs.SetString ("consume" + slot, item ? item.id : "");
		PlayerPrefs.SetInt ("consume" + slot + "_amount", slot == ConsumeSlot.A ? amountA : amountB);
	}
}
