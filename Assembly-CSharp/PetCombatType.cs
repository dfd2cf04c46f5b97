/// <summary>
/// How a pet picks its target, saved as PlayerPrefs "petCombat" 0, 1, 2.
/// </summary>
public enum PetCombatType
{
	toMaster,
	toNearest,
	free
}
