/// <summary>
/// The scene a script runs in.
/// </summary>
public enum SceneState
{
	menu,
	battle
}
