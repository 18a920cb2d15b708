using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using WelvaRa.Engine.Xml;

/// <summary>
/// Starts each test on a fresh player, with the data read from a copy of Resources that also holds
/// three test quests of its own, and leaves the engine empty after.
/// </summary>
public abstract class GameTest : IDisposable
{
    private const string FindKey = @"<Quest name='Find Key' title='The lost key'>
  <Objective>Find the key</Objective>
  <Reward action=""AddGold(50); AddAchievement('First Steps')"">50 gold coins</Reward>
  <Tasks>
    <Task name='Look' condition=""GetBoolean('looked')""><Title>Look around</Title><Description>Search the room</Description><Hint><Description>Try the desk</Description></Hint></Task>
    <Task name='Take' action=""AddItem('Brass Token')""><Title>Take it</Title><Description>Take the key</Description></Task>
  </Tasks>
</Quest>";

    private const string OpenDoor = "<Quest name='Open Door'><Reward>Nothing</Reward><Tasks><Task name='Unlock'/><Task name='Push'/></Tasks></Quest>";

    private const string Peek = "<Quest name='Peek'><Reward>Nothing</Reward><Tasks><Task name='Look' condition=\"GetBoolean('looked')\"/></Tasks></Quest>";

    static GameTest()
    {
        string root = Path.Combine(Path.GetTempPath(), "welvara-tests-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(Resources.Root, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(root, Path.GetRelativePath(Resources.Root, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        Directory.CreateDirectory(Path.Combine(root, "Quests"));
        File.WriteAllText(Path.Combine(root, "Quests", "Find Key.xml"), FindKey);
        File.WriteAllText(Path.Combine(root, "Quests", "Open Door.xml"), OpenDoor);
        File.WriteAllText(Path.Combine(root, "Quests", "Peek.xml"), Peek);
        Resources.Root = root;
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(root, true);
    }

    /// <summary>The evaluator as the game builds it.</summary>
    protected readonly Evaluator Script = new Evaluator(new Statements(), new Logger());

    /// <summary>A new player with nothing, as a new game starts.</summary>
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.UseFile(null);
        Localization.SetLocalization(Localization.Languages.En);
        PlayerPrefs.UseFile(null);
        // The game's services and interface sounds, as a location scene makes them.
        Engine.Build(() =>
        {
            Scenes.Singletons();
            Scenes.InterfaceSounds();
        });
        GameContext.Player = new Player();
        GameContext.Player.ClearAllSettings();
    }

    public void Dispose()
    {
        PlayerPrefs.UseFile(null);
        Engine.Reset();
    }
}
