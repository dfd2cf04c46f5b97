using UnityEngine;

public enum ConsumeSlot
{
	A,
	B
}

/// <summary>
/// The two potion slots; every change is saved at once.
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
		Save ();
	}

	public void AddItem (ConsumeSlot slot, int amount)
	{
		if (slot == ConsumeSlot.A)
			amountA += amount;
		else
			amountB += amount;
		Save ();
	}

	public void Consume (ConsumeSlot slot)
	{
		AddItem (slot, -1);
	}

	private void Save ()
	{
		PlayerPrefs.SetString ("consumeA", slotA ? slotA.id : "");
		PlayerPrefs.SetString ("consumeB", slotB ? slotB.id : "");
		PlayerPrefs.SetInt ("consumeA_amount", amountA);
		PlayerPrefs.SetInt ("consumeB_amount", amountB);
	}
}
