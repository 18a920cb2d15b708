/*
 * Holds one player's progress, which covers gold, keyed string variables, boolean flags, and the
 * quest, inventory, treasure, achievement and honeystone objects, and turns it to and from a plain
 * text save. GetPlayerState writes each part as a section between an opening tag such as <GLD_>
 * and a closing tag such as <_GLD>, with each entry on its own line in "a<->b" form.
 * SetPlayerState calls ClearAllSettings and then reads that text back line by line, keeping the
 * open sections on a stack. The gold popup and the quest sounds and popups are skipped while
 * PlayerPrefsManager.IsLoadingState is set, and each variable or flag write raises FlagChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class Player
{
    /// <summary>
    /// String values by key, written under &lt;VRB_&gt;. GetUserString returns string.Empty for a
    /// missing key, so a missing key and a key set to an empty string read the same.
    /// </summary>
    private readonly Dictionary<string, string> userVariables = new Dictionary<string, string>();
    /// <summary>
    /// Boolean values by key, written under &lt;FLG_&gt;. GetUserFlag reads a missing key as false,
    /// so storing false and never storing the key read alike.
    /// </summary>
    private readonly Dictionary<string, bool> userFalgs = new Dictionary<string, bool>();

    /// <summary>
    /// A new Player starts with 100 coins, but ClearAllSettings sets this to 0, so after
    /// SetPlayerState the balance comes only from the &lt;GLD_&gt; section.
    /// </summary>
    private int goldCoins = 100;

    private string playerName;
    private int playerId;
    private string playerRank;
    private int playerHoneystonesSkill;

    public readonly Quests Quests = new Quests();
    public readonly Inventory Inventory = new Inventory();
    public readonly Treasures Treasures = new Treasures();
    public readonly Achievements Achievements = new Achievements();
    public readonly Honeystones Honeystones = new Honeystones();

    /// <summary>
    /// Read-only from outside; the balance changes only through AddGold, RemoveGold or loading.
    /// </summary>
    public int GoldCoins
    {
        get { return goldCoins; }
    }

    public string PlayerName
    {
        get { return playerName; }
        set { playerName = value; }
    }

    public string PlayerRank
    {
        get { return playerRank; }
        set { playerRank = value; }
    }

    public int PlayerHoneystonesSkill
    {
        get { return playerHoneystonesSkill; }
        set { playerHoneystonesSkill = value; }
    }

    public int GetSoldStonesCount = 0;
    public int GetSoldStonesGoldCoins = 0;

    public delegate void ChangedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Raised after every SetUserString and SetUserFlag call, for new keys and overwrites alike,
    /// even when the stored value does not change.
    /// </summary>
    public event ChangedEventHandler FlagChanged;

    protected virtual void OnChanged(EventArgs e)
    {
        if (FlagChanged != null)
            FlagChanged(this, e);
    }

    public string GetUserString(string key)
    {
        if (userVariables.ContainsKey(key))
            return userVariables[key];

        return string.Empty;
    }

    /// <summary>
    /// Returns true when the key was added and false when an existing entry was overwritten; the
    /// value is stored in both cases.
    /// </summary>
    public bool SetUserString(string key, string value)
    {
        if (userVariables.ContainsKey(key))
        {
            userVariables[key] = value;
            OnChanged(EventArgs.Empty);
            return false;
        }

        userVariables.Add(key, value);
        OnChanged(EventArgs.Empty);

        return true;
    }

    public bool GetUserFlag(string key)
    {
        if (userFalgs.ContainsKey(key))
            return userFalgs[key];

        return false;
    }

    /// <summary>
    /// Same contract as SetUserString: true for a new key, false for an overwrite, and FlagChanged
    /// fires either way.
    /// </summary>
    public bool SetUserFlag(string key, bool value)
    {
        if (userFalgs.ContainsKey(key))
        {
            userFalgs[key] = value;
            OnChanged(EventArgs.Empty);
            return false;
        }

        userFalgs.Add(key, value);
        OnChanged(EventArgs.Empty);

        return true;
    }

    /// <summary>
    /// Any value is added, so a negative one lowers the balance, and the result is always true.
    /// Example: 100 coins plus 25 gives 125 and, outside loading and mini-games, a popup for 25.
    /// </summary>
    public bool AddGold(int value)
    {
        goldCoins += value;
        // No popup shows for an amount of zero or below, during loading, without a PopupManager,
        // or while a mini-game is open.
        if (!PlayerPrefsManager.IsLoadingState 
            && value > 0 
            && GameContext.PopupManager != null
            && !GameContext.MiniGamesManager.isMiniGameOpened)
        {
            GameContext.PopupManager.ShowGoldCoinsPopup(value);
        }
        return true;
    }

    /// <summary>
    /// The balance never goes negative: with 30 coins, RemoveGold(50) sets gold to 0 and returns
    /// false, while RemoveGold(20) leaves 10 and returns true.
    /// </summary>
    public bool RemoveGold(int value)
    {
        if (GoldCoins >= value)
        {
            goldCoins -= value;
            return true;
        }

        goldCoins = 0;
        return false;
    }

    public bool HasGold(int value)
    {
        return GoldCoins >= value;
    }

    /// <summary>
    /// Builds the text that SetPlayerState reads, in a fixed section order: gold, variables, flags,
    /// inventory, assigned quests with their done tasks, closed quests, collections with their
    /// collected treasures, honeystones, inventory honeystones, achievement keys and honeystone
    /// skill.
    /// </summary>
    public string GetPlayerState()
    {
        var state = new StringBuilder();

        #region Gold Coins

        state.AppendLine("<GLD_>");
        state.AppendLine(GoldCoins.ToString());
        state.AppendLine("<_GLD>");

        #endregion

        #region Variables

        state.AppendLine("<VRB_>");
        foreach (KeyValuePair<string, string> variable in userVariables)
        {
            state.AppendLine(string.Format("{0}<->{1}", variable.Key, variable.Value));
        }
        state.AppendLine("<_VRB>");

        #endregion

        #region Flags

        state.AppendLine("<FLG_>");
        foreach (KeyValuePair<string, bool> flag in userFalgs)
        {
            state.AppendLine(string.Format("{0}<->{1}", flag.Key, flag.Value));
        }
        state.AppendLine("<_FLG>");

        #endregion

        #region Inventory

        state.AppendLine("<INV_>");
        foreach (InventoryItem item in Inventory)
        {
            state.AppendLine(string.Format("{0}<->{1}", item.ItemKey, item.Count));
        }
        state.AppendLine("<_INV>");

        #endregion

        #region Quests

        // Get quests data
        QuestObject[] assignedQuests = Quests.GetAllAssignedQuests();
        QuestObject[] closedQuests = Quests.GetAllClosedQuests();
        state.AppendLine("<QSA_>");
        // GetAllAssignedQuests returns the values reversed and Reverse flips them back, so quests
        // are written in the dictionary's enumeration order and are re-assigned in that order on
        // load.
        foreach (QuestObject quest in assignedQuests.Reverse())
        {
            state.AppendLine(quest.SystemName);
            // Each done task repeats its quest's name as "quest<->task", so the loader can pass
            // both names to MarkTaskAsClosed without remembering the quest line above it.
            state.AppendLine("<TSK_>");
            foreach (QuestTask task in quest)
            {
                if (task.IsTaskDone)
                {
                    state.AppendLine(string.Format("{0}<->{1}", quest.SystemName, task.SystemName));
                }
            }
            state.AppendLine("<_TSK>");
        }

        state.AppendLine("<_QSA>");

        state.AppendLine("<QSC_>");
        foreach (QuestObject quest in closedQuests.Reverse())
        {
            state.AppendLine(quest.SystemName);
        }

        state.AppendLine("<_QSC>");

        #endregion

        #region Collections

        Dictionary<string, TreasureCollection> collections = Treasures.CollectionsList;

        // Each collection in CollectionsList gets a name line followed by a nested <TRS_> block
        // that lists only collected treasures, as "collection<->treasure".
        state.AppendLine("<TCL_>");
        foreach (var collection in collections)
        {
            state.AppendLine(collection.Key);
            state.AppendLine("<TRS_>");
            foreach (Treasure treasure in collection.Value.Treasures)
            {
                if (treasure.IsCollectedByPlayer)
                {
                    state.AppendLine(string.Format("{0}<->{1}", collection.Key, treasure.Name));
                }
            }
            state.AppendLine("<_TRS>");
        }
        state.AppendLine("<_TCL>");

        #endregion

        #region Honeystones

        Dictionary<string, Honeystone> honeystones = Honeystones.HoneystonesList;

        state.AppendLine("<HST_>");
        foreach (var honeystone in honeystones)
        {
            // Every variation is written as "stone<->variation<->count", zero counts included, so
            // loading sets each count back explicitly.
            foreach (HoneystoneVariation variations in honeystone.Value.Variations)
            {
                state.AppendLine(string.Format("{0}<->{1}<->{2}", honeystone.Key, variations.Name, variations.Count));
            }
        }
        state.AppendLine("<_HST>");

        #endregion

        #region Honeystones in inventory

        Dictionary<string, Honeystone> honeystonesInventory = Honeystones.InventoryHoneystonesList;

        state.AppendLine("<IHST_>");
        foreach (var honeystone in honeystonesInventory)
        {
            foreach (HoneystoneVariation variations in honeystone.Value.Variations)
            {
                state.AppendLine(string.Format("{0}<->{1}<->{2}", honeystone.Key, variations.Name, variations.Count));
            }
        }
        state.AppendLine("<_IHST>");

        #endregion

        #region Achievements

        state.AppendLine("<ACH_>");
        foreach (var achievement in Achievements.AchievementsList)
        {
            state.AppendLine(achievement.Key);
        }
        state.AppendLine("<_ACH>");

        #endregion

        state.AppendLine("<HSK_>");
        state.AppendLine(PlayerHoneystonesSkill.ToString());
        state.AppendLine("<_HSK>");

        return state.ToString();
    }

    /// <summary>
    /// Replaces the whole state with the parsed text. Clearing first matters because the sections
    /// below only add to what is already there, and the Dictionary.Add calls throw on keys that
    /// already exist. Reading stops at the end of the text or at the first empty line.
    /// </summary>
    public void SetPlayerState(string data)
    {
        ClearAllSettings();

        StringReader reader = new StringReader(data);

        // The innermost open tag decides how a data line is read. After a nested block such as
        // <TSK_> closes, lines are read under the parent tag again.
        Stack<string> customTags = new Stack<string>();
        while (true)
        {
            string line = reader.ReadLine();

            if (String.IsNullOrEmpty(line))
                break;

            // Any line that starts with "<" and ends with "_>" counts as an opening tag, so keys
            // and values must not form such a line.
            if (line.StartsWith("<") && line.EndsWith("_>"))
            {
                customTags.Push(line);
                continue;
            }

            // Pops the innermost tag without comparing names, so any closing tag ends whatever
            // section is on top.
            if (line.StartsWith("<_") && line.EndsWith(">"))
            {
                customTags.Pop();
                continue;
            }

            // Lines under a tag not handled below fall through every branch and are skipped.
            string tag = customTags.Peek();

            if (tag == "<PLR_>")
            {
                playerName = line;
                continue;
            }

            if (tag == "<GLD_>")
            {
                goldCoins = int.Parse(line);
                continue;
            }

            if (tag == "<VRB_>")
            {
                // Empty parts are kept, so a variable set to an empty string reads back as one.
                string[] result = line.Split(new[] { "<->" }, StringSplitOptions.None);

                userVariables.Add(result[0], result[1]);
                continue;
            }

            if (tag == "<FLG_>")
            {
                string[] result = line.Split(new[] { "<->" }, StringSplitOptions.RemoveEmptyEntries);

                userFalgs.Add(result[0], bool.Parse(result[1]));
                continue;
            }

            if (tag == "<INV_>")
            {
                // A line without "<->" is passed to AddItem with the key alone, while "sword<->3"
                // calls AddItems with a count of 3.
                string[] result = line.Split(new[] { "<->" }, StringSplitOptions.RemoveEmptyEntries);

                if (result.Length == 1)
                {
                    Inventory.AddItem(result[0]);
                }
                else
                {
                    Inventory.AddItems(result[0], Convert.ToInt32(result[1]));
                }
                continue;
            }

            if (tag == "<QSA_>")
            {
                // The quest's name line comes before its <TSK_> block, so the quest is already
                // assigned when MarkTaskAsClosed looks it up.
                Quests.AssignQuest(line);
                continue;
            }

            if (tag == "<TSK_>")
            {
                string[] result = line.Split(new[] { "<->" }, StringSplitOptions.RemoveEmptyEntries);

                Quests.MarkTaskAsClosed(result[0], result[1]);
                continue;
            }

            if (tag == "<QSC_>")
            {
                // AddClosedQuest(string) completes every task of the quest before storing it, so
                // closed quests need no task lines.
                Quests.AddClosedQuest(line);
                continue;
            }

            if (tag == "<TCL_>")
            {
                // The collection object is taken from the catalog; its treasures are then flagged
                // from the nested <TRS_> lines.
                Treasures.CollectionsList.Add(line, Chest.TreasuresCatalog.GetCollectionByName(line));
                continue;
            }

            if (tag == "<TRS_>")
            {
                string[] result = line.Split(new[] { "<->" }, StringSplitOptions.RemoveEmptyEntries);

                Treasures.CollectionsList[result[0]].GetTreasureByName(result[1]).IsCollectedByPlayer = true;

                // Completion is recomputed as treasures load. In a collection of 3, the third
                // <TRS_> line makes the collected count equal 3 and sets IsCompleted.
                if (Treasures.CollectionsList[result[0]].CountOfCollectedTreasures() == Treasures.CollectionsList[result[0]].Treasures.Count)
                    Treasures.CollectionsList[result[0]].IsCompleted = true;

                continue;
            }

            if (tag == "<HST_>")
            {
                string[] result = line.Split(new[] { "<->" }, StringSplitOptions.RemoveEmptyEntries);

                // The honeystone and its variation must already exist. ClearAllSettings zeroes
                // counts rather than removing entries, so they do.
                Honeystones.HoneystonesList[result[0]].GetVariationByName(result[1]).Count = Convert.ToInt32(result[2]);
                continue;
            }

            if (tag == "<IHST_>")
            {
                string[] result = line.Split(new[] { "<->" }, StringSplitOptions.RemoveEmptyEntries);

                Honeystones.InventoryHoneystonesList[result[0]].GetVariationByName(result[1]).Count = Convert.ToInt32(result[2]);
                continue;
            }

            if (tag == "<ACH_>")
            {
                Achievements.AddAchievement(line);
                continue;
            }

            if (tag == "<HSK_>")
            {
                playerHoneystonesSkill = int.Parse(line);
                continue;
            }
        }
    }

    /// <summary>
    /// Resets progress before loading: gold 0, no variables, flags, inventory, quests, collections
    /// or achievements, an empty rank, all honeystone counts and the skill set to 0. It then calls
    /// Chest.Clear and MiniGamesManager.Init. The player name is left as it was.
    /// </summary>
    public void ClearAllSettings()
    {
        // Clear Gold Coins
        goldCoins = 0;

        // Clear Flags and Variables
        userVariables.Clear();
        userFalgs.Clear();

        // Clear Inventory
        Inventory.Clear();

        // Clear Quests
        Quests.AssignedQuests.Clear();
        Quests.ClosedQuests.Clear();

        // Clear Treasure Collections
        Treasures.CollectionsList.Clear();

        // Clear chest
        Chest.Clear();

        // Clear Achievements
        Achievements.AchievementsList.Clear();

        // Rank
        PlayerRank = String.Empty;

        // Honeystones Clear
        foreach (HoneystoneVariation variation in Honeystones.InventoryHoneystonesList.SelectMany(honeystone => honeystone.Value.Variations))
        {
            // Variations are zeroed in place, not removed, so SetPlayerState can still look up
            // each honeystone and variation by key.
            variation.Count = 0;
        }

        foreach (HoneystoneVariation variation in Honeystones.HoneystonesList.SelectMany(honeystone => honeystone.Value.Variations))
        {
            variation.Count = 0;
        }

        PlayerHoneystonesSkill = 0;

        //MiniGames logic
        GameContext.MiniGamesManager.Init();
    }

    public void ShowUserVariables()
    {
        foreach (KeyValuePair<string, string> variable in userVariables)
        {
            // The loop always runs; each entry is logged only while DebugEngine.ShowCommonLogs is
            // on.
            if (DebugEngine.ShowCommonLogs)
                Debug.Log(String.Format("{0} - {1}", variable.Key, variable.Value));
        }
    }

    public void ShowUserFlags()
    {
        foreach (KeyValuePair<string, bool> flag in userFalgs)
        {
            if (DebugEngine.ShowCommonLogs)
                Debug.Log(String.Format("{0} - {1}", flag.Key, flag.Value));
        }
    }
}
