/*
 * Supplies treasure keys and per-treasure setup to the base spawner. When the "Treasures Enabled"
 * flag is set, it picks a random category, then a random uncompleted collection in it, then a
 * random uncollected treasure, and returns that treasure's name. Any empty stage yields an empty
 * key, which the base spawner skips. SetupSpawn then sets the spawned object's lifetime, collider
 * radius and sparkle sizes from the treasure's difficulty.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class TreasureSpawner : BaseSpawner
{
  /// <summary>
  /// Gets the spawning object key.
  /// </summary>
  /// <returns>The spawning object key.</returns>
  protected override string GetSpawningObjectKey()
  {
		if (GameContext.Player.GetUserFlag("Treasures Enabled")) {
	    TreasureCategory[] treasureCategories = GameContext.LocationsManager.TreasureCategories;
	    if (treasureCategories.Length == 0) {
	      return string.Empty;
	    }

	    TreasureCategory randomCategory = treasureCategories[Random.Range(0, treasureCategories.Length)];
	    // This check runs before the filter so that the random index below always has at least one
	    // uncompleted collection to choose from.
	    if (randomCategory.Collections.Count == 0 || randomCategory.Collections.TrueForAll(c => c.IsCompleted)) {
	      return string.Empty;
	    }

	    List<TreasureCollection> notCompletedCollections = randomCategory.Collections.FindAll(c => !c.IsCompleted);
	    TreasureCollection randomCollection = notCompletedCollections[Random.Range(0, notCompletedCollections.Count)];
	    if (randomCollection.Treasures.TrueForAll(t => t.IsCollectedByPlayer) || randomCollection.IsCompleted) {
	      return string.Empty;
	    }

	    // The earlier check guarantees this filtered list is non-empty, so the integer
	    // Random.Range index stays within bounds.
	    List<Treasure> notCollectedTreasures = randomCollection.Treasures.FindAll(t => !t.IsCollectedByPlayer);
	    Treasure randomTreasure = notCollectedTreasures[Random.Range(0, notCollectedTreasures.Count)];
	    if (randomTreasure.IsCollectedByPlayer) {
	      return string.Empty;
	    }

	    return randomTreasure.Name;
		}
		
		
		return string.Empty;
  }

  /// <summary>
  /// Gets the spawn collider.
  /// </summary>
  /// <returns>The spawn collider.</returns>
  protected override GameObject GetSpawnCollider()
  {
    return GameObject.Find(colliderPath);
  }

  protected override void SetupSpawn(string key, Spawn obj)
  {
    // The key is the treasure name returned by GetSpawningObjectKey, so the catalog lookup finds
    // the same treasure.
    Treasure treasure = Chest.TreasuresCatalog.GetTreasureByName(key);
    // With the default lifetime dispersion of 0.5, a difficulty lifetime of 10 becomes a random
    // value from 5 to 15; the collider radius is scaled down by the current aspect-ratio
    // multiplier.
    obj.lifeTime = GetLifeTime(treasure.Difficulty.SparkleLifetime);
    ((SphereCollider)obj.collider).radius =  treasure.Difficulty.ColliderSize / GUIManager.currentAspectRatioMultipler;
    obj.sparklesEmiter.minSize = treasure.Difficulty.SparkleMinSize;
    obj.sparklesEmiter.maxSize = treasure.Difficulty.SparkleMaxSize;
  }

  private const string colliderPath = "Sprites/Colliders/Treasures";
}
