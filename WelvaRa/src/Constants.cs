/// <summary>
/// Names shared by several scripts.
/// </summary>
public static class Constants
{
	/// <summary>
	/// The scenes the code loads by name.
	/// </summary>
	public enum SceneName
	{
		MainMenu
	}
}
