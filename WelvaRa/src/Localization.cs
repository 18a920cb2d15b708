/*
 * Tracks the current game language and serves interface texts parsed from the GUI XML by key.
 * SetLocalization stores the language, persists it through PlayerPrefsManager and reloads the
 * texts, while GetValueByKey loads them lazily on first use. The catalogs compare their load
 * language with CurrentLanguage to decide when to reload.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using WelvaRa.Engine.Xml.Processors;

public class Localization
{
	/// <summary>
	/// Enum to represent languages of the game.
	/// </summary>
	[Flags]
	public enum Languages { None, En, Ru, Cn, Fr, It, De, Es, Jp, Kr }

	/// <summary>
	/// Defaults to English until SetLocalization or LoadSystemLanguage changes it.
	/// </summary>
	private static Languages currentLanguage = Languages.En;
    static Dictionary<string, string> localizationText = new Dictionary<string, string>();
	
	/// <summary>
	/// Gets CurrentLanguage.
	/// </summary>
	public static Languages CurrentLanguage { get { return currentLanguage; } }
    
    /// <summary>
    /// Sets localization.
    /// </summary>
    /// <param name="language">Language.</param>
    public static void SetLocalization(Languages language)
    {
        currentLanguage = language;
        PlayerPrefsManager.SaveLanguage(currentLanguage);
        LoadLocalizationText();
    }

    /// <summary>
    /// Returns value by key.
    /// </summary>
    /// <returns>Value or error message.</returns>
    /// <param name="key">Key.</param>
    public static string GetValueByKey(string key)
    {
        // An empty dictionary triggers a reload on each call, so a GUI XML without texts is
        // re-read on every lookup.
        if (localizationText == null || localizationText.Count == 0)
        {
            LoadLocalizationText();
        }	

        // Missing keys and empty texts both return the fixed string Value not found.
        return localizationText.ContainsKey(key) && !string.IsNullOrEmpty(localizationText[key])
            ? localizationText[key]
            : "Value not found.";
    }

    private static void LoadLocalizationText()
    {
        var localizationProcessor = new LocalizationProcessor(null, null);

        string guiXml = ResourceManager.LoadGuiXml();

        // If the GUI XML is empty, the previous texts are kept.
        if (guiXml != string.Empty)
        {
            localizationProcessor.ParseDocument(guiXml);

            localizationText = localizationProcessor.GetTexts();
        }       
    }
	
	private static void LoadSystemLanguage()
	{
		// Maps the device language to a game language. System languages not listed here leave the
		// current language unchanged.
		switch(Application.systemLanguage)
		{
			case SystemLanguage.English:
				currentLanguage = Languages.En;
				break;
			case SystemLanguage.Russian:
				currentLanguage = Languages.Ru;
				break;
			case SystemLanguage.Chinese:
				currentLanguage = Languages.Cn;
				break;
			case SystemLanguage.French:
				currentLanguage = Languages.Fr;
				break;
			case SystemLanguage.Italian:
				currentLanguage = Languages.It;
				break;
			case SystemLanguage.German:
				currentLanguage = Languages.De;
				break;
			case SystemLanguage.Spanish:
				currentLanguage = Languages.Es;
				break;
			case SystemLanguage.Japanese:
				currentLanguage = Languages.Jp;
				break;
			case SystemLanguage.Korean:
				currentLanguage = Languages.Kr;
				break;
			default:
				break;
		}
	}
}
