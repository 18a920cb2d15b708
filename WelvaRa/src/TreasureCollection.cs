using System.Collections.Generic;
using System.Linq;

using WelvaRa.Engine.Xml.Entities.Treasures;

/// <summary>
/// Treasure collection.
/// </summary>
public class TreasureCollection
{
	private List<Treasure> treasuresList;
	
	/// <summary>
	/// Builds an empty collection with no name or reward values set.
	/// </summary>
	public TreasureCollection()
	{
		treasuresList = new List<Treasure>();
	}
	
	public TreasureCollection(TreasureCollectionNode node, string categoryName)
	{
		treasuresList = new List<Treasure>();
		
		Name = node.Name;
		DisplayName = node.DisplayName;
		RewardMin = node.RewardMin;
		RewardMax = node.RewardMax;
		CollectionReward = node.CollectionReward;
		CategoryName = categoryName;
		
		// Treasures get both the collection name (used for gold rewards) and the category name
		// (used for images).
		node.Treasures.ForEach(i => treasuresList.Add(new Treasure(i, Name) { CategoryName = categoryName }));
	}	
	
	/// <summary>
	/// Gets or sets CategoryName.
	/// </summary>
	public string CategoryName { get; set; }
	
	/// <summary>
	/// Gets or sets Name.
	/// </summary>
	public string Name { get; private set; }
	
	/// <summary>
	/// Gets or sets DisplayName.
	/// </summary>
	public string DisplayName { get; private set; }
	
	/// <summary>
	/// Gets or sets RewardMin.
	/// </summary>
	public int RewardMin { get; private set; }
	
	/// <summary>
	/// Gets or sets RewardMax.
	/// </summary>
	public int RewardMax { get; private set; }
	
	/// <summary>
	/// Gets or sets CollectionReward.
	/// </summary>
	public int CollectionReward { get; private set; }
	
	/// <summary>
	/// Gets or sets Treasures.
	/// </summary>
	public List<Treasure> Treasures
	{
		get { return treasuresList; }
		set { treasuresList = value; }
	}
		
	/// <summary>
	/// Gets Treasure by Name.
	/// </summary>
	public Treasure GetTreasureByName(string name)
	{
		return this.Treasures.Where(t => t.Name == name).FirstOrDefault();
	}
	
	/// <summary>
	/// Gets CountOfCollectedTreasures.
	/// </summary>
	public int CountOfCollectedTreasures()
	{
		// Counted afresh on every call from each treasure's IsCollectedByPlayer flag.
		return treasuresList.Count(treasure => treasure.IsCollectedByPlayer == true);
	}
	
	/// <summary>
	/// Gets or sets IsCompleted.
	/// </summary>
	public bool IsCompleted { get; set; }
}
