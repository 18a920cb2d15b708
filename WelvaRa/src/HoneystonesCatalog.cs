/*
 * Loads honeystone definitions from the honeystones XML into Honeystone objects and serves name
 * lookups over them and their variations. Initialize must run before any lookup, since the list is
 * null until then. IsInitialized reads false after a language change, so Chest reloads the data.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using WelvaRa.Engine.Xml.Processors;

using Object = UnityEngine.Object;

/// <summary>
/// Honeystones catalog.
/// </summary>
public class HoneystonesCatalog
{
	#region Fields
	
	private List<Honeystone> honeystonesCollection;
	private bool isInitialized;
	private Localization.Languages initializedLanguage;
		
	#endregion
	
	#region Properties
	
	/// <summary>
	/// Gets or sets Honeystones.
	/// </summary>
	public List<Honeystone> Honeystones
	{
		get { return honeystonesCollection; }
		set { honeystonesCollection = value; }
	}
	
	public bool IsInitialized
	{
		get { return isInitialized && initializedLanguage == Localization.CurrentLanguage; }
	}
	
	#endregion
	
	/// <summary>
	/// Gets Honeystone by Name.
	/// </summary>
	public Honeystone GetHoneystoneByName(string name)
	{
		// Returns the first honeystone whose Name matches. A miss is logged as an error and
		// returned as null, so callers must check.
		Honeystone result = honeystonesCollection.Where(honeystone => honeystone.Name == name).FirstOrDefault();
		
		if (result != null)
		{ 
			return result;
		}
		else
		{
			Debug.LogError("Can't find honeystone with name: " + name);
			return null;
		}
	}
	
	/// <summary>
	/// Gets HoneystoneVariation by Name.
	/// </summary>
	public HoneystoneVariation GetHoneystoneVariationByName(string name)
	{
		// Searches honeystones in list order and returns the first variation with that name, so if
		// two honeystones share a variation name the earlier one wins.
		HoneystoneVariation result = honeystonesCollection
			.Select(honeystone => honeystone.GetVariationByName(name))
			.Where(variation => variation != null)
			.FirstOrDefault();
		
		if (result != null)
		{ 
			return result;
		}
		else
		{
			Debug.LogError("Can't find honeystone's variation by name: " + name);
			return null;
		}
	}
	
	/// <summary>
	/// Parse XML-document to read honeystones data.
	/// </summary>
	public void Initialize()
	{
		// Re-initialize honeystonesCollection
		honeystonesCollection = new List<Honeystone>();
	
		HoneystonesProcessor processor = new HoneystonesProcessor(null, null);
		string honeystonesXml = ResourceManager.LoadHoneystonesXML();
		
		// Empty XML leaves the new list empty and both flags unchanged.
		if (honeystonesXml != string.Empty)
		{
			processor.ParseDocument(honeystonesXml);
			
			var node = processor.GetHoneystones();
			
			node.Honeystones.ForEach(i => honeystonesCollection.Add(new Honeystone(i)));
			
			isInitialized = true;
			initializedLanguage = Localization.CurrentLanguage;			
		}
	}
}
