/*
 * Tracks which treasure collections the player has started, keyed by collection name, and which of
 * their treasures are collected. Collection objects come from Chest.TreasuresCatalog. AddTreasure
 * marks a find, pays gold through GameContext.Player, rechecks quests and shows a message, while
 * Player.SetPlayerState fills CollectionsList directly when loading.
 */
using System.Collections.Generic;
using WelvaRa.Engine.Xml.Interfaces;
using System.Linq;

public class Treasures : IXMLTreasures
{
    /// <summary>
    /// AddTreasure adds a collection here together with its first find.
    /// </summary>
    private Dictionary<string, TreasureCollection> treasureCollections = new Dictionary<string, TreasureCollection>();

    public Treasures()
    {
    }

    public Dictionary<string, TreasureCollection> CollectionsList
    {
        get
        {
            return treasureCollections;
        }
    }

    /// <summary>
    /// Compares the collected count to the total rather than reading the IsCompleted flag; an
    /// unknown key gives false.
    /// </summary>
    public bool HasCompletedCollection(string key)
    {
        if (treasureCollections.ContainsKey(key) && treasureCollections[key].CountOfCollectedTreasures() == treasureCollections[key].Treasures.Count)
        {
            return true;
        }

        return false;
    }

    public bool HasBegunCollection(string key)
    {
        return treasureCollections.ContainsKey(key) && treasureCollections[key].CountOfCollectedTreasures() != 0;
    }

    public bool HasTreasure(string key)
    {
        // True when any started collection holds a collected treasure with this name.
        return (from c in treasureCollections.Values
                select c.Treasures.Exists(t => t.Name == key && t.IsCollectedByPlayer)).Any(found => found);
    }

    /// <summary>
    /// Finding a treasure that is already collected pays nothing, but quests are still updated, a
    /// message still shows and true is returned.
    /// </summary>
    public bool AddTreasure(string key)
    {
        Treasure treasure = Chest.TreasuresCatalog.GetTreasureByName(key);

        if (treasureCollections.ContainsKey(treasure.CollectionName))
        {
            TreasureCollection collection = treasureCollections[treasure.CollectionName];

            if (!collection.Treasures.Exists(t => t.Name == key && t.IsCollectedByPlayer))
            {
                collection.GetTreasureByName(treasure.Name).IsCollectedByPlayer = true;
                
                GameContext.Player.AddGold(treasure.GoldReward);

                // Example: in a collection of 4 with 3 collected, the fourth find pays its
                // GoldReward. The count then equals 4, so IsCompleted is set and CollectionReward
                // is paid once.
                if (collection.CountOfCollectedTreasures() == collection.Treasures.Count 
                    && !collection.IsCompleted)
                {
                    collection.IsCompleted = true;

                    GameContext.Player.AddGold(collection.CollectionReward);
                }
            }
        }
        else
        {
            treasureCollections.Add(treasure.CollectionName, Chest.TreasuresCatalog.GetCollectionByName(treasure.CollectionName));
            treasureCollections[treasure.CollectionName].GetTreasureByName(treasure.Name).IsCollectedByPlayer = true;
            GameContext.Player.AddGold(treasure.GoldReward);

            // A collection of one treasure is completed by its first find.
            TreasureCollection added = treasureCollections[treasure.CollectionName];
            if (added.CountOfCollectedTreasures() == added.Treasures.Count)
            {
                added.IsCompleted = true;

                GameContext.Player.AddGold(added.CollectionReward);
            }
        }

        // Runs after gold and completion are updated, so quest conditions see the new state.
        GameContext.Player.Quests.UpdateQuests();

        if (!PlayerPrefsManager.IsLoadingState)
        {
            // Reads the completion flag after this find, so the find that completes a collection
            // shows the completion message instead of the found message.
            if (treasureCollections[treasure.CollectionName].IsCompleted)
            {
                GameContext.InterfaceSoundManager.PlaySound("Treasure Collection Completed");
                GameContext.MessageManager.AddMessage(treasure.Image, Localization.GetValueByKey("YouCompletedCollection"),
                                      Chest.TreasuresCatalog.GetCollectionByName(treasure.CollectionName).DisplayName + "\n" +
                                      Chest.TreasuresCatalog.GetCategoryByName(treasure.CategoryName).DisplayName +
                                      " Category\n" + treasureCollections[treasure.CollectionName].CollectionReward + " " +
                                      Localization.GetValueByKey("GoldCoins"), MessageBoxType.Treasure);
            }
            else
            {
                GameContext.InterfaceSoundManager.PlaySound("Treasure Found");
                GameContext.MessageManager.AddMessage(treasure.Image,
                                      Localization.GetValueByKey("YouFoundTreasure"),
                                      treasure.DisplayName, MessageBoxType.Treasure);
            }
        }

        return true;
    }
}
