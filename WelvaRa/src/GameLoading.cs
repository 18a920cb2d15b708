/*
 * Loads saved options and language and applies fullscreen at startup, then animates a "_Progress"
 * shader value from 0 to 1 over two seconds before switching to the "Splash" scene.
 */
using UnityEngine;

public class GameLoading : MonoBehaviour {

	void Awake(){
		PlayerPrefsManager.LoadOptions();
		Localization.SetLocalization(PlayerPrefsManager.LoadLanguage());
		Screen.fullScreen = GameContext.IsFullscreen;
	}
	
	// Use this for initialization
	void Start () {
		// iTween calls ProgressUpdate and LoadMainMenu by name, so renaming either method silently
		// breaks the callback.
		iTween.ValueTo(this.gameObject, iTween.Hash("name", "progress","from",0f,"to",1f,"time",2f,"easetype",iTween.EaseType.linear,"onupdate","ProgressUpdate", "oncomplete", "LoadMainMenu"));
	}
	
	void ProgressUpdate(float progress)
	{
		this.gameObject.renderer.material.SetFloat ("_Progress", progress);
	}
	
	void LoadMainMenu()
	{
		Application.LoadLevel("Splash");
	}
}
