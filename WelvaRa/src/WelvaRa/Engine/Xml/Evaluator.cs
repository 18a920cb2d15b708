using System;
using System.Collections.Generic;
using System.Linq;
using WelvaRa.Engine.Xml.Interfaces;
using NCalc;
using Random = System.Random;


namespace WelvaRa.Engine.Xml
{
    public partial class Evaluator
    {
        private readonly IStatements statments;
        private readonly ILogger logger;
        /// <summary>
        /// Word operators need a surrounding space, so "xGreaterThany" is left alone; "Not " has no
        /// leading space so it also matches at the start of a script. Each entry maps to the symbol
        /// at the same index in replaceWith.
        /// </summary>
        private readonly string[] replaceWhat = {" GreaterThan ", " LessThan ", " Equals ", " And ", " Or ", "Not "};
        /// <summary>
        /// Must stay the same length and order as replaceWhat, or PreProcessString reads past the
        /// end or swaps operators.
        /// </summary>
        private readonly string[] replaceWith = { ">", "<", "==", "&&", "||", "!" };
        /// <summary>
        /// One generator per evaluator, so successive GetNextRandom calls continue one sequence
        /// instead of reseeding.
        /// </summary>
        private readonly Random random = new Random();
        /// <summary>
        /// Holds the value from the last GetNextRandom call; stays 0 until the first call.
        /// </summary>
        private int randomValue;

        public Evaluator(IStatements statments, ILogger logger)
        {
            this.statments = statments;
            this.logger = logger;
        }

        public IStatements Statments
        {
            get { return statments;  }
        }

        /// <summary>
        /// Statements separated by ';' are combined with AND, so "A;B" is true only if both are
        /// true. An empty or all-separator condition evaluates to true.
        /// </summary>
        public bool EvaluateCondition(string condition)
        {
            logger.Log(string.Format("Evaluating condition: {0}.", condition));
          
            string[] statements = PreProcessString(condition);

            bool evaluation = true;

            foreach (string statement in statements)
            {
                var expression = new Expression(statement);
                expression.EvaluateFunction += Expression_EvaluateFunction;

                try
                {
                    // Because && short-circuits, once a statement is false the later ones are not
                    // evaluated at all, so their functions (and any side effects) never run. A
                    // statement that does not yield a bool fails the cast and is rethrown below.
                    evaluation = evaluation && (bool)expression.Evaluate();
                }
                catch (Exception exception)
                {
                    // Wraps with the whole script so the log shows which data entry failed; the
                    // inner exception keeps the NCalc or cast error.
                    throw new Exception("Can't evaluate condition: " + condition, exception);
                }
            }

            return evaluation;
        }

        /// <summary>
        /// Runs every statement in order and ignores their results; the first failing statement
        /// stops the rest, and those already run are not undone.
        /// </summary>
        public void EvaluateAction(string action)
        {
            logger.Log(string.Format("Evaluating action: {0}.", action));

            string[] statements = PreProcessString(action);

            foreach (string statement in statements)
            {
                var expression = new Expression(statement);
                expression.EvaluateFunction += Expression_EvaluateFunction;

                try
                {
                     expression.Evaluate();
                }
                catch (Exception exception)
                {
                    throw new Exception("Can't evaluate action: " + action, exception);
                }
            }
        }

        public int GetLastRandom()
        {
            return this.randomValue;
        }

        /// <summary>
        /// Result is in the range 0 to max-1; max must not be negative, and 0 yields 0.
        /// </summary>
        public int GetNextRandom(int max)
        {
            this.randomValue = random.Next(max);
            logger.Log(string.Format("New random was generated. Value = '{0}'", randomValue));

            return randomValue;
        }

        /// <summary>
        /// Replacement runs before splitting, so a word operator inside a quoted string or spanning
        /// a ';' is replaced too. Example: "HasGold(5) And IsFullGame();" becomes
        /// "HasGold(5)&amp;&amp;IsFullGame()" plus an empty piece that the filter drops.
        /// </summary>
        private string[] PreProcessString(string statement)
        {
            for (int i = 0; i < this.replaceWhat.Length; i++)
            {
                statement = statement.Replace(this.replaceWhat[i], this.replaceWith[i]);
            }

            // Empty and whitespace-only pieces, such as the text after a trailing "; ", are dropped.
            string[] statements = statement.Split(';').Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();

            return CheckQuotes(statements);
        }

        /// <summary>
        /// Called by NCalc for every function name it does not know; names that match nothing leave
        /// args.Result unset. Parameters are cast directly, so a script must pass exactly int,
        /// string or bool as each function expects, or an InvalidCastException is thrown.
        /// </summary>
        private void Expression_EvaluateFunction(string name, FunctionArgs args)
        {
            if (name == "GetLastRandom")  // returns the last random value
            {
                args.Result = GetLastRandom();
            }
            if (name == "GetNextRandom")  // returns the next random value
            {
                args.Result = GetNextRandom((int)args.Parameters[0].Evaluate()); 
            }
            if (name == "GetBoolean")
            {
                args.Result = Statments.GetBoolean((string)args.Parameters[0].Evaluate()); 
            }
            if (name == "SetBoolean")
            {
                args.Result = Statments.SetBoolean((string)args.Parameters[0].Evaluate(), (bool)args.Parameters[1].Evaluate());
            }
            if (name == "GetString")
            {
                args.Result = Statments.GetString((string)args.Parameters[0].Evaluate()); 
            }
            if (name == "SetString")
            {
                args.Result = Statments.SetString((string)args.Parameters[0].Evaluate(), (string)args.Parameters[1].Evaluate());
            }
            if (name == "HasGold")  // checks if the player has required amount of gold
            {
                args.Result = Statments.HasGold((int)args.Parameters[0].Evaluate());
            }
            if (name == "AddGold")  // add the gold for the player
            {
                args.Result = Statments.AddGold((int)args.Parameters[0].Evaluate());
            }
            if (name == "RemoveGold")  // remove the gold for the player
            {
                args.Result = Statments.RemoveGold((int)args.Parameters[0].Evaluate());
            }
            if (name == "HasAchievement")  // checks if the player has required achievement
            {
                args.Result = Statments.HasAchievement((string)args.Parameters[0].Evaluate());
            }
            if (name == "AddAchievement")  // grants the achievement for the player
            {
                args.Result = Statments.AddAchievement((string)args.Parameters[0].Evaluate());
            }
            if (name == "IsQuestClosed")  // checks if the player has completed required quest
            {
                args.Result = Statments.IsQuestClosed((string)args.Parameters[0].Evaluate());
            }
            if (name == "IsQuestAssigned")  // checks if the player has actively assigned quest
            {
                args.Result = Statments.IsQuestAssigned((string)args.Parameters[0].Evaluate());
            }
            // The script name differs from the IStatements method it calls.
            if (name == "GetQuestExists")  // checks if the quest exists with the given id
            {
                args.Result = Statments.IsQuestExists((string)args.Parameters[0].Evaluate());
            }
            if (name == "AssignQuest")  // assigns a quest for the player
            {
                args.Result = Statments.AssignQuest((string)args.Parameters[0].Evaluate());
            }
            if (name == "CloseQuest")  //  closes an assigned quest for the player
            {
                args.Result = Statments.CloseQuest((string)args.Parameters[0].Evaluate());
            }
   
            if (name == "RemoveQuest")  // removes an assigned quest for the player
            {
                args.Result = Statments.RemoveQuest((string)args.Parameters[0].Evaluate());
            }
            if (name == "IsTaskCompleted")  // checks if the player has the task in the quest complete
            {
                // The second argument is converted with ToString, so a task id may be written as a
                // number here, unlike SetTaskCompleted, which requires a string.
                args.Result = Statments.IsTaskCompleted((string)args.Parameters[0].Evaluate(), args.Parameters[1].Evaluate().ToString());
            }
            if (name == "SetTaskCompleted") //enables/disables he task in the quest for the player
            {
                args.Result = Statments.SetTaskCompleted((string)args.Parameters[0].Evaluate(), (string)args.Parameters[1].Evaluate(), (bool)args.Parameters[2].Evaluate());
            }
            if (name == "HasItem")  // checks if the player has the required item
            {
                args.Result = Statments.HasItem((string)args.Parameters[0].Evaluate());
            }
            if (name == "HasItems")  // checks if the player has the required amound of items of the category
            {
                args.Result = Statments.HasItems((string)args.Parameters[0].Evaluate(), (int)args.Parameters[1].Evaluate());
            }
            if (name == "AddItem")  // adds an item from a collection to the player's backpack
            {
                args.Result = Statments.AddItem((string)args.Parameters[0].Evaluate());
            }
            if (name == "AddItems")  // adds N items to the player from the given category
            {
                args.Result = Statments.AddItems((string)args.Parameters[0].Evaluate(), (int)args.Parameters[1].Evaluate());
            }
            if (name == "RemoveItem")  // removes a required item from the player's backback
            {
                args.Result = Statments.RemoveItem((string)args.Parameters[0].Evaluate());
            }
            if (name == "RemoveItems")  // removes a required amount of items of the category from the player's backpack
            {
                args.Result = Statments.RemoveItems((string)args.Parameters[0].Evaluate(), (int)args.Parameters[1].Evaluate());
            }
            if (name == "HasHoneystone")  // checks if the player has the required Honeystone
            {
                args.Result = Statments.HasHoneystone((string)args.Parameters[0].Evaluate());
            }
            if (name == "HasHoneystones")  // checks if the player has the required amount of Honeystones in the global pool 
            {
                args.Result = Statments.HasHoneystones((string)args.Parameters[0].Evaluate(), (int)args.Parameters[1].Evaluate());
            }
            if (name == "AddHoneystone")  // adds a Honeystone to the player
            {
                args.Result = Statments.AddHoneystone((string)args.Parameters[0].Evaluate());
            }
            if (name == "AddHoneystones")  // adds a N Honeystones to the player from the category
            {
                args.Result = Statments.AddHoneystones((string)args.Parameters[0].Evaluate(), (int)args.Parameters[1].Evaluate());
            }
            if (name == "RemoveHoneystone")  // removes the Honeystone from the player
            {
                args.Result = Statments.RemoveHoneystone((string)args.Parameters[0].Evaluate());
            }
            if (name == "RemoveHoneystones")
            {
                args.Result = Statments.RemoveHoneystones((string)args.Parameters[0].Evaluate(), (int)args.Parameters[1].Evaluate());
            }
            if (name == "BuyAllHoneystones")
            {
                args.Result = Statments.BuyAllHoneystones();
            }
            if (name == "HasAnyHoneystones")  // checks if the player has at least 1 honeystone
            {
                args.Result = Statments.HasAnyHoneystones();
            }
            if (name == "AddResin")  // puts N units of resin into the resin jar
            {
                args.Result = Statments.AddResin((int)args.Parameters[0].Evaluate());
            }
            if (name == "RemoveResin")  // removes N units of resin from the resin jar
            {
                args.Result = Statments.RemoveResin((int)args.Parameters[0].Evaluate());
            }
            if (name == "HasResin")
            {
                args.Result = Statments.HasResin((int)args.Parameters[0].Evaluate());
            }
            if (name == "DeliverResin")
            {
                args.Result = Statments.DeliverResin(); 
            }
            if (name == "HasCompletedCollection")  // whether the player has completed the full collection
            {
                args.Result = Statments.HasCompletedCollection((string)args.Parameters[0].Evaluate());
            }
            if (name == "HasBegunCollection")  // whether the player has started a collection
            {
                args.Result = Statments.HasBegunCollection((string)args.Parameters[0].Evaluate());
            }
            if (name == "HasTreasure")  // whether the player has found the treasure in the given location
            {
                args.Result = Statments.HasTreasure((string)args.Parameters[0].Evaluate());
            }
            if (name == "AddTreasure")  // the player has found the treasure in the given location
            {
                args.Result = Statments.AddTreasure((string)args.Parameters[0].Evaluate());
            }
            if (name == "PlayCutScene")
            {
                args.Result = Statments.PlayCutScene((string)args.Parameters[0].Evaluate());
            }
            if (name == "IsCurrentRoom")
            {
                args.Result = Statments.IsCurrentRoom((string)args.Parameters[0].Evaluate());
            }
            if (name == "IsCurrentLocationObject")
            {
                args.Result = Statments.IsCurrentLocationObject((string)args.Parameters[0].Evaluate());
            }
            if (name == "IsCurrentNode")
            {
                args.Result = Statments.IsCurrentNode((string)args.Parameters[0].Evaluate());
            }
            if (name == "IsCurrentTransition")
            {
                args.Result = Statments.IsCurrentTransition((string)args.Parameters[0].Evaluate());
            }
            if (name == "OpenInteraction")
            {
                args.Result = Statments.OpenInteraction((string)args.Parameters[0].Evaluate(), (string)args.Parameters[1].Evaluate());
            }
            if (name == "SetVisible")
            {
                args.Result = Statments.SetVisible((string)args.Parameters[0].Evaluate(), (bool)args.Parameters[1].Evaluate());
            }
            if (name == "SetEnableCollider")
            {
                args.Result = Statments.SetEnableCollider((string)args.Parameters[0].Evaluate(), (bool)args.Parameters[1].Evaluate());
            }
            if (name == "GotoLocation")
            {
                args.Result = Statments.GotoLocation((string)args.Parameters[0].Evaluate());
            }

            // The first three arguments are fixed strings; every argument from the fourth on is
            // collected as an option, so zero options gives an empty array.
            if (name == "OpenGame")
            {
                var options = new List<string>();
                // Starts at 3 to skip the three fixed arguments read below.
                for (var i = 3; i < args.Parameters.Length; i++)
                {
                    options.Add((string)args.Parameters[i].Evaluate());
                }
                args.Result = Statments.OpenGame((string)args.Parameters[0].Evaluate(), (string)args.Parameters[1].Evaluate(), (string)args.Parameters[2].Evaluate(), options.ToArray()); 
            }
            if (name == "PlayChallenge")
            {
                args.Result = Statments.PlayChallenge((string)args.Parameters[0].Evaluate(), (string)args.Parameters[1].Evaluate(), (string)args.Parameters[2].Evaluate()); 
            }
            if (name == "PurchaseProduct")
            {
                args.Result = Statments.PurchaseProduct((string)args.Parameters[0].Evaluate(), (int)args.Parameters[1].Evaluate()); 
            }
            if (name == "IsFullGame")
            {
                args.Result = Statments.IsFullGame();
            }
        }
    }
}
