/// <summary>
/// The daily challenges; each name is also the challenge scene's name.
/// </summary>
public enum DailyB
{
	treasure,
	march
}
