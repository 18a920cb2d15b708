using UnityEngine;

/// <summary>
/// Container of items, enabled user to get all data from all catalogs easily.
/// </summary>
public class Chest
{
	/// <summary>
	/// One shared instance per catalog; the getters below reload it lazily whenever its language is
	/// stale.
	/// </summary>
	private static readonly TreasuresCatalog treasuresCatalog = new TreasuresCatalog();
	private static readonly HoneystonesCatalog honeystonesCollection = new HoneystonesCatalog();
	private static readonly AchievementsCatalog achievementsCatalog = new AchievementsCatalog();
	
	public static TreasuresCatalog TreasuresCatalog
	{
		get 
		{
			// IsInitialized also compares the loaded language with the current one, so this branch
			// reloads after a language change.
			if (treasuresCatalog.IsInitialized == false)
			{
				treasuresCatalog.Initialize();
			}
			return treasuresCatalog;
		}
	}
	
	public static HoneystonesCatalog HoneystonesCollection
	{
		get 
		{
			if (honeystonesCollection.IsInitialized == false)
			{
				honeystonesCollection.Initialize();
			}
			return honeystonesCollection;			
		}
	}
	
	public static AchievementsCatalog AchievementsCatalog
	{
		get 
		{
			if (achievementsCatalog.IsInitialized == false)
			{
				achievementsCatalog.Initialize();
			}
			return achievementsCatalog;			
		}
	}
	
	/// <summary>
	/// Clears the whole chest, removing all treasures, honeystones, MOAR!
	/// </summary>
	public static void Clear()
	{
		// Reloads every catalog from XML, which discards any collected flags and counts held in
		// the old objects.
		treasuresCatalog.Initialize();
		honeystonesCollection.Initialize();
		achievementsCatalog.Initialize();
	}
}
