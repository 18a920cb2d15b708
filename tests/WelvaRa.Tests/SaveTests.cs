/*
 * Checks that a player's whole state survives conversion to text and back. Also checks that save
 * slots in PlayerPrefs keep gold and camera position across a restart. The first test fills every
 * kind of state through script actions, rebuilds the Player from its text, and then compares both
 * the text and the script conditions. The second test points PlayerPrefs at a temp file and
 * registers two scenes with Engine. It then creates two players in the first free slots and
 * reloads them after pointing at the same file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The player's state as text, and the save slots in PlayerPrefs.</summary>
public class SaveTests : GameTest
{
    [Fact]
    public void PlayerStateRoundTripsThroughItsText()
    {
        // One action string sets gold, strings (one of them empty), a flag, items, resin, quests
        // and tasks, treasures, honeystones and achievements, so a gap in the saved text shows up
        // below. Completing Take also gives the Brass Token that is checked later.
        Script.EvaluateAction("AddGold(42); SetString('name', 'Ann'); SetString('nickname', ''); SetBoolean('door', true); AddItems('Lucky Dice', 3); AddResin(4); "
            + "AssignQuest('Open Door'); CloseQuest('Open Door'); AssignQuest('Find Key'); SetTaskCompleted('Find Key', 'Take', true); AddTreasure('Copper Coin'); "
            + "AddHoneystones('Regular Amber', 2); AddHoneystone('Cracked Moonstone'); RemoveHoneystone('Cracked Moonstone'); AddAchievement('First Steps')");
        // Gold is read after the actions rather than fixed, because some actions pay amounts not
        // set here, such as the Copper Coin's random reward.
        int gold = GameContext.Player.GoldCoins;
        string state = GameContext.Player.GetPlayerState();

        GameContext.Player = new Player();
        GameContext.Player.SetPlayerState(state);

        // Writing the rebuilt state must give the same text, so nothing is dropped or reordered.
        Assert.Equal(state, GameContext.Player.GetPlayerState());
        // HasGold(gold) together with Not HasGold(gold + 1) pins the exact amount.
        Assert.True(Script.EvaluateCondition("HasGold(" + gold + ") And Not HasGold(" + (gold + 1) + ") And GetString('name') == 'Ann' And GetBoolean('door')"
            + "; HasItems('Lucky Dice', 3) And HasItem('Brass Token') And HasResin(4) And IsQuestClosed('Open Door') And IsTaskCompleted('Find Key', 'Take') And Not IsTaskCompleted('Find Key', 'Look')"
            + "; HasTreasure('Copper Coin') And Not HasTreasure('Silver Coin') And HasHoneystones('Regular Amber', 2) And Not HasHoneystone('Cracked Moonstone') And HasAchievement('First Steps')"));
        // Found and held honeystones are kept apart.
        Assert.Equal(1, GameContext.Player.Honeystones.HoneystonesList["Moonstone"].GetVariationByName("Cracked Moonstone").Count);
        Assert.Equal((3, "Newcomer"), (GameContext.Player.PlayerHoneystonesSkill, GameContext.Player.PlayerRank));
    }

    [Fact]
    public void EachSlotKeepsItsStateAndCameraPositionAcrossARestart()
    {
        // The prefs go to a temp file owned by this test. The finally block detaches it and
        // deletes it.
        string file = Path.GetTempFileName();
        try
        {
            PlayerPrefs.UseFile(file);
            Engine.Scenes.Add(new KeyValuePair<string, Action>("MainMenu", () => { }));
            // Loading The Red Carpet places a main camera at x 900, which a later save records as
            // the camera position.
            Engine.Scenes.Add(new KeyValuePair<string, Action>("The Red Carpet", () =>
                new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(900, 0, 0)));
            Engine.LoadLevelNow("MainMenu");
            GameContext.FadeToBlack.isEnabled = false;
            PlayerPrefsManager.LoadPlayerNames();

            foreach (string name in new[] { "Ann", "Bob" })
            {
                // A new game as the main menu starts it: the free slot is wiped and loaded, then named and saved.
                int slot = PlayerPrefsManager.FirstAvailableSlot;
                PlayerPrefsManager.DeleteState(slot);
                PlayerPrefsManager.LoadState(slot);
                // Slot 0 gets 10 × (0 + 1) = 10 gold and slot 1 gets 10 × (1 + 1) = 20, so the two
                // slots can be told apart after the reload.
                GameContext.Player.AddGold(10 * (slot + 1));
                PlayerPrefsManager.CreateNewPlayer(name);
            }

            // The program starts again on the same file; a new game starts at the start position.
            PlayerPrefs.UseFile(file);
            // A fresh Player drops the in-memory state, so every value checked next must come from
            // the file.
            GameContext.Player = new Player();
            PlayerPrefsManager.LoadPlayerNames();
            PlayerPrefsManager.LoadState(1);
            // Slot 1 has its 20 gold and 804, the position a new game starts at.
            Assert.Equal((20, 804f), (GameContext.Player.GoldCoins, PlayerPrefsManager.CameraPosition));
            // After one frame, the loaded slot's location is current and its camera has been
            // placed at 900.
            Engine.Frame();
            Assert.Equal("The Red Carpet", GameContext.LocationsManager.CurrentLocationId);
            GameContext.Player.AddGold(5);
            // This save records 20 + 5 = 25 gold and the camera's 900.
            PlayerPrefsManager.SaveState();

            PlayerPrefs.UseFile(file);
            PlayerPrefsManager.LoadPlayerNames();
            PlayerPrefsManager.LoadState(1);
            Assert.Equal((25, 900f), (GameContext.Player.GoldCoins, PlayerPrefsManager.CameraPosition));
            PlayerPrefsManager.LoadState(0);
            // Slot 0 was not saved after a camera moved, so it still holds 10 gold and 804.
            Assert.Equal((10, 804f), (GameContext.Player.GoldCoins, PlayerPrefsManager.CameraPosition));

            // A named state keeps its own location and leaves the slots' alone.
            PlayerPrefsManager.SaveStateForTesting("test");
            PlayerPrefsManager.LoadStateForTesting("test");
            Assert.Equal(900f, PlayerPrefsManager.CameraPosition);
            // Loading slot 0 after the named save still gives 804, so the named save wrote into no
            // slot.
            PlayerPrefsManager.LoadState(0);
            Assert.Equal(804f, PlayerPrefsManager.CameraPosition);
        }
        finally
        {
            PlayerPrefs.UseFile(null);
            File.Delete(file);
        }
    }
}
