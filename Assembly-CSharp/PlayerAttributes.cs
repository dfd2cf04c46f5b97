using UnityEngine;

public enum Character
{
	Alaster,
	Edna,
	Louisa,
	Soul
}

/// <summary>
/// A character's saved data: level, allocated points (Str, Agi, Int, Vit) and derived stats.
/// </summary>
[System.Serializable]
public class PlayerAttributes
{
	public Character character;
	public int level = 1;
	public int exp;
	public int Str, Agi, Int, Vit;
	public float damage, defense, critical, attackSpeed;
	public float hp, mp, hpRegen, mpRegen;
	public float cooldownRed;
	public float stunResist, flameResist, iceResist, poisonResist;

	// Totals: each level gives one of every stat, on top of the allocated points.
	public int GetSTR () { return level + Str; }
	public int GetAGI () { return level + Agi; }
	public int GetINT () { return level + Int; }
	public int GetVIT () { return level + Vit; }

	// Gains per stat point, the same for every character.
	public float Patk () { return 2; }
	public float Matk () { return 2; }
	public float Def () { return 1; }
	public float Stun () { return 0.2f; }
	public float Crit () { return 0.1f; }
	public float CdRed () { return 0.1f; }
	public float Aspd () { return 0.2f; }
	public float Mp () { return 10; }
	public float MpRegen () { return 0.1f; }
	public float EleRes () { return 0.2f; }
	public float Hp () { return 20; }
	public float HpRegen () { return 0.2f; }

	public void LoadBaseStats ()
	{
		hp = 500;
		mp = 200;
		damage = 20;
		defense = 10;
		critical = 5;
		hpRegen = 1;
		mpRegen = 1;
		attackSpeed = 0;
		cooldownRed = 0;
		stunResist = 0;
		flameResist = 0;
		iceResist = 0;
		poisonResist = 0;
	}

	public void SaveAll ()
	{
		PlayerPrefs.SetString ("data_" + character.ToString ().ToLower (), JsonUtility.ToJson (this));
	}

	public Equipment GetArmor () { return LoadEquipment ("armor"); }
	public Equipment GetGlove () { return LoadEquipment ("glove"); }
	public Equipment GetShoes () { return LoadEquipment ("shoes"); }
	public Equipment GetWeapon () { return LoadEquipment ("weapon"); }

	/// <summary>
	/// The piece saved under "&lt;char&gt;_&lt;part&gt;", or an empty one when none is saved.
	/// </summary>
	private Equipment LoadEquipment (string part)
	{
		string key = character.ToString ().ToLower () + "_" + part;
		if (PlayerPrefs.HasKey (key))
			return JsonUtility.FromJson<Equipment> (PlayerPrefs.GetString (key));
		return new Equipment ();
	}
}
