using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The player's state as text, and the three save slots in PlayerPrefs.</summary>
public class SaveTests : GameTest
{
    [Fact]
    public void PlayerStateRoundTripsThroughItsText()
    {
        Script.EvaluateAction("AddGold(42); SetString('name', 'Ann'); SetBoolean('door', true); AddItems('Rope', 3); AddResin(4); "
            + "AssignQuest('Open Door'); CloseQuest('Open Door'); AssignQuest('Find Key'); SetTaskCompleted('Find Key', 'Take', true); AddTreasure('Copper Coin'); "
            + "AddHoneystones('Regular Amber', 2); AddHoneystone('Cracked Moonstone'); RemoveHoneystone('Cracked Moonstone'); AddAchievement('First Steps')");
        int gold = GameContext.Player.GoldCoins;
        string state = GameContext.Player.GetPlayerState();

        GameContext.Player = new Player();
        GameContext.Player.SetPlayerState(state);

        Assert.Equal(state, GameContext.Player.GetPlayerState());
        Assert.True(Script.EvaluateCondition("HasGold(" + gold + ") And Not HasGold(" + (gold + 1) + ") And GetString('name') == 'Ann' And GetBoolean('door')"
            + "; HasItems('Rope', 3) And HasItem('Key') And HasResin(4) And IsQuestClosed('Open Door') And IsTaskCompleted('Find Key', 'Take') And Not IsTaskCompleted('Find Key', 'Look')"
            + "; HasTreasure('Copper Coin') And Not HasTreasure('Silver Coin') And HasHoneystones('Regular Amber', 2) And Not HasHoneystone('Cracked Moonstone') And HasAchievement('First Steps')"));
        // Found and held honeystones are kept apart.
        Assert.Equal(1, GameContext.Player.Honeystones.HoneystonesList["Moonstone"].GetVariationByName("Cracked Moonstone").Count);
        Assert.Equal((2, "Newcomer"), (GameContext.Player.PlayerHoneystonesSkill, GameContext.Player.PlayerRank));
    }

    [Fact]
    public void ThreeSlotsAreSavedLoadedAndDeletedAcrossARestart()
    {
        string file = Path.GetTempFileName();
        try
        {
            PlayerPrefs.UseFile(file);
            Engine.Scenes.Add(new KeyValuePair<string, Action>("MainMenu", () => { }));
            Engine.Scenes.Add(new KeyValuePair<string, Action>("The Red Carpet", () =>
                new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(900, 0, 0)));
            Engine.LoadLevelNow("MainMenu");
            GameContext.FadeToBlack = new GameObject("FadeToBlack").AddComponent<FadeToBlack>();
            GameContext.FadeToBlack.isEnabled = false;
            PlayerPrefsManager.LoadPlayerNames();
            Assert.Equal(Localization.Languages.None, PlayerPrefsManager.LoadLanguage());
            PlayerPrefsManager.SaveLanguage(Localization.Languages.Ru);

            string[] names = { "Ann", "Bob", "Cid" };
            foreach (string name in names)
            {
                // A new game as the main menu starts it: the free slot is wiped and loaded, then named and saved.
                int slot = PlayerPrefsManager.FirstAvailableSlot;
                PlayerPrefsManager.DeleteState(slot);
                PlayerPrefsManager.LoadState(slot);
                GameContext.Player.AddGold(10 * (slot + 1));
                PlayerPrefsManager.CreateNewPlayer(name);
            }
            Assert.Equal(-1, PlayerPrefsManager.FirstAvailableSlot);

            // The program starts again on the same file.
            PlayerPrefs.UseFile(file);
            GameContext.Player = new Player();
            PlayerPrefsManager.LoadPlayerNames();
            Assert.Equal(names, PlayerPrefsManager.PlayerNames);
            Assert.Equal(("Cid", Localization.Languages.Ru), (PlayerPrefsManager.LastPlayerName, PlayerPrefsManager.LoadLanguage()));

            PlayerPrefsManager.LoadState(1);
            Assert.Equal((20, 804f), (GameContext.Player.GoldCoins, PlayerPrefsManager.CameraPosition));
            Engine.Frame();
            Assert.Equal("The Red Carpet", GameContext.LocationsManager.CurrentLocationId);
            GameContext.Player.AddGold(5);
            PlayerPrefsManager.SaveState();
            PlayerPrefsManager.DeleteState(0);

            PlayerPrefs.UseFile(file);
            PlayerPrefsManager.LoadPlayerNames();
            Assert.Equal(new[] { "", "Bob", "Cid" }, PlayerPrefsManager.PlayerNames);
            Assert.Equal((0, "Bob"), (PlayerPrefsManager.FirstAvailableSlot, PlayerPrefsManager.LastPlayerName));
            PlayerPrefsManager.LoadState(1);
            Assert.Equal((25, 900f), (GameContext.Player.GoldCoins, PlayerPrefsManager.CameraPosition));
            PlayerPrefsManager.LoadState(2);
            Assert.Equal(30, GameContext.Player.GoldCoins);
            PlayerPrefsManager.LoadState(0);
            Assert.Equal(0, GameContext.Player.GoldCoins);
        }
        finally
        {
            PlayerPrefs.UseFile(null);
            File.Delete(file);
        }
    }
}
