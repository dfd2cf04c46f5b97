public static class GameUtility
{
	/// <summary>
	/// The defence that gives 1% damage reduction against that level.
	/// </summary>
	public static float GetLevelPoint (int level)
	{
		return level * 10;
	}
}
