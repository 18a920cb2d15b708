using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using WelvaRa.Engine.Xml.Entities.Treasures;

/// <summary>
/// Treasure category.
/// </summary>
public class TreasureCategory
{
	private List<TreasureCollection> treasureCollectionsList;	
	
	public TreasureCategory(TreasureCategoryNode node)
	{
		treasureCollectionsList = new List<TreasureCollection>();
		
		Name = node.Name;
		DisplayName = node.DisplayName;
		// Each collection is told this category's name so its treasures can find their images.
		node.Collections.ForEach(i => treasureCollectionsList.Add(new TreasureCollection(i, Name)));
	}
	
	/// <summary>
	/// Gets or sets Name.
	/// </summary>
	public string Name { get; private set; }
	
	/// <summary>
	/// Gets or sets DisplayName.
	/// </summary>
	public string DisplayName { get; private set; }	
	
	/// <summary>
	/// Gets or sets List of treasure collections.
	/// </summary>
	public List<TreasureCollection> Collections
	{
		get { return treasureCollectionsList; }
		private set { treasureCollectionsList = value; }
	}
	
	/// <summary>
	/// Gets TreasureCollection by Name.
	/// </summary>
	public TreasureCollection GetCollectionByName(string name)
	{
		// Returns null when absent; unlike the catalog lookups it logs nothing.
		return Collections.Where(c => c.Name == name).FirstOrDefault();
	}
}
