/*
 * Tracks which achievements the player has earned as a set of string keys. Adding a new key also
 * sets the player's rank from the achievement catalog and, outside save loading, plays a sound and
 * shows a message. Checks and removal only touch the set.
 */
using System.Collections.Generic;
using WelvaRa.Engine.Xml.Processors;
using WelvaRa.Engine.Xml.Interfaces;

public class Achievements : IXMLAchievements
{
    private Dictionary<string, string> achievementsList = new Dictionary<string, string>();

    public Achievements()
    {
    }

    public Dictionary<string, string> AchievementsList
    {
        get { return achievementsList; }
    }

    /// <summary>
    /// A key that is already recorded returns false, so rank, sound and message fire once per
    /// achievement. While PlayerPrefsManager.IsLoadingState is set, the key and rank are still
    /// restored but nothing is played or shown.
    /// </summary>
    public bool AddAchievement(string key)
    {
        if (!achievementsList.ContainsKey(key))
        {
            achievementsList.Add(key, key);
            GameContext.Player.PlayerRank = Chest.AchievementsCatalog.GetAchievementByName(key);

            if (!PlayerPrefsManager.IsLoadingState)
            {
                GameContext.InterfaceSoundManager.PlaySound("Achievement Received");
                GameContext.MessageManager.AddMessage(ResourceManager.LoadAchievementImage(key),
                    "You have new achievement!", Chest.AchievementsCatalog.GetAchievementByName(key), MessageBoxType.Achievement);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool HasAchievement(string key)
    {
        if (achievementsList.ContainsKey(key))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool RemoveAchievement(string key)
    {
        if (achievementsList.ContainsKey(key))
        {
            achievementsList.Remove(key);
            return true;
        }
        else
        {
            return false;
        }
    }

}
