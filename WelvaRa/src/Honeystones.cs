/*
 * Keeps two per-variation honeystone tallies built from the same template in
 * Chest.HoneystonesCollection: one only grows, the other models what the player currently carries.
 * Each call takes a variation name, resolves it through the catalog to its parent honeystone's
 * name, and then finds the matching variation inside the local copies. Adding raises both tallies
 * and the player's honeystone skill, while removing and selling lower only the carried tally.
 * Selling turns the whole carried tally into gold at each variation's value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelvaRa.Engine.Xml.Processors;
using WelvaRa.Engine.Xml.Interfaces;

public class Honeystones : IXMLHoneystones
{
    /// <summary>
    /// Running total of every honeystone found; no method here lowers it.
    /// </summary>
    private Dictionary<string, Honeystone> honeystoneCollections = new Dictionary<string, Honeystone>();
    /// <summary>
    /// What the player currently holds; removal and selling act only on this dictionary.
    /// </summary>
    private Dictionary<string, Honeystone> inventoryHoneystoneCollections = new Dictionary<string, Honeystone>();

    public Honeystones()
    {
        // Copy template
        Chest.HoneystonesCollection.Honeystones.ForEach(i => honeystoneCollections.Add(i.Name, new Honeystone(i)));
        // Separate Honeystone copies go into each dictionary, so their counts change
        // independently; duplicate template names would make Dictionary.Add throw.
        Chest.HoneystonesCollection.Honeystones.ForEach(i => inventoryHoneystoneCollections.Add(i.Name, new Honeystone(i)));
    }

    public Dictionary<string, Honeystone> HoneystonesList
    {
        get { return honeystoneCollections; }
    }

    public Dictionary<string, Honeystone> InventoryHoneystonesList
    {
        get { return inventoryHoneystoneCollections; }
    }

    

    // Checking if there are any honeystones with this name.
    public bool HasHoneystone(string key)
    {
        // The key is a variation name; the catalog gives its parent honeystone name, which indexes
        // the dictionary, and the variation is then found again by name in the local copy.
        HoneystoneVariation variation = Chest.HoneystonesCollection.GetHoneystoneVariationByName(key);

        if (inventoryHoneystoneCollections != null)
        {
            if (inventoryHoneystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count != 0)
                return true;
            else
                return false;
        }
        else
        {
            return false;
        }
    }

    public bool HasHoneystones(string key, int number)
    {
        HoneystoneVariation variation = Chest.HoneystonesCollection.GetHoneystoneVariationByName(key);

        if (inventoryHoneystoneCollections != null)
        {
            if (inventoryHoneystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count >= number)
                return true;
            else
                return false;
        }
        else
        {
            return false;
        }
    }

    // Adding one.
    public bool AddHoneystone(string key)
    {
        HoneystoneVariation variation = Chest.HoneystonesCollection.GetHoneystoneVariationByName(key);

        if ((honeystoneCollections != null) && (variation != null) && (inventoryHoneystoneCollections != null))
        {
            // Both tallies rise by one; the skill bonus, message and sound apply only outside save
            // loading, so loading a save restores counts without raising skill or showing
            // feedback.
            honeystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count++;
            inventoryHoneystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count++;
            if (!PlayerPrefsManager.IsLoadingState)
            {
                GameContext.Player.PlayerHoneystonesSkill += 1;
                GameContext.MessageManager.AddMessage(variation.ItemImage, Localization.GetValueByKey("YouFoundHoneystone"),
                variation.DisplayName + "\n" + String.Format(Localization.GetValueByKey("SellsFor"), variation.Value), MessageBoxType.Honeystone);

                GameContext.InterfaceSoundManager.PlaySound("Honeystone Found");
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    // Adding number of honeystones.
    public bool AddHoneystones(string key, int number)
    {
        HoneystoneVariation variation = Chest.HoneystonesCollection.GetHoneystoneVariationByName(key);

        if ((honeystoneCollections != null) && (inventoryHoneystoneCollections != null))
        {
            // Unlike AddHoneystone, the skill rises by the full number even during save loading,
            // and no message or sound is produced.
            honeystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count += number;
            inventoryHoneystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count += number;
            GameContext.Player.PlayerHoneystonesSkill += number;
            return true;
        }
        else
        {
            return false;
        }
    }

    // Removing one.
    public bool RemoveHoneystone(string key)
    {
        HoneystoneVariation variation = Chest.HoneystonesCollection.GetHoneystoneVariationByName(key);

        if (inventoryHoneystoneCollections != null)
        {
            if (inventoryHoneystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count != 0)
            {
                inventoryHoneystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count--;
                return true;
            }
            else
                return false;
        }
        else
        {
            return false;
        }
    }

    public bool RemoveHoneystones(string key, int number)
    {
        HoneystoneVariation variation = Chest.HoneystonesCollection.GetHoneystoneVariationByName(key);

        if (inventoryHoneystoneCollections != null)
        {
            // Removal is all or nothing: with 3 held and number 5, it returns false and the count
            // stays 3.
            if (inventoryHoneystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count >= number)
            {
                inventoryHoneystoneCollections[variation.HoneystoneName].GetVariationByName(variation.Name).Count -= number;
                return true;
            }
            else
                return false;
        }
        else
        {
            return false;
        }
    }

    public bool BuyAllHoneystones()
    {
        int gold = 0;
        int number = 0;
        if (inventoryHoneystoneCollections != null)
        {
            // Gold is summed before each variation is emptied: values 10 and 5 with counts 2 and 3
            // give gold 35 and number 5. Removal goes through GameContext.Player.Honeystones with
            // the full count.
            foreach (KeyValuePair<string, Honeystone> kvp in inventoryHoneystoneCollections)
            {
                foreach (HoneystoneVariation variation in kvp.Value.Variations)
                {
                    gold += variation.Value * variation.Count;
                    number += variation.Count;
                    GameContext.Player.Honeystones.RemoveHoneystones(variation.Name, variation.Count);
                }
            }
            GameContext.Player.AddGold(gold);
            // The sold count and gold are stored on the player, replacing earlier values rather
            // than adding to them.
            GameContext.Player.GetSoldStonesCount = number;
            GameContext.Player.GetSoldStonesGoldCoins = gold;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool HasAnyHoneystones()
    {
        // Checks only the carried tally and returns false when every honeystone reports a zero
        // Count().
        foreach (KeyValuePair<string, Honeystone> kvp in inventoryHoneystoneCollections)
        {
            if (kvp.Value.Count() != 0)
            {
                return true;
            }
        }
        return false;
    }
}
