/*
 * Checks the script language used by the data's conditions and actions. Script.EvaluateAction runs
 * statements for their effects, and Script.EvaluateCondition returns whether they all hold. Each
 * test builds player state through actions and reads it back through conditions, so every
 * statement is exercised from both sides. The cases pin down semicolons, quoted strings, word
 * operators, errors, random numbers, quests, items, resin, honeystones, treasures and
 * achievements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Conditions and actions of the data, run by the Evaluator on the Statements.</summary>
public class ScriptTests : GameTest
{
    private bool Holds(string condition) { return Script.EvaluateCondition(condition); }

    [Fact]
    public void GoldFlagsAndStringsAreSetByActionsAndReadByConditions()
    {
        Script.EvaluateAction("AddGold(30); SetBoolean('door', true); SetString('name', 'Ann'); RemoveGold(10)");

        // Adding 30 and then removing 10 leaves 20.
        Assert.Equal(20, GameContext.Player.GoldCoins);
        Assert.True(Holds("HasGold(20) And GetBoolean('door') And GetString('name') == 'Ann'"));
        // An unset flag is false, and an unset string compares equal to ''.
        Assert.False(Holds("HasGold(21) Or GetBoolean('window') Or GetString('other') != ''"));
        // More than the player has takes all of it.
        Assert.False(Holds("RemoveGold(50)"));
        Assert.Equal(0, GameContext.Player.GoldCoins);
    }

    /// <summary>
    /// The word operators compare numbers. With 30 gold, HasGold(31) is false. In the third case,
    /// the false first statement keeps AddGold(5) from running. An empty condition and a trailing
    /// semicolon both hold.
    /// </summary>
    [Theory]
    [InlineData("30 GreaterThan 29 And 29 LessThan 30 And 2 Equals 2", true)]
    [InlineData("HasGold(30); HasGold(31)", false)]
    [InlineData("HasGold(31); AddGold(5)", false)]
    [InlineData("", true)]
    [InlineData("HasGold(30); ", true)]
    public void SemicolonsJoinWithAndAndWordsAreOperators(string condition, bool expected)
    {
        // Every case starts from 30 gold, so HasGold(30) holds and HasGold(31) does not.
        GameContext.Player.AddGold(30);

        Assert.Equal(expected, Holds(condition));
        // Once a statement is false the later ones do not run.
        Assert.Equal(30, GameContext.Player.GoldCoins);
    }

    /// <summary>
    /// The second literal escapes its quote with a backslash. Neither literal's semicolons split
    /// the script, which the later SetBoolean shows by still running.
    /// </summary>
    [Theory]
    [InlineData("'Ann; Bo'", "Ann; Bo")]
    [InlineData(@"'it\'s; a;b'", "it's; a;b")]
    public void SemicolonInsideAQuotedStringStaysInTheString(string literal, string text)
    {
        Script.EvaluateAction("SetString('name', " + literal + "); SetBoolean('after', true)");

        Assert.Equal(text, GameContext.Player.GetUserString("name"));
        // The same literal also compares equal inside a condition, and GetBoolean('after') holds
        // only if the split fell after the string.
        Assert.True(Holds("GetString('name') == " + literal + "; GetBoolean('after')"));
    }

    [Fact]
    public void AFailingConditionIsReportedWithTheWholeScript()
    {
        // The script breaks in its second statement, after a first statement that holds.
        const string condition = "HasGold(0); HasGold(";

        var error = Assert.Throws<Exception>(() => Holds(condition));

        // The message quotes the whole script, not just the failing statement, and the underlying
        // error is kept as the inner exception.
        Assert.Equal("Can't evaluate condition: " + condition, error.Message);
        Assert.NotNull(error.InnerException);
    }

    [Fact]
    public void AFailingActionIsReportedWithTheWholeScriptAndKeepsWhatRanBefore()
    {
        // Statements run one at a time. The first AddGold(5) has already taken effect when the
        // second fails, and the third never runs, so gold ends at 5.
        const string action = "AddGold(5); AddGold('x'); AddGold(7)";

        var error = Assert.Throws<Exception>(() => Script.EvaluateAction(action));

        Assert.Equal("Can't evaluate action: " + action, error.Message);
        Assert.Equal(5, GameContext.Player.GoldCoins);
    }

    [Fact]
    public void RandomValuesCoverTheRangeAndTheLastOneIsKept()
    {
        var seen = new HashSet<int>();
        // Sixty draws of GetNextRandom(3) are expected to cover 0, 1 and 2. After each draw,
        // GetLastRandom gives the value just drawn, both from C# and from a condition.
        for (int i = 0; i < 60; i++)
        {
            Script.EvaluateAction("GetNextRandom(3)");
            int value = Script.GetLastRandom();
            seen.Add(value);
            Assert.True(Holds("GetLastRandom() Equals " + value));
        }

        Assert.Equal(new[] { 0, 1, 2 }, seen.OrderBy(v => v));
    }

    [Fact]
    public void QuestsAndTasksFollowTheirScripts()
    {
        // A quest that has not been assigned does not exist for the player.
        Assert.False(Holds("GetQuestExists('Find Key')"));

        // The task's action gives the token.
        Script.EvaluateAction("AssignQuest('Find Key'); SetTaskCompleted('Find Key', 'Take', true)");
        // Look stays incomplete because 'looked' is not yet set.
        Assert.True(Holds("IsQuestAssigned('Find Key') And IsTaskCompleted('Find Key', 'Take') And HasItem('Brass Token'); Not IsTaskCompleted('Find Key', 'Look')"));

        // The other task's condition now holds: one update completes it and closes the quest with its reward, and another quest waiting on it too.
        Script.EvaluateAction("AssignQuest('Peek'); SetBoolean('looked', true)");
        GameContext.Player.Quests.UpdateQuests();
        // Closing takes the quest out of the assigned state and runs its reward, AddGold(50) and
        // the First Steps achievement.
        Assert.True(Holds("IsQuestClosed('Find Key') And Not IsQuestAssigned('Find Key') And HasGold(50) And HasAchievement('First Steps') And IsQuestClosed('Peek')"));

        // RemoveQuest forgets a quest even after it has been closed.
        Script.EvaluateAction("RemoveQuest('Find Key')");
        Assert.False(Holds("GetQuestExists('Find Key')"));
    }

    [Fact]
    public void ItemsAndResinAreCountedAndResinSellsForGold()
    {
        // Lucky Dice: 3 + 1 - 2 = 2. The Brass Token is added and then removed, and 7 resin are
        // added.
        Script.EvaluateAction("AddItems('Lucky Dice', 3); AddItem('Lucky Dice'); RemoveItems('Lucky Dice', 2); AddItem('Brass Token'); RemoveItem('Brass Token'); AddResin(7)");
        Assert.True(Holds("HasItems('Lucky Dice', 2) And Not HasItems('Lucky Dice', 3) And Not HasItem('Brass Token') And HasResin(7)"));

        // Removing 2 of the 7 resin leaves 5. Delivering sells all of it for 5 gold, one per
        // resin.
        Script.EvaluateAction("RemoveResin(2); DeliverResin()");
        Assert.True(Holds("HasGold(5) And Not HasGold(6) And Not HasResin(1)"));
    }

    [Fact]
    public void HoneystonesAreFoundRemovedAndSold()
    {
        // Cracked Amber is added and removed again, which leaves the two Regular Moonstone.
        Script.EvaluateAction("AddHoneystone('Cracked Amber'); AddHoneystones('Regular Moonstone', 2); RemoveHoneystone('Cracked Amber')");
        Assert.True(Holds("HasAnyHoneystones() And HasHoneystones('Regular Moonstone', 2) And Not HasHoneystone('Cracked Amber')"));

        // Selling the two Regular Moonstone gives exactly 40 gold and empties what is held.
        Script.EvaluateAction("BuyAllHoneystones()");
        Assert.True(Holds("HasGold(40) And Not HasGold(41) And Not HasAnyHoneystones()"));
        // What was found is still counted after the sale.
        Assert.Equal(2, GameContext.Player.Honeystones.HoneystonesList["Moonstone"].GetVariationByName("Regular Moonstone").Count);
    }

    [Fact]
    public void TreasuresPayOnceAndCompleteTheirCollection()
    {
        // A collection counts as begun only once one of its treasures has been found.
        Assert.False(Holds("HasBegunCollection('Old Coins')"));

        Script.EvaluateAction("AddTreasure('Copper Coin')");
        // The first find pays 5 to 10, so gold is at least 5 and at most 10.
        Assert.True(Holds("HasTreasure('Copper Coin') And HasBegunCollection('Old Coins') And Not HasCompletedCollection('Old Coins') And HasGold(5) And Not HasGold(11)"));

        // Rewards 5 to 10 each, 50 for the whole collection; a second find pays nothing.
        Script.EvaluateAction("AddTreasure('Silver Coin'); AddTreasure('Silver Coin')");
        // The two treasures pay 5 to 10 each and the collection pays 50, so gold lies between 60
        // and 70.
        Assert.True(Holds("HasCompletedCollection('Old Coins') And HasGold(60) And Not HasGold(71)"));
    }

    [Fact]
    public void AchievementsAreGrantedOnceAndSetTheRank()
    {
        Script.EvaluateAction("AddAchievement('First Steps')");

        Assert.True(Holds("HasAchievement('First Steps') And Not HasAchievement('Treasure Hunter')"));
        // With First Steps held, the rank is Newcomer.
        Assert.Equal("Newcomer", GameContext.Player.PlayerRank);
        // A second grant of the same achievement is refused, so the action read as a condition is
        // false.
        Assert.False(Holds("AddAchievement('First Steps')"));
    }
}
