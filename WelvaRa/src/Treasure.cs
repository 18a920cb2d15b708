using UnityEngine;

using WelvaRa.Engine.Xml.Entities.Treasures;
using Difficulty = WelvaRa.Engine.Xml.Entities.Treasures.Difficulties.Difficulty;

/// <summary>
/// Treasure.
/// </summary>
public class Treasure
{
	private Texture image;

	private bool imageLoaded;
	
	public Treasure(TreasureNode node, string collectionName)
	{
		Name = node.Name;
		DisplayName = node.DisplayName;		
		CollectionName = collectionName;	
		Difficulty = node.Difficulty;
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
	/// Gets or sets CollectionName.
	/// </summary>
	public string CollectionName { get; set; }
	
	/// <summary>
	/// Gets or sets CategoryName.
	/// </summary>
	public string CategoryName { get; set; }
	
	/// <summary>
	/// Gets or sets Difficulty.
	/// </summary>
	public Difficulty Difficulty { get; set; }
	
	/// <summary>
	/// Gets or sets Image.
	/// </summary>
	public Texture Image 
	{
		get
		{
			// The image is loaded once, on the first read after the treasure is collected.
			if (IsCollectedByPlayer == true && imageLoaded == false)
			{
				imageLoaded = true;
				image = ResourceManager.LoadCollectedTreasureItemImage(Name, CategoryName);
			}
			
			// An uncollected treasure never shows its image, even if one was cached earlier.
			if (IsCollectedByPlayer == false)
			{
				return null;
			}
			
			return imageLoaded == true ? image : null;
		}
	}	
	
	/// <summary>
	/// Gets or sets IsCollectedByPlayer.
	/// </summary>
	public bool IsCollectedByPlayer { get; set; }
	
	/// <summary>
	/// Gets GoldReward willed by player after encounter with this treasure.
	/// </summary>
	public int GoldReward
	{
		get
		{
			// Looks up the collection by name on each read; an unknown collection name leaves a
			// null here and throws.
			TreasureCollection currentTreasureCollection = Chest.TreasuresCatalog.GetCollectionByName(CollectionName);			
			
			// The int overload of Random.Range excludes its upper bound, hence +1; with RewardMin
			// 10 and RewardMax 20 the result is 10 to 20 inclusive, a new roll per read.
			return Random.Range(currentTreasureCollection.RewardMin, currentTreasureCollection.RewardMax + 1);
		}
	}
}
