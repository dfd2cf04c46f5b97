/// <summary>
/// Experience needed per level: entry i is level i + 1.
/// </summary>
[System.Serializable]
public class ExpTable
{
	[System.Serializable]
	public struct Level
	{
		public float nextLevelExp;
	}

	public Level[] table;
}
