using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Stores up to three player slots, their progress and location, and the global options and
/// language in PlayerPrefs. Per-player keys get the slot number appended, for example "state1".
/// </summary>
public class PlayerPrefsManager {
	#region Constants
	/// <summary>
	/// Able playerss count
	/// </summary>
	public const int maxPlayersCount = 3;
		
	/// <summary>
	/// Player prefs keys consts
	/// </summary>
	private const string playerNameKey = "playerName";
	private const string stateKey = "state";
	private const string locationKey = "location";
	private const string lastPlayedPlayerIdKey = "lastPlayerId";
	private const string languageKey = "language";
	private const string mainMemu = "MainMenu";
	private const string startLocation = "The Red Carpet";
	private const string isMusicEnabled = "isMusicEnabled";
	private const string isFullscreen = "isFullscreen";
	private const string isVoicesEnabled = "isVoicesEnabled";
	private const float startLocationPos = 804f;
	#endregion
	#region Private fields
	/// <summary>
	/// Id of the player who played last time
	/// </summary>
	private static int lastPlayerId = -1;
	/// <summary>
	/// Id of the current player
	/// </summary>
	private static int currentPlayerId = -1;		
	#endregion
		
	/// <summary>
	/// Starts with three empty names so slot lookups work before LoadPlayerNames runs.
	/// </summary>
	static PlayerPrefsManager() {
		IsLoadingState = false;
		var list = new List<string>(maxPlayersCount);
		list.Add(string.Empty);
		list.Add(string.Empty);
		list.Add(string.Empty);
		PlayerNames = list;
	}
	
	/// <summary>
	/// Flag that state is loading
	/// </summary>
	public static bool IsLoadingState;
	
	/// <summary>
	/// Get current position of player
	/// </summary>
	/// <value>
	/// Current position of player
	/// </value>
	public static float CameraPosition { get; set;}
	
	/// <value>
	/// The first available slot for creating new player
	/// </value>
	public static int FirstAvailableSlot {
		get {				
			// Returns -1 when every slot has a name.
			return PlayerNames.FindIndex(string.IsNullOrEmpty);
		}
	}
		
	/// <value>
	/// Name of last played player
	/// </value>
	public static string LastPlayerName {
		get {
			if (lastPlayerId >= 0 && lastPlayerId < maxPlayersCount)
			{
				return PlayerNames[lastPlayerId];
			}
			
			return string.Empty;
		}
	}
	/// <value>
	/// Player names list 
	/// </value>
	public static List<string> PlayerNames;
		
	/// <summary>
	/// Save current state
	/// </summary>
	public static void SaveState() {		
		PlayerPrefs.SetString(stateKey + currentPlayerId, GameContext.Player.GetPlayerState());
		// From the main menu the start location and position are stored instead, written as
		// "location<->position", for example "The Red Carpet<->804".
		PlayerPrefs.SetString(locationKey + currentPlayerId, 
			GameContext.LocationsManager.CurrentLocationId == mainMemu ?
			startLocation + "<->" + startLocationPos :
			GameContext.LocationsManager.CurrentLocationId + "<->" + Camera.mainCamera.transform.position.x);
		PlayerPrefs.SetInt(lastPlayedPlayerIdKey, currentPlayerId);
	}
		
	public static void SaveStateForTesting(string name) {
		PlayerPrefs.SetString(stateKey + name, GameContext.Player.GetPlayerState());
		PlayerPrefs.SetString(locationKey + name, 
			GameContext.LocationsManager.CurrentLocationId == mainMemu ?
			startLocation + "<->" + startLocationPos :
			GameContext.LocationsManager.CurrentLocationId + "<->" + Camera.mainCamera.transform.position.x);
	}	
	
	/// <summary>
	/// Load saved state by given playerId
	/// </summary>
	/// <param name='playerId'>
	/// Player identifier.
	/// </param>
	public static void LoadState(int playerId) {
		// IsLoadingState is true only while this method runs.
		IsLoadingState = true;
		currentPlayerId = playerId;		
		string state = PlayerPrefs.GetString(stateKey + playerId);
		if (!string.IsNullOrEmpty(state))
		{
			GameContext.Player.SetPlayerState(state);
		}
		else 
		{
			GameContext.Player.ClearAllSettings();
		}
		string locationAndPosition = PlayerPrefs.GetString(locationKey + playerId);
		// The text is split before the empty check, but the parts are used only when the stored
		// text is present. A value with no position loads the level without changing
		// CameraPosition.
		string[] splitted = locationAndPosition.Split(new string[] {"<->"}, StringSplitOptions.RemoveEmptyEntries);
		if (!string.IsNullOrEmpty(locationAndPosition))
		{
			if (splitted.Length > 1)
			{
				// float.Parse uses the current culture, so it must match the format SaveState
				// wrote.
				CameraPosition = float.Parse(splitted[1]);
			}
			LevelLoader.Load(splitted[0], true);
		}
		else 
		{
			// With no saved location, the game starts at the start location through the
			// non-restoring load path.
			LevelLoader.Load(startLocation, false);
		}
		IsLoadingState = false;
	}
	
	public static void LoadStateForTesting(string name) {
		IsLoadingState = true;		
		string state = PlayerPrefs.GetString(stateKey + name);
		if (!string.IsNullOrEmpty(state))
		{
			GameContext.Player.SetPlayerState(state);
		}
		else 
		{
			GameContext.Player.ClearAllSettings();
		}
		string locationAndPosition = PlayerPrefs.GetString(locationKey + name);
		string[] splitted = locationAndPosition.Split(new string[] {"<->"}, StringSplitOptions.RemoveEmptyEntries);
		if (!string.IsNullOrEmpty(locationAndPosition))
		{
			if (splitted.Length > 1)
			{
				CameraPosition = float.Parse(splitted[1]);
			}
			LevelLoader.Load(splitted[0], true);
		}
		else 
		{
			LevelLoader.Load(startLocation, false);
		}
		IsLoadingState = false;
	}
	
	/// <summary>
	/// Loads the language.
	/// </summary>
	/// <returns>
	/// The language.
	/// </returns>
	public static Localization.Languages LoadLanguage() {
		// None when nothing is stored: no language is chosen yet, and texts come from the base
		// files. A stored name that is not an enum member makes Enum.Parse throw.
		return (Localization.Languages)(!string.IsNullOrEmpty(PlayerPrefs.GetString(languageKey)) ?
			Enum.Parse(typeof(Localization.Languages), PlayerPrefs.GetString(languageKey)) : Localization.Languages.None);
	}
	
	public static void SaveLanguage(Localization.Languages language) {
		PlayerPrefs.SetString(languageKey, language.ToString());
	}
	
	public static void SaveOptions() {
		PlayerPrefs.SetString(isMusicEnabled, GameContext.IsMusicEnabled.ToString());		
		PlayerPrefs.SetString(isVoicesEnabled, GameContext.IsVoicesEnabled.ToString());
		
		PlayerPrefs.Save();
	}
	
	public static void LoadOptions() {
		// Both options default to enabled when nothing is stored.
		GameContext.IsMusicEnabled = string.IsNullOrEmpty(PlayerPrefs.GetString(isMusicEnabled)) ? 
			true : Convert.ToBoolean(PlayerPrefs.GetString(isMusicEnabled));		
		GameContext.IsVoicesEnabled = string.IsNullOrEmpty(PlayerPrefs.GetString(isVoicesEnabled)) ? 
			true : Convert.ToBoolean(PlayerPrefs.GetString(isVoicesEnabled));
	}

	/// <summary>
	/// Create new player with given name
	/// </summary>
	/// <param name='name'>
	/// Player's name
	/// </param>
	public static void CreateNewPlayer(string name) {
		var firstAvailableSlot = FirstAvailableSlot;
		
		// Needed because FirstAvailableSlot returns -1 when all slots are taken.
		if (firstAvailableSlot >= 0 && firstAvailableSlot < maxPlayersCount)
		{			
			PlayerNames[firstAvailableSlot] = name;
			PlayerPrefs.SetString(playerNameKey + firstAvailableSlot, name);
			GameContext.Player.PlayerName = name;
			currentPlayerId = firstAvailableSlot;
			// Saves at once, which also records this slot as the last played player.
			SaveState();
		}
		else 
		{
			Debug.LogError("Can't create player. All slots are full");
		}			
	}
	
	/// <summary>
	/// Deletes the state and player name by given playerId
	/// </summary>
	/// <param name='playerId'>
	/// Player identifier.
	/// </param>
	public static void DeleteState(int playerId) {
		// Entries are overwritten with empty strings instead of deleted, and LoadState and
		// FirstAvailableSlot treat empty as free.
		PlayerPrefs.SetString(stateKey + playerId, string.Empty);
		PlayerPrefs.SetString(locationKey + playerId, string.Empty);
		PlayerPrefs.SetString(playerNameKey + playerId, string.Empty);
		PlayerNames[playerId] = string.Empty;
	}		
	
	/// <summary>
	/// Loads the player names.
	/// </summary>
	public static void LoadPlayerNames() {
		PlayerNames.Clear();
		for (int i = 0; i < maxPlayersCount; i++)
		{
			string name = PlayerPrefs.GetString(playerNameKey + i);
			PlayerNames.Add(!string.IsNullOrEmpty(name) ? name : string.Empty);
		}
		// Returns 0 when nothing was stored, so slot 0 counts as last played by default.
		lastPlayerId = PlayerPrefs.GetInt(lastPlayedPlayerIdKey);
	}
}
