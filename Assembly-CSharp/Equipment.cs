public enum Options
{
	None,
	ATK,
	DEF,
	CRIT,
	ASPD,
	HP,
	MP,
	HP_regen,
	MP_regen,
	STR,
	AGI,
	INT,
	VIT,
	CooldownReduce,
	StunResist,
	FlameResist,
	IceResist,
	PoisonResist,
	Burst,
	Conserve,
	Recharge,
	Frenzy,
	Focus,
	Temper,
	LifeSteal,
	ManaSteal,
	Resistance
}

/// <summary>
/// One piece of equipment. An option left out is None and adds nothing.
/// </summary>
[System.Serializable]
public class Equipment
{
	[System.Serializable]
	public struct EquipOption
	{
		public Options option;
		public float value;
	}

	public string id;
	public int enhanceLevel;
	public EquipOption mainOption1, mainOption2;
	public EquipOption subOption1, subOption2, subOption3;
	public EquipOption socket1, socket2;
}
