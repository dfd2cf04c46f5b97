using UnityEngine;

/// <summary>
/// Counts the actions of the daily quests.
/// </summary>
public class DailyQuest : MonoBehaviour
{
	public static DailyQuest instance;

	void Awake ()
	{
		instance = this;
	}

	public void UsePotion ()
	{
		Count ("dq_potion");
	}

	public void PurchaseItem ()
	{
		Count ("dq_purchase");
	}

	private void Count (string key)
	{
		PlayerPrefs.SetInt (key, PlayerPrefs.GetInt (key) + 1);
	}
}
