/*
 * Loads achievement texts from the achievements XML into a name-to-text dictionary and records the
 * language they were loaded in. IsInitialized reads false after a language switch, which lets
 * Chest reload the texts on its next access.
 */
using System.Collections.Generic;

using UnityEngine;

using WelvaRa.Engine.Xml.Processors;

using Object = UnityEngine.Object;

/// <summary>
/// Just a list of achievement's texts.
/// </summary>
public class AchievementsCatalog
{
	#region Fields
	
	private Dictionary<string, string> achievementsList;
	private bool isInitialized;
	private Localization.Languages initializedLanguage;
	
	#endregion
	
	#region Propeties
	
	/// <summary>
	/// Gets or sets Achievements.
	/// </summary>
	public Dictionary<string, string> Achievements
	{
		get { return achievementsList; }
		private set { achievementsList = value; }
	}
	
	public bool IsInitialized
	{
		// True only after a successful load whose language still equals
		// Localization.CurrentLanguage.
		get { return isInitialized && initializedLanguage == Localization.CurrentLanguage; }
	}
	
	#endregion
	
	/// <summary>
	/// Parse XML-document to read achievements data.
	/// </summary>
	public void Initialize()
	{
		// Re-initialize achievementsList
		achievementsList = new Dictionary<string, string>();
	
		
		
		AchievementsProcessor processor = new AchievementsProcessor(null, null);
		string achievementsXml = ResourceManager.LoadAchievementsXML();
		
		if (achievementsXml != string.Empty)
		{
			processor.ParseDocument(achievementsXml);
			achievementsList = processor.GetAchievements();
			isInitialized = true;
			initializedLanguage = Localization.CurrentLanguage;
		}
	}	
	
	public string GetAchievementByName(string key)
	{
		// The indexer throws KeyNotFoundException for an unknown name, and fails with
		// NullReferenceException if Initialize never ran.
		return achievementsList[key];
	}
}
