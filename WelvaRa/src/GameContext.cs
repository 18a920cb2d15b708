/*
 * Holds game-wide state as static fields: manager instances, settings flags, the target resolution
 * and per-location bounds. Some managers are created by field initializers and the rest are left
 * null here. The static constructor runs once, after the field initializers and before the first
 * use of any member.
 */
using UnityEngine;
using System.Collections.Generic;

using WelvaRa.Engine.Xml.Processors;

public class GameContext {
    public static QuestsManager QuestManager = new QuestsManager();

	public static LocationsManager LocationsManager = new LocationsManager();

	public static ActiveObjectsManager ActiveObjectsManager = new ActiveObjectsManager();

	public static Player Player = new Player();
	
	public static PopupManager PopupManager;
	
	public static MessageManager MessageManager;
	
	public static CutScene CutScene;
	
	public static VoiceoverManager VoiceoverManager;
	
	public static DebugEngine DebugEngine;
	
	public static InterfaceSoundManager InterfaceSoundManager;

	public static MiniGamesManager MiniGamesManager;
	
	public static MusicManager MusicManager;
	
	public static Saver Saver;

	public static FadeToBlack FadeToBlack;
    
	public static Vector2 TargetResolution = new Vector2(1024, 768);
	
	public static bool IsMusicEnabled = true;
	
	public static bool IsFullscreen = true;
	
	public static bool IsVoicesEnabled = true;
	
	public static Dictionary<string, KeyValuePair<float, float>> LocationsBounds = new Dictionary<string, KeyValuePair<float, float>>();
	
	public static HintsManager HintsManager = new HintsManager();

	public static StoreManager StoreManager;
	
	public static BannersManager BannersManager;
	
	public static bool IsFullgame = false;
	
	static GameContext()
	{
		var locationsBoundProcessor = new LocationsBoundsProcessor(null, null);

		// The parsed bounds replace the empty dictionary that the field initializer created.
		locationsBoundProcessor.ParseDocument(ResourceManager.LoadLocationsBoundsXml());

		LocationsBounds = locationsBoundProcessor.GetLocationsBound();
		
		// The full-game flag is on only when the FullGame preference exists and equals 1; any
		// other stored value leaves it off.
		if (PlayerPrefs.HasKey("FullGame")
			&& PlayerPrefs.GetInt("FullGame") == 1)
        {
            IsFullgame = true;
        }
        else
        {
            IsFullgame = false;
        }
				
		Application.targetFrameRate = 60;
	}
}
