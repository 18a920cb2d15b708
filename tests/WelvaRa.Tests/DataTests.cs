/*
 * Checks that each XML processor turns its data into the objects the game reads: dialogs,
 * locations and their bounds, quests, catalogs, credits, localized texts and a PSD layout. The
 * dialog and location tests use the inline documents Desk and Carpet. Quests, catalogs and credits
 * come from the shipped data through GameContext, Chest and ResourceManager. Conditions and
 * actions in the XML run against GameContext.Player, so each check on gold or flags reads the
 * state left by the calls before it. Tests that change the culture or language put it back in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using WelvaRa.Engine.Xml.Processors;
using Xunit;

/// <summary>Each processor reads its XML: the shipped data files, or inline ones where the data comes later.</summary>
public class DataTests : GameTest
{
    /// <summary>
    /// The two Talk items share a text, so the menu must choose between them by condition. The
    /// hello node's transitions cover five cases: an inline child node, a condition that is false
    /// at the start, an End target, a plain target, and Lost, which has neither a target nor a
    /// node.
    /// </summary>
    private const string Desk = @"<Object name='desk' displayName='Old Desk'>
  <Menu>
    <MenuItem text='Talk' target='hello' condition='HasGold(100)'/>
    <MenuItem text='Talk' target='bye'/>
    <MenuItem text='Open' target='hello' condition=""GetBoolean('open')""/>
  </Menu>
  <Interactions>
    <Node label='hello' action=""SetBoolean('met', true)"">
      <Text sound='hi'>Hello!</Text>
      <Transition text='Ask' action='AddGold(5)'>
        <Node label='ask'><Text>Sure.</Text><Transition text='Bye' target='bye'/></Node>
      </Transition>
      <Transition text='Secret' condition=""GetBoolean('open')"" target='bye'/>
      <Transition text='Leave' target='End'/>
      <Transition text='Lost'/>
    </Node>
    <Node label='bye'><Text>Bye.</Text></Node>
  </Interactions>
</Object>";

    /// <summary>
    /// The enter events are ordered so that the first sets 'entered' and the second tests it. The
    /// third needs 100 gold, which a new player lacks. Gems needs 2 gold, and one entry does not
    /// give that much.
    /// </summary>
    private const string Carpet = @"<Location name='The Red Carpet' displayName='Red Carpet' music='Theme'>
  <EnterEvents>
    <Event condition=""Not GetBoolean('entered')"" action=""SetBoolean('entered', true)""/>
    <Event condition=""GetBoolean('entered')"" action='AddGold(1)'/>
    <Event condition='HasGold(100)' action='AddGold(100)'/>
  </EnterEvents>
  <Exits><Exit name='arch' locationName='The Games Hall' condition=""GetBoolean('entered')""/></Exits>
  <Treasure><SpawnCategory name='Coins'/><SpawnCategory name='Gems' condition='HasGold(2)'/></Treasure>
</Location>";

    [Fact]
    public void DialogMenuNodesAndTransitionsFollowTheirConditions()
    {
        var dialog = new DialogProcessor(new Statements(), new Logger());
        dialog.ParseDocument(Desk);
        // The lambda calls GetMenu each time, so the menu reflects any gold added between calls.
        Func<IEnumerable<string>> menu = () => dialog.GetMenu().Select(m => m.Text + ">" + m.Target);

        Assert.Equal("Old Desk", dialog.GetDisplayName());
        // Of the items with one text, the first whose condition holds is shown.
        Assert.Equal(new[] { "Talk>bye" }, menu());
        // With 100 gold, HasGold(100) holds, so the first Talk item (to hello) is shown instead of
        // the unconditioned one. The Open item stays hidden because 'open' is unset.
        GameContext.Player.AddGold(100);
        Assert.Equal(new[] { "Talk>hello" }, menu());

        // Starting hello runs its action, so 'met' is set before any transition is taken. Secret
        // is left out of the transitions because 'open' is false.
        var hello = dialog.StartDialogue("hello");
        Assert.True(GameContext.Player.GetUserFlag("met"));
        Assert.Equal(("Hello!", "hi"), (hello.Text, hello.SoundFile));
        Assert.Equal(new[] { "Ask", "Leave", "Lost" }, hello.Transitions.Select(t => t.Text));

        // Taking Ask runs AddGold(5) and enters its inline node, so gold goes from 100 to 105.
        var ask = dialog.ProcessTransition(hello.Transitions[0]);
        Assert.Equal(("Sure.", 105), (ask.Text, GameContext.Player.GoldCoins));
        Assert.Equal("Bye.", dialog.ProcessTransition(ask.Transitions[0]).Text);

        // Restarting hello gives the same filtered list. Index 1 is Leave, whose End target ends
        // the dialog with null. Index 2 is Lost, which has nowhere to go and throws.
        hello = dialog.StartDialogue("hello");
        Assert.Null(dialog.ProcessTransition(hello.Transitions[1]));
        Assert.Null(dialog.StartDialogue("End"));
        Assert.Throws<Exception>(() => dialog.ProcessTransition(hello.Transitions[2]));
        // An unknown label throws, and the message quotes the label.
        Assert.Contains("'nowhere'", Assert.Throws<Exception>(() => dialog.StartDialogue("nowhere")).Message);
    }

    [Fact]
    public void LocationBoundsAreReadWithADecimalDotInAnyCulture()
    {
        // de-DE uses a comma as its decimal separator, so reading '25.5' under it shows whether
        // parsing depends on the current culture. The previous culture is restored in finally.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            var bounds = new LocationsBoundsProcessor(null, null);
            bounds.ParseDocument("<LocationsBounds><Location name='Hall' leftBound='-10' rightBound='25.5'/></LocationsBounds>");
            // Each location's bounds come back as a left and right pair, keyed by the location
            // name.
            Assert.Equal(new KeyValuePair<float, float>(-10f, 25.5f), bounds.GetLocationsBound()["Hall"]);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void LocationEnterEventsExitsAndSpawnCategories()
    {
        var location = new LocationProcessor(new Statements(), new Logger());
        location.ParseDocument(Carpet);

        var node = location.GetLocation();
        Assert.Equal(("The Red Carpet", "Red Carpet", "Theme"), (node.Name, node.DisplayName, node.Music));

        // In order: the first event's action is seen by the second's condition.
        location.TriggerEnterEvents();
        // Worked through in order: the first event sets 'entered' and adds no gold, the second now
        // holds and adds 1, and the third needs 100, so the total is 1.
        Assert.Equal(1, GameContext.Player.GoldCoins);

        // The exit's condition holds because the enter events set 'entered'. Gems is false because
        // it needs 2 gold and the player has 1.
        var exit = Assert.Single(location.GetExits());
        Assert.Equal(("arch", "The Games Hall", true), (exit.Name, exit.LocationName, exit.CheckCondition()));
        Assert.Equal(new[] { "Coins:True", "Gems:False" }, location.GetSpawnCategories().Select(s => s.Name + ":" + s.CheckCondition()));

        // Parsing again replaces the earlier location. With no EnterEvents, Exits or Treasure,
        // triggering does nothing, and both lists come back null, not empty.
        location.ParseDocument("<Location name='Empty'/>");
        location.TriggerEnterEvents();
        Assert.Null(location.GetExits());
        Assert.Null(location.GetSpawnCategories());
    }

    [Fact]
    public void QuestIsReadWithTasksRewardAndHints()
    {
        // The quest is read from the shipped quest data. An unknown name gives null instead of
        // throwing.
        QuestObject quest = GameContext.QuestManager.GetQuest("Find Key");

        Assert.Equal(("Find Key", "The lost key", "Find the key", "50 gold coins", "AddGold(50); AddAchievement('First Steps')"),
            (quest.SystemName, quest.QuestTitle, quest.QuestDescription, quest.RewardDescription, quest.RewardAction));
        Assert.Equal(2, quest.GetNumberOfTasks());
        QuestTask look = quest.GetTask("Look"), take = quest.GetTask("Take");
        Assert.Equal(("Look around", "Search the room", "GetBoolean('looked')", "Try the desk"),
            (look.TaskTitle, look.TaskDescription, look.TaskCondition, look.Hint.HintDescription));
        // Take has an action but no hint, and a task that has just been read is not done.
        Assert.Equal(("AddItem('Brass Token')", null, false), (take.TaskAction, take.Hint, take.IsTaskDone));
        Assert.Null(GameContext.QuestManager.GetQuest("No Such Quest"));
    }

    [Fact]
    public void CatalogsReadTreasuresHoneystonesAndAchievements()
    {
        // The shipped catalog has one category, Coins. Its Old Coins collection pays 5 to 10 per
        // treasure and 50 for the whole collection.
        var coins = Chest.TreasuresCatalog.GetCollectionByName("Old Coins");
        Assert.Equal(("Coins", "Coins", 5, 10, 50), (Chest.TreasuresCatalog.Categories.Single().Name, coins.CategoryName, coins.RewardMin, coins.RewardMax, coins.CollectionReward));
        Assert.Equal(new[] { "Copper Coin:Easy:4", "Silver Coin:Medium:3" },
            coins.Treasures.Select(t => t.Name + ":" + t.Difficulty.Name + ":" + t.Difficulty.SparkleLifetime));
        // A treasure pays from rewardMin to rewardMax, both included.
        Assert.Equal(Enumerable.Range(5, 6), Enumerable.Range(0, 300).Select(i => coins.Treasures[0].GoldReward).Distinct().OrderBy(v => v));

        // RequiresCount is 0 for Amber and 10 for Moonstone, and each honeystone has three
        // variations.
        Assert.Equal(new[] { "Amber:0:3", "Moonstone:10:3" },
            Chest.HoneystonesCollection.Honeystones.Select(h => h.Name + ":" + h.RequiresCount + ":" + h.Variations.Count));
        // A variation is looked up by its full name across all honeystones and carries the name of
        // its honeystone.
        var sparkling = Chest.HoneystonesCollection.GetHoneystoneVariationByName("Sparkling Moonstone");
        Assert.Equal(("Moonstone", 40), (sparkling.HoneystoneName, sparkling.Value));

        Assert.Equal(2, Chest.AchievementsCatalog.Achievements.Count);
        // Looking up an achievement by name returns a text, not an object.
        Assert.Equal("Newcomer", Chest.AchievementsCatalog.GetAchievementByName("First Steps"));
    }

    [Fact]
    public void CreditsAreRead()
    {
        var credits = new CreditsProcessor(null, null);
        credits.ParseDocument(ResourceManager.LoadCreditsXml());
        // Each credits group has a header and a list of names, and the check counts the names per
        // group.
        Assert.Equal(new[] { "Development:1", "Special thanks:3" }, credits.GetGroups().Groups.Select(g => g.Header + ":" + g.GroupNames.Count));
    }

    /// <summary>
    /// Ru has its own text for Exit. Fr has none, so it falls back to the base file's text. A key
    /// missing from every file yields a fixed message.
    /// </summary>
    [Theory]
    [InlineData(Localization.Languages.Ru, "Exit", "Выход")]
    [InlineData(Localization.Languages.Fr, "Exit", "Exit")]
    [InlineData(Localization.Languages.En, "NoSuchText", "Value not found.")]
    public void TextsComeFromTheLanguageFileElseTheBaseFile(Localization.Languages language, string key, string text)
    {
        try
        {
            Localization.SetLocalization(language);
            Assert.Equal(text, Localization.GetValueByKey(key));
        }
        finally
        {
            // English is set back so that later tests read English texts.
            Localization.SetLocalization(Localization.Languages.En);
        }
    }

    [Fact]
    public void PsdLayoutIsReadWithXmlSerializerAndTestJsAnswers()
    {
        // The PSD types are read by XmlSerializer, with attributes mapped to members of the same
        // uppercase names. MODENAME is absent from the XML, so it keeps its default, RGBColor.
        var psd = (PSD)new XmlSerializer(typeof(PSD)).Deserialize(new StringReader(@"<PSD FILE='menu.psd' ROWS='768'>
  <LAYER NAME='Button' TOP='10' LEFT='20'><BLENDMODE OPACITY='0.5' CLIPPING='1'/><PNG FILE='button.png' WIDTH='100'/></LAYER>
  <LAYER NAME='Back'/>
  <COMPOSITE WIDTH='1024' HEIGHT='768'/></PSD>"));

        Assert.Equal(("menu.psd", "RGBColor", 768, 1024), (psd.FILE, psd.MODENAME, psd.ROWS, psd.COMPOSITE.WIDTH));
        Assert.Equal(new[] { "Button", "Back" }, psd.LAYER.Select(l => l.NAME));
        // Only the first layer has BLENDMODE and PNG children; Back is empty.
        var button = psd.LAYER[0];
        Assert.Equal((10, 20, 0.5f, 1, "button.png", 100), (button.TOP, button.LEFT, button.BLENDMODE.OPACITY, button.BLENDMODE.CLIPPING, button.PNG.FILE, button.PNG.WIDTH));

        // TestJS is added as a component to a new GameObject and returns a fixed greeting.
        Assert.Equal("hey foo!", new GameObject("TestJS").AddComponent<TestJS>().TestingItFoo());
    }
}
