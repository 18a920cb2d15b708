/*
 * Load records the current scene, then either hands the target to FadeToBlack or calls LoadLevel,
 * which switches scenes and fades back in. Static flags survive scene changes: isLoadingLevel
 * shows the loading texture until OnLevelWasLoaded clears it, and isWasLoaded tells the next
 * scene's Start whether to restore the camera.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

	public Texture lTex;
	public bool TriggerLocationEventsOnStart = true;
	public bool showLoadingImage = true;
	private static bool isWasLoaded;
	private static bool isLoadingLevel;
	
	public static string PreviousLocationId {get; private set;}

	// Use this for initialization
	void Start () {
		if (Application.loadedLevelName != "Temp")
		{
			GameContext.LocationsManager.SetInitialCameraPosition();
			// Runs after the initial position so a saved camera position overrides it.
			if (isWasLoaded)
			{
				GameContext.LocationsManager.SetCameraPosition();
			}
			
			GameContext.LocationsManager.LoadTreasureCategories();
			if (TriggerLocationEventsOnStart) 
			{
				GameContext.LocationsManager.TriggerLocationEvents();
			}
		}
	}
	
	private void OnLevelWasLoaded(int levelIndex)
	{
		if (DebugEngine.ShowCommonLogs) Debug.Log(string.Format("Level {0} with index {1} was loaded. Previous level: {2}", Application.loadedLevelName, levelIndex, PreviousLocationId));
				
		// Clears GUI caches and frees assets left over from the previous scene.
		GUIManager.ResetDictionaries();
		Resources.UnloadUnusedAssets();
		
		isLoadingLevel = false;
	}
	
    void OnGUI()
    {
		// The static flag limits the image to loads started through Load or LoadLevel.
		if (Application.isLoadingLevel && showLoadingImage && isLoadingLevel)
		{
			GUI.depth = -2;
	        // Centers the texture: on an 800x600 screen a 200x100 texture is drawn at (300,250).
	        GUI.DrawTexture(new Rect((Screen.width - lTex.width) / 2, (Screen.height - lTex.height) / 2, lTex.width, lTex.height), lTex);
			GUI.depth = 0;
		}
    }

	public static void Load(string levelName, bool wasLoaded)
	{
		isLoadingLevel = true;
		// The "Loading" scene, or a disabled fade, loads immediately without fading.
		if (levelName != "Loading" && GameContext.FadeToBlack.isEnabled)
		{
			PreviousLocationId = Application.loadedLevelName;
			GameContext.FadeToBlack.LevelName = levelName; 
			GameContext.FadeToBlack.WasLoaded = wasLoaded;
			GameContext.FadeToBlack.ToBlack();
		}
		else
		{
			PreviousLocationId = Application.loadedLevelName;
			LoadLevel(levelName, wasLoaded);
		}
	}
	
	public static void LoadLevel(string levelName, bool wasLoaded)
	{
		isLoadingLevel = true;
		Application.LoadLevel(levelName);
		
		// Application.LoadLevel takes effect at the end of the frame, so this flag is still set
		// before the next scene's Start reads it.
		isWasLoaded = wasLoaded;
		if (GameContext.FadeToBlack.isEnabled)
		{
			GameContext.FadeToBlack.FromBlack();
		}
	}
}
