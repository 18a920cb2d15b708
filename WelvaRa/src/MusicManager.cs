using UnityEngine;

/// <summary>
/// Class for changing music
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour {
	#region Consts
	/// <summary>
	/// Music for cutscenes
	/// </summary>
	private const string CUTSCENE_MUSIC = "Cut Scenes Master";
	#endregion
	
	#region Private fields
	/// <summary>
	/// Flag if cut scene loaded or not loaded
	/// </summary>
	private bool cutSceneLoaded;
	/// <summary>
	/// Flag if background music loaded or not loaded
	/// </summary>
	private bool backgroundMusicLoaded;
	/// <summary>
	/// Background music for the location
	/// </summary>
	private AudioClip backgroundMusic;
	#endregion
	#region Methods
	
	public void Awake() {
		DontDestroyOnLoad(gameObject);
		// The AudioSource is kept across scene loads too, so the music continues while a level
		// changes.
		DontDestroyOnLoad(audio);
	}
	
	private void Start()
	{
		LoadBackGroundMusic();
	}
	
	private void OnLevelWasLoaded()
	{
		//if music was stopped before new level is playing then play new music
		if (!audio.isPlaying && GameContext.IsMusicEnabled)
		{
			audio.Play ();
		}
		
		// The "Temp" level keeps whatever music is playing. Other levels reload music only when
		// the clip name differs from the location's, compared without regard to case.
		if(Application.loadedLevelName != "Temp")
		{
			//if background music isn't loaded then load it;
			if (backgroundMusic == null || backgroundMusic.name.ToUpper() != GameContext.LocationsManager.CurrentMusicName.ToUpper())
			{	
				LoadBackGroundMusic();
			}
		}
	}
	
	/// <summary>
	/// Switches between cutscene and location music once per change, using the two flags so a clip
	/// is not reassigned every frame. After that it stops or starts playback to follow the music
	/// option.
	/// </summary>
	private void Update() {
		//if cutscene loaded then load cut scene music
		if (CutScene.IsShown && !cutSceneLoaded)
		{
			backgroundMusicLoaded = false;
			var cutSceneMusic = ResourceManager.LoadBackgroundMusic(CUTSCENE_MUSIC);
			audio.loop = true;
			audio.clip = cutSceneMusic;
			if (GameContext.IsMusicEnabled)
			{
				audio.Play();
			}
			cutSceneLoaded = true;
		}
		//if cutscene isn't loaded then load background music
		else if (!CutScene.IsShown && !backgroundMusicLoaded)
		{
			cutSceneLoaded = false;
			audio.loop = true;
			audio.clip = backgroundMusic;
			if (GameContext.IsMusicEnabled)
			{
				audio.Play();
			}
			backgroundMusicLoaded = true;
		}
		if (!GameContext.IsMusicEnabled && audio.isPlaying)
		{
			audio.Stop();
		}
		else if (GameContext.IsMusicEnabled && !audio.isPlaying)
		{
			audio.Play();
		}
	}
	
	private void LoadBackGroundMusic()
	{
		backgroundMusic = ResourceManager.LoadBackgroundMusic(GameContext.LocationsManager.CurrentMusicName);
		// The clip is kept across scene loads so it is still there when a cutscene ends in another
		// level.
		DontDestroyOnLoad(backgroundMusic);
		audio.loop = true;
		audio.clip = backgroundMusic;
		if (GameContext.IsMusicEnabled)
		{
			audio.Play();
		}
		// A cut scene still shown gets its music back in the next Update.
		cutSceneLoaded = false;
	}	
	#endregion
}
