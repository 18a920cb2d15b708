/*
 * Keeps its GameObject alive across scene loads and saves the player state through
 * PlayerPrefsManager on application pause, on quit and on each scene load. All three handlers
 * share one gate: a Player exists, the loaded scene is none of the six excluded names, and the
 * player has a non-empty name.
 */
using UnityEngine;

public class Saver : MonoBehaviour
{
	/// <summary>
	/// Scene names compared against Application.loadedLevelName; saves are skipped while any of
	/// these scenes is loaded.
	/// </summary>
	private const string mainMemu = "MainMenu", loading = "Loading", match3 = "Match 3", slots = "Slots",  beechinko = "Beechinko", temp = "Temp";

    public void Awake()
    {
		DontDestroyOnLoad(gameObject);
    }
	
	private void OnApplicationPause()
	{
		if (GameContext.Player != null
            && Application.loadedLevelName != mainMemu
            && Application.loadedLevelName != loading
            && Application.loadedLevelName != match3
            && Application.loadedLevelName != slots
            && Application.loadedLevelName != beechinko
            && Application.loadedLevelName != temp
			&& !string.IsNullOrEmpty(GameContext.Player.PlayerName))
		{
			PlayerPrefsManager.SaveState();
		}
	}
	
	private void OnApplicationQuit()
	{
		if (GameContext.Player != null
            && Application.loadedLevelName != mainMemu
            && Application.loadedLevelName != loading
            && Application.loadedLevelName != match3
            && Application.loadedLevelName != slots
            && Application.loadedLevelName != beechinko
            && Application.loadedLevelName != temp
			&& !string.IsNullOrEmpty(GameContext.Player.PlayerName))
		{
			PlayerPrefsManager.SaveState();
		}
	}
	
	/// <summary>
	/// Runs after the new scene has loaded, so the check tests the scene being entered rather than
	/// the one being left.
	/// </summary>
	private void OnLevelWasLoaded(int levelIndex)
	{
		if (GameContext.Player != null
            && Application.loadedLevelName != mainMemu
            && Application.loadedLevelName != loading
            && Application.loadedLevelName != match3
            && Application.loadedLevelName != slots
            && Application.loadedLevelName != beechinko
            && Application.loadedLevelName != temp
			&& !string.IsNullOrEmpty(GameContext.Player.PlayerName))
		{
			PlayerPrefsManager.SaveState();
		}
	}
}
