using UnityEngine;

/// <summary>
/// The character's health, full at Start, and its ailments.
/// </summary>
public class PlayerHealth : MonoBehaviour {

	public float health;
	public float maxHealth;

	public bool stunned;
	public bool burning;
	public bool frozen;
	public bool poisoned;

	void Start () {
		maxHealth = GetComponent<PlayerStatus>().maxHp;
		health = maxHealth;
	}

	/// <summary>
	/// Heals percent of maxHealth, e.g. 30 gives 30%.
	/// </summary>
	public void Heal (float percent) {
		HealByAmount(maxHealth * percent / 100f);
	}

	public void HealByAmount (float amount) {
		health = System.Math.Min(health + amount, maxHealth);
	}

	public void Cleanser () {
		stunned = false;
		burning = false;
		frozen = false;
		poisoned = false;
	}
}
