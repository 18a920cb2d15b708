/*
 * Loads treasure data from the treasures XML into a tree of categories, collections and treasures,
 * and answers name lookups at each level. Initialize must run before lookups, because Categories
 * is null until then. IsInitialized reads false after a language change, and Chest then reloads
 * the data. Each lookup logs an error and returns null on a miss.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using WelvaRa.Engine.Xml.Processors;

using Object = UnityEngine.Object;

/// <summary>
/// Chest catalog.
/// </summary>
public class TreasuresCatalog
{
	#region Fields		
		
	private List<TreasureCategory> treasureCategoriesList;
	private bool isInitialized;
	private Localization.Languages initializedLanguage;	
		
	#endregion
	
	#region Propeties	
	
	/// <summary>
	/// Gets or sets Categories.
	/// </summary>
	public List<TreasureCategory> Categories
	{
		get { return treasureCategoriesList; }
		private set { treasureCategoriesList = value; }
	}

	public bool IsInitialized
	{
		get { return isInitialized && initializedLanguage == Localization.CurrentLanguage; }
	}
	
	#endregion
		
	/// <summary>
	/// Gets TreasureCategory by Name.
	/// </summary>
	public TreasureCategory GetCategoryByName(string name)
	{
		TreasureCategory result = Categories.Where(c => c.Name == name).FirstOrDefault();
		
		if (result != null)
		{ 
			return result;
		}
		else
		{
			Debug.LogError("Can't find category with name: " + name);
			return null;
		}
	}
	
	/// <summary>
	/// Gets TreasureCollection by Name.
	/// </summary>
	public TreasureCollection GetCollectionByName(string name)
	{
		// Asks each category in order for the collection, and the first category that has it wins.
		// Treasure.GoldReward uses this to find its reward range.
		TreasureCollection result = Categories
			.Select(category => category.GetCollectionByName(name))
			.Where(collection => collection != null)
			.FirstOrDefault();
		
		if (result != null)
		{ 
			return result;
		}
		else
		{
			Debug.LogError("Can't find collection with name: " + name);
			return null;
		}
	}

	/// <summary>
	/// Gets Treasure by Name.
	/// </summary>
	public Treasure GetTreasureByName(string name)
	{
		// Flattens every collection of every category and returns the first treasure with that
		// name, in category then collection order.
		Treasure result = Categories
			.SelectMany(category => category.Collections,
				(category, collection) => collection.GetTreasureByName(name))
			.Where(treasure => treasure != null)
			.FirstOrDefault();
		
		if (result != null)
		{ 
			return result;
		}
		else
		{
			Debug.LogError("Can't find treasure with name: " + name);
			return null;
		}
	}
	
	/// <summary>
	/// Parse XML-document to read treasures data.
	/// </summary>
	public void Initialize()
	{
		// Re-initialize treasureCategoriesList
		treasureCategoriesList = new List<TreasureCategory>();
		
		TreasureProcessor processor = new TreasureProcessor(null, null);
		string treasuresXml = ResourceManager.LoadTreasuresXML();
		
		// Empty XML leaves the categories empty and both flags unchanged, so an earlier successful
		// load in the same language still counts as initialized.
		if (treasuresXml != string.Empty)
		{
			processor.ParseDocument(treasuresXml);
			
			var node = processor.GetTreasures();
			
			node.Categories.ForEach(i => treasureCategoriesList.Add(new TreasureCategory(i)));
			
			isInitialized = true;
			initializedLanguage = Localization.CurrentLanguage;			
		}
	}
}
