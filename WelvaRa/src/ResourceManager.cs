/*
 * Loads game assets and text files from Unity's Resources folders by building a relative path for
 * each kind of asset and passing it to Resources.Load with the expected type. Each public Load
 * method calls one private Get...Path builder, and many builders read global state when called:
 * the current location id from GameContext.LocationsManager and a language suffix from
 * GetPostfixForLocalization. For most XML files the loader tries the language-suffixed path first
 * and then the unsuffixed one, so English, or a file with no translation, falls back to the base
 * file. Most loaders log through Debug.LogError on failure and return null, or string.Empty for
 * text. Some image, material, font and sound loaders return null without logging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds no state. Every member is static, and each result depends on the location id and language
/// at the moment of the call, so the same argument can resolve to a different asset after either
/// one changes.
/// </summary>
public class ResourceManager
{
	#region Voiceover.
	
	public static AudioClip LoadVoiceoverAudioClip(string clipName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading voiceover: " + clipName);
		}
		// Resources.Load yields null when no asset of the requested type exists at the path, and
		// the as-cast keeps it null, so the null check below covers both a missing asset and a
		// wrong type.
		AudioClip loadObj = Resources.Load(ResourceManager.GetVoiceoverPath(clipName), typeof(AudioClip)) as AudioClip;
		if (loadObj != null)
		{
			return loadObj;
		}
		Debug.LogError(string.Format("Can't load voiceover with name {0}.", clipName));
		return null;
	}
	
	#endregion
	// Background music.
	public static AudioClip LoadBackgroundMusic(string name)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading background music.");
		}
		string loadPath = GetBackgroundMusicPath(name);
		// LoadAll accepts a path to a folder as well as to a single asset, so name may be a music
		// folder. Only the first AudioClip in the array that LoadAll returns is used, and an empty
		// array leads to the error below.
		UnityEngine.Object[] objArray = Resources.LoadAll(loadPath, typeof(AudioClip));
		if (objArray.Length > 0)
		{
			return objArray[0] as AudioClip;
		}
		Debug.LogError("Can't load background music for current level.");
		return null;
	}
	#region XML.
	
	public static string LoadActiveObjectXml(string objectName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for object: " + objectName);
		}
		// Tries the localized file first. For example, with a non-English language L, object Door
		// and location id 3, this loads Locations/3/Objects/Door_L, and the next attempt loads
		// Locations/3/Objects/Door.
		TextAsset ao = Resources.Load(ResourceManager.GetDialogXmlPath(objectName), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		// When the language is En the suffix is empty, so this second attempt uses the same path
		// as the first and can only fail again.
		ao = Resources.Load(ResourceManager.GetDefaultDialogXmlPath(objectName), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError(string.Format("Can't load xml for object {0}", objectName));
		// A failure returns string.Empty rather than null, so callers have to test for an empty
		// string before they parse the text.
		return string.Empty;
	}
	#endregion
	
	#region Inventory items.
	//Load inventory objects.
	public static string LoadInventoryObjectXml(string objectName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for invemtory object: " + objectName);
		}
		// Inventory XML is not tied to a location. Item Key loads Inventory/Key_L first and then
		// Inventory/Key, with the same two-step fallback as the object XML.
		TextAsset ao = Resources.Load(ResourceManager.GetInventoryItemXmlPath(objectName), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		ao = Resources.Load(ResourceManager.GetDefaultInventoryItemXmlPath(objectName), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError(string.Format("Can't load xml for inventory object {0}", objectName));
		return string.Empty;
	}
	#endregion
	// Current location.
	public static string LoadCurrentLocationXml()
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for current location.");
		}
		// Each location's description file is named location inside its own folder, so location id
		// 3 loads Locations/3/location_L first and then Locations/3/location.
		TextAsset ao = Resources.Load(ResourceManager.GetCurrentLocationXmlPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		ao = Resources.Load(ResourceManager.GetDefaultCurrentLocationXmlPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError(string.Format("Can't load xml for current location."));
		return string.Empty;
	}
	// Quests.
	public static string LoadQuestXML(string questName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for quest: " + questName);
		}
		// Quest XML follows the same localized-then-default order under the Quests folder.
		TextAsset ao = Resources.Load(ResourceManager.GetQuestXmlPath(questName), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		ao = Resources.Load(ResourceManager.GetDefaultQuestXmlPath(questName), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError(string.Format("Can't load xml for quest {0}.", questName));
		return string.Empty;
	}
	#region Images.
	public static Texture LoadObjectInteractionImage(string objectName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading interaction image for object: " + objectName);
		}
		// On a missing image this returns null with no error log, so a caller that draws the
		// texture must check for null itself.
		return Resources.Load(ResourceManager.GetInteractionImgPath(objectName), typeof(Texture)) as Texture;
	}
	//Inventory elements images.
	public static Texture LoadSmallInventoryItemImage(string itemName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading image for inventory item: " + itemName);
		}
		return Resources.Load(ResourceManager.GetInventorySmallItemImgPath(itemName), typeof(Texture)) as Texture;
	}
	
	public static Texture LoadLargeInventoryItemImage(string itemName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading image for inventory item: " + itemName);
		}
		return Resources.Load(ResourceManager.GetInventoryLargeItemImgPath(itemName), typeof(Texture)) as Texture;
	}
	#endregion
	#region Cut scene.
	//Xml.
	public static string LoadCutSceneXML(string cutsceneName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for cut scene:" + cutsceneName);
		}
		// Cut scene XML has no localized variant and no fallback. It is always the file named
		// cutscene inside the cut scene's folder.
		TextAsset ao = Resources.Load(ResourceManager.GetCutSceneXmlPath(cutsceneName), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError(string.Format("Can't load xml for cut scene {0}.", cutsceneName));
		return string.Empty;
	}
	// Audio.
	public static AudioClip LoadCutSceneVoiceover(string cutsceneName, string voiceoverName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log(string.Concat(new string[]
						{
										"Loading path for voiceover ",
										voiceoverName,
										" from cut scene: ",
										cutsceneName
						}));
		}
		// The cut scene voiceover path is built from the cut scene name alone, so unlike
		// LoadVoiceoverAudioClip it does not depend on the current location.
		AudioClip loadObj = Resources.Load(ResourceManager.GetCutSceneVoiceoverPath(cutsceneName, voiceoverName), typeof(AudioClip)) as AudioClip;
		if (loadObj != null)
		{
			return loadObj;
		}
		Debug.LogError(string.Format("Can't load voiceover with name {0} for cut scene {1}.", voiceoverName, cutsceneName));
		return null;
	}
	// Images.
	public static Texture LoadCutSceneImage(string cutsceneName, string pictureName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log(string.Concat(new string[]
						{
										"Loading path for image ",
										pictureName,
										" from cut scene: ",
										cutsceneName
						}));
		}
		Texture loadObj = Resources.Load(ResourceManager.GetCutSceneImagePath(cutsceneName, pictureName), typeof(Texture)) as Texture;
		if (loadObj != null)
		{
			return loadObj;
		}
		Debug.LogError(string.Format("Can't load image with name {0} for cut scene {1}.", pictureName, cutsceneName));
		return null;
	}
	#endregion
	// Treasures.
	// Xml.
	public static string LoadTreasuresXML()
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for treasures.");
		}
		TextAsset ao = Resources.Load(ResourceManager.GetTreasuresPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		ao = Resources.Load(ResourceManager.GetDefaultTreasuresPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError("Can't load xml for treasures.");
		return string.Empty;
	}
	//Images.
	public static Texture LoadCollectedTreasureItemImage(string itemName, string categoryName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading image for treasure item: " + itemName);
		}
		// A missing image is logged, but null is still returned, so callers need their own null
		// check.
		Texture ao = Resources.Load(ResourceManager.GetCollectedTreasureItemImgPath(itemName, categoryName), typeof(Texture)) as Texture;
		if (ao == null)
		{
			Debug.LogError("Can't load  image for treasure item: " + itemName);
		}
		return ao;
	}
	
		
	public static Texture LoadUncollectedTreasureItemImage(string itemName, string categoryName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading image for treasure item: " + itemName);
		}
		// Uses the Inactive folder tree where the collected image uses Active. Both place the
		// category folder before the item name.
		Texture ao = Resources.Load(ResourceManager.GetUncollectedTreasureItemImgPath(itemName, categoryName), typeof(Texture)) as Texture;
		if (ao == null)
		{
			Debug.LogError("Can't load uncollected image for treasure item: " + itemName);
		}
		return ao;
	}
	// Honeystones.
	// Xml.
	public static string LoadHoneystonesXML()
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for honeystones.");
		}
		TextAsset ao = Resources.Load(ResourceManager.GetHoneystonesPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		ao = Resources.Load(ResourceManager.GetDefaultHoneystonesPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError("Can't load xml for honeystones.");
		return string.Empty;
	}
	// Icons.
	public static Texture LoadHoneystoneImage(string name, bool isActive)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading image for honeystone: " + name);
		}
		// isActive only picks between the Honeystones/Active and Honeystones/Inactive folders. A
		// missing image returns null without a log.
		return Resources.Load(ResourceManager.GetHoneystoneImagePath(name, isActive), typeof(Texture)) as Texture;
	}
	//Material.
	public static Material LoadHoneystoneMaterial(string name)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading material for honeystone: " + name);
		}
		return Resources.Load(ResourceManager.GetHoneystoneMaterialPath(name), typeof(Material)) as Material;
	}
	// Images.
	public static Texture LoadHoneystoneVariationImage(string name, string variation)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading image for honeystone variation: " + name);
		}
		return Resources.Load(ResourceManager.GetHoneystoneVariationPath(name, variation), typeof(Texture)) as Texture;
	}
	
	public static string LoadHoneystoneObjectXml(string objectName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for honeystone: " + objectName);
		}
		// This builder produces the same path string as the one used by
		// LoadHoneystoneInteractionImage. The TextAsset type filter is what selects the XML rather
		// than the texture stored under the same name.
		TextAsset ao = Resources.Load(ResourceManager.GetHoneystoneItemXmlPath(objectName), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError(string.Format("Can't load xml for honeystone {0}", objectName));
		return string.Empty;
	}
		
	// Interaction images.
	public static Texture LoadHoneystoneInteractionImage(string objectName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading interaction image for object: " + objectName);
		}
		return Resources.Load(ResourceManager.GetHoneystoneImgPath(objectName), typeof(Texture)) as Texture;
	}
	// Sounds.
	// Interface.
	public static AudioClip LoadInterfaceSound(string soundName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading interface sound: " + soundName);
		}
		// A missing sound returns null without logging.
		return Resources.Load(ResourceManager.GetInterfaceSoundPath(soundName), typeof(AudioClip)) as AudioClip;
	}
	// Credits.
	public static string LoadCreditsXml()
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for credits.");
		}
		// Credits are read from one fixed file with no language suffix.
		TextAsset ao = Resources.Load(ResourceManager.GetCreditsPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError("Can't load xml for credits.");
		return string.Empty;
	}
	// Gui.
	public static string LoadGuiXml()
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for GUI.");
		}
		// GUI XML follows the localized-then-default order: GUI/GUI_L first, then GUI/GUI.
		TextAsset ao = Resources.Load(ResourceManager.GetGuiXmlPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		ao = Resources.Load(ResourceManager.GetDefaultGuiXmlPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError("Can't load xml for GUI.");
		return string.Empty;
	}
	// Achivements.
	// Xml.
	public static string LoadAchievementsXML()
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for achievements.");
		}
		TextAsset ao = Resources.Load(ResourceManager.GetAchievementsPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		ao = Resources.Load(ResourceManager.GetDefaultAchievementsPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError("Can't load xml for achievements.");
		return string.Empty;
	}
	// Images.
	public static Texture LoadAchievementImage(string objectName)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading image for achievement: " + objectName);
		}
		return Resources.Load(ResourceManager.GetAchievementImgPath(objectName), typeof(Texture)) as Texture;
	}
	// Font.
	public static Font LoadFont(string name, int size, string type)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			// The log reports only the requested size, before GetFontsPath adjusts it.
			Debug.Log("Loading font with size: " + size);
		}
		// The size passed in may be adjusted inside GetFontsPath, so a request for 13pt loads a
		// 14pt font asset.
		return Resources.Load(ResourceManager.GetFontsPath(name, size, type), typeof(Font)) as Font;
	}
	// Shadow Material.
	public static Material LoadShadowMaterial(string name, int size, string type)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading Shadow Material with size: " + size);
		}
		return Resources.Load(ResourceManager.GetShadowMaterialPath(name, size, type), typeof(Material)) as Material;
	}
	// Locations.
	public static string LoadLocationsBoundsXml()
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading xml file for locations bounds.");
		}
		// Location bounds come from one shared file and do not depend on the current location.
		TextAsset ao = Resources.Load(ResourceManager.GetLocationsBoundsXmlPath(), typeof(TextAsset)) as TextAsset;
		if (ao != null)
		{
			return ao.text;
		}
		Debug.LogError(string.Format("Can't load xml for locations bounds."));
		return string.Empty;
	}
	
	// Font.
	public static KeyValuePair<TextAsset, Material> LoadFontData(int size, string type, string color)
	{
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Loading data for font with size " + size + " and type " + type);
		}
		// Sizes are not adjusted here, unlike LoadFont. With size 14, type Bold and color C, the
		// text asset path is Fonts/14_Bold/14_Bold and the material path on the next line is
		// Fonts/14_Bold/14_Bold_C.
		TextAsset font = Resources.Load(ResourceManager.GetFontDataPath(size, type) + "/" + size + "_" + type, typeof(TextAsset)) as TextAsset;
		Material mat = Resources.Load(ResourceManager.GetFontDataPath(size, type) + "/" + size + "_" + type + "_" + color, typeof(Material)) as Material;
		// The pair is returned only when both assets load. If either is missing, neither is
		// returned.
		if ((font != null) && (mat != null))
		{
			return new KeyValuePair<TextAsset, Material>(font, mat);
		}
		Debug.LogError(string.Format("Can't load data for font."));
		// The default pair has a null Key and a null Value, and callers can detect a failure by
		// checking Key.
		return default(KeyValuePair<TextAsset, Material>);
	}
	
	#region Paths.
	//Background music.
	private static string GetBackgroundMusicPath(string name)
	{
		// The result is passed to Resources.LoadAll, so the name can point at a folder.
		string text = string.Format("Sound/Music/{0}", name);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Background music path: " + text);
		}
		return text;
	}
	// Voiceovers.
	private static string GetVoiceoverPath(string voiceoverName)
	{
		// The location id is read at call time, so a voiceover can only be found in the folder of
		// the location that is current when the call is made.
		string text = string.Format("Locations/{0}/Sound/Voiceovers/{1}", GameContext.LocationsManager.CurrentLocationId, voiceoverName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Voiceover path: " + text);
		}
		return text;
	}
	// Xml.
	private static string GetDialogXmlPath(string objectName)
	{
		// The localization suffix is appended straight onto the object name. Its own leading
		// underscore is the only separator between the two.
		string text = string.Format("Locations/{0}/Objects/{1}{2}", GameContext.LocationsManager.CurrentLocationId, objectName, GetPostfixForLocalization());
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("AO xml path: " + text);
		}
		return text;
	}
	
	private static string GetDefaultDialogXmlPath(string objectName)
	{
		string text = string.Format("Locations/{0}/Objects/{1}", GameContext.LocationsManager.CurrentLocationId, objectName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("AO xml path: " + text);
		}
		return text;
	}
	
	// Inventory item xml.
	private static string GetInventoryItemXmlPath(string objectName)
	{
		string text = string.Format("Inventory/{0}{1}", objectName, GetPostfixForLocalization());
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Inventory item xml path: " + text);
		}
		return text;
	}
	
	private static string GetDefaultInventoryItemXmlPath(string objectName)
	{
		string text = string.Format("Inventory/{0}", objectName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Inventory item xml path: " + text);
		}
		return text;
	}
	// Interaction images.
	private static string GetInteractionImgPath(string objectName)
	{
		// The file name is the object name after a fixed InteractionImage prefix and a space.
		// Object Door in location 3 gives Locations/3/Interaction Images/InteractionImage Door.
		string text = string.Format("Locations/{0}/Interaction Images/InteractionImage {1}", GameContext.LocationsManager.CurrentLocationId, objectName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Img path: " + text);
		}
		return text;
	}
	// Inventory images.
	private static string GetInventorySmallItemImgPath(string itemName)
	{
		// Small and large images share an item name and differ only in the Small or Large folder.
		string text = string.Format("Inventory/Small/{0}", itemName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Inventory Img path: " + text);
		}
		return text;
	}
	// Inventory images.
	private static string GetInventoryLargeItemImgPath(string itemName)
	{
		string text = string.Format("Inventory/Large/{0}", itemName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Inventory Img path: " + text);
		}
		return text;
	}
	// Quests.
	private static string GetQuestXmlPath(string questName)
	{
		string text = string.Format("Quests/{0}{1}", questName, GetPostfixForLocalization());
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Quest xml path: " + text);
		}
		return text;
	}
	
	private static string GetDefaultQuestXmlPath(string questName)
	{
		string text = string.Format("Quests/{0}", questName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Quest xml path: " + text);
		}
		return text;
	}
	// Current location xml
	private static string GetCurrentLocationXmlPath()
	{
		string text = string.Format("Locations/{0}/location{1}", GameContext.LocationsManager.CurrentLocationId, GetPostfixForLocalization());
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Location xml path: " + text);
		}
		return text;
	}
	
	private static string GetDefaultCurrentLocationXmlPath()
	{
		string text = string.Format("Locations/{0}/location", GameContext.LocationsManager.CurrentLocationId);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Location xml path: " + text);
		}
		return text;
	}
	// Cut scene.
	private static string GetCutSceneXmlPath(string cutSceneName)
	{
		// The file name is always cutscene, so every cut scene needs its own folder.
		string text = string.Format("CutScenes/{0}/cutscene", cutSceneName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Cut scene xml path: " + text);
		}
		return text;
	}
	// Cut scene.
	private static string GetCutSceneVoiceoverPath(string cutSceneName, string voiceoverName)
	{
		string text = string.Format("CutScenes/{0}/Voiceovers/{1}", cutSceneName, voiceoverName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Cut scene voiceover path: " + text);
		}
		return text;
	}
	// Cut scene.
	private static string GetCutSceneImagePath(string cutSceneName, string imageName)
	{
		string text = string.Format("CutScenes/{0}/Images/{1}", cutSceneName, imageName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Cut scene image path: " + text);
		}
		return text;
	}
	// Treasures.
	private static string GetTreasuresPath()
	{
		// The suffix is appended after the fixed base name, giving Treasures/treasures_L for a
		// non-English language L.
		string text = "Treasures/treasures" + ResourceManager.GetPostfixForLocalization();
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Treasures path: " + text);
		}
		return text;
	}
		
	private static string GetDefaultTreasuresPath()
	{
		string text = "Treasures/treasures";
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Treasures path: " + text);
		}
		return text;
	}
		
	private static string GetCollectedTreasureItemImgPath(string itemName, string categoryName)
	{
		// The category is the folder and the item is the file. Item Cup in category Gold gives
		// Treasures/Active/Gold/Cup.
		string text = string.Format("Treasures/Active/{0}/{1}", categoryName, itemName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Treasure Img path: " + text);
		}
		return text;
	}
		
	private static string GetUncollectedTreasureItemImgPath(string itemName, string categoryName)
	{
		string text = string.Format("Treasures/Inactive/{0}/{1}", categoryName, itemName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Treasure Img path: " + text);
		}
		return text;
	}
	// Honeystones.
	private static string GetHoneystonesPath()
	{
		string text = "Honeystones/honeystones" + ResourceManager.GetPostfixForLocalization();
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Honeystones path: " + text);
		}
		return text;
	}
		
	private static string GetDefaultHoneystonesPath()
	{
		string text = "Honeystones/honeystones";
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Honeystones path: " + text);
		}
		return text;
	}
		
	private static string GetHoneystoneImagePath(string name, bool isActive)
	{
		string text;
		if (isActive)
		{
			// Active and inactive icons share a file name and differ only by folder.
			text = string.Format("Honeystones/Active/{0}", name);
		}
		else
		{
			text = string.Format("Honeystones/Inactive/{0}", name);
		}
		
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Honeystone image path: " + text);
		}
		return text;
	}
		
	private static string GetHoneystoneMaterialPath(string name)
	{
		// Materials sit in their own Tiny/Materials subfolder, apart from the icon folders.
		string text = string.Format("Honeystones/Tiny/Materials/{0}", name);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Honeystone material path: " + text);
		}
		return text;
	}
		
	private static string GetHoneystoneVariationPath(string name, string variation)
	{
		// The variation is used directly as a folder name. A variation of Active therefore
		// resolves to the same path that GetHoneystoneImagePath builds when isActive is true.
		string text = string.Format("Honeystones/{0}/{1}", variation, name);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Honeystone variation img path: " + text);
		}
		return text;
	}
		
		
	private static string GetHoneystoneItemXmlPath(string objectName)
	{
		// This builds the same string as GetHoneystoneImgPath. The XML and the image are told
		// apart only by the type that the caller passes to Resources.Load.
		string text = string.Format("Honeystones/InteractionImages/{0}", objectName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Honeystone item xml path: " + text);
		}
		return text;
	}
		
	private static string GetHoneystoneImgPath(string objectName)
	{
		string text = string.Format("Honeystones/InteractionImages/{0}", objectName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Honeystone img path: " + text);
		}
		return text;
	}
	// Sounds.
	private static string GetInterfaceSoundPath(string soundName)
	{
		string text = string.Format("Sound/Interface/{0}", soundName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Interface sound path: " + text);
		}
		return text;
	}
	// Credits.
	private static string GetCreditsPath()
	{
		string text = "Credits/Credits";
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Credits path: " + text);
		}
		return text;
	}
	
	private static string GetGuiXmlPath()
	{
		string text = "GUI/GUI" + ResourceManager.GetPostfixForLocalization();
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("GUI XML path: " + text);
		}
		return text;
	}
	
	private static string GetDefaultGuiXmlPath()
	{
		string text = "GUI/GUI";
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("GUI XML path: " + text);
		}
		return text;
	}
	// Localization.
	private static string GetPostfixForLocalization()
	{
		// The suffix is empty for En. Any other language gives an underscore followed by the
		// language's string form, so every localized builder appends _L for language L and the
		// unsuffixed default path is the English file.
		return (Localization.CurrentLanguage != Localization.Languages.En) ? ("_" + Localization.CurrentLanguage) : string.Empty;
	}
	// Achievements.
	private static string GetAchievementsPath()
	{
		// Achievements follow the same pattern as the other localized XML builders, with the base
		// file at Achievements/achievements.
		string text = "Achievements/achievements" + ResourceManager.GetPostfixForLocalization();
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Achievements path: " + text);
		}
		return text;
	}
	
	private static string GetDefaultAchievementsPath()
	{
		string text = "Achievements/achievements";
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Achievements path: " + text);
		}
		return text;
	}
	
	private static string GetAchievementImgPath(string objectName)
	{
		string text = string.Format("Achievements/Images/{0}", objectName);
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Achievement img path: " + text);
		}
		return text;
	}
	// Fonts.
	private static string GetFontsPath(string name, int size, string type)
	{
		// Snaps requested sizes onto the sizes that have font assets: 12 becomes 11, 13 and 15
		// become 14, 17 and 19 become 18, and every other size is kept as given. For example, 15
		// resolves to the 14pt folder.
		if (size == 12)
		{
			size = 11;
		}
		else
		{
			if ((size != 15) && (size != 13))
			{
				if ((size == 19) || (size == 17))
				{
					size = 18;
				}
			}
			else
			{
				size = 14;
			}
		}
		// The folder is the name plus the type, unless the type is Normal, followed by an
		// underscore and the size in pt. The file is the lower-cased name plus the type's
		// lower-cased first letter, followed by the size. For name Sans, size 13 and type Bold
		// this gives Fonts/SansBold_14pt/sansb14, and Normal gives Fonts/Sans_14pt/sans14. A type
		// other than Normal must be non-empty, because its first character is read.
		string text = string.Concat(new object[]
					{
						"Fonts/",
						name,
						type != "Normal" ? type : string.Empty,
						"_",
						size,
						"pt/",
						name.ToLower(),
						type != "Normal" ? type[0].ToString().ToLower() : string.Empty,
						size
		});
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Font path: " + text);
		}
		return text;
	}
		
	private static string GetShadowMaterialPath(string name, int size, string type)
	{
		// Sizes are snapped as GetFontsPath snaps them, so the shadow material sits next to the font.
		size = size == 12 ? 11 : size == 13 || size == 15 ? 14 : size == 17 || size == 19 ? 18 : size;
		// Builds the same folder and file name as GetFontsPath and then appends _shadow, so Sans,
		// 13, Bold gives Fonts/SansBold_14pt/sansb14_shadow.
		string text = string.Concat(new object[]
					{
						"Fonts/",
						name,
						type != "Normal" ? type : string.Empty,
						"_",
						size,
						"pt/",
						name.ToLower(),
						type != "Normal" ? type[0].ToString().ToLower() : string.Empty,
						size,
						"_shadow"
		});
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Shadow Material path: " + text);
		}
		return text;
	}
	// Locations.
	private static string GetLocationsBoundsXmlPath()
	{
		// Uses one fixed file for all locations and has no localized variant.
		string text = "Locations/LocationsBounds";
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Locations bounds xml path: " + text);
		}
		return text;
	}
	// Font.
	private static string GetFontDataPath(int size, string type)
	{
		// Builds only the folder name, from the unadjusted size and the type: size 14 with type
		// Bold gives Fonts/14_Bold. LoadFontData then adds the file names.
		string text = "Fonts/" + size + "_" + type;
		if (DebugEngine.ShowResourcesLogs)
		{
			Debug.Log("Font data path: " + text);
		}
		return text;
	}
	#endregion
}
