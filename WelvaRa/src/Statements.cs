using WelvaRa.Engine.Xml.Interfaces;
using UnityEngine;

/// <summary>
/// Statements.
/// </summary>
public class Statements : IStatements, IXMLAchievements, IXMLHoneystones, IXMLInventory, IXMLQuest, IXMLTreasures
{
  #region IXMLQuest implementation
  /// <summary>
  /// Statements exposes game state to the dialogue scripts; each call logs itself when the
  /// statement debug switch is on and forwards to the game.
  /// </summary>
  public bool AssignQuest(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: AssignQuest(key = {0}).", key));
    }

    return GameContext.Player.Quests.AssignQuest(key);
  }
  
  /// CloseQuest.
  public bool CloseQuest(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: CloseQuest(key = {0}).", key));
    }

    return GameContext.Player.Quests.CloseQuest(key);
  }
  
  /// RemoveQuest.
  public bool RemoveQuest (string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: RemoveQuest(key = {0}).", key));
    }

    return GameContext.Player.Quests.RemoveQuest(key);
  }
  
  /// SetTaskCompleted.
  public bool SetTaskCompleted (string quest, string task, bool value)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: SetTaskCompleted(quest = {0}, task = {1}, value = {2}).", quest, task, value));
    }

    return GameContext.Player.Quests.SetTaskCompleted(quest, task, value);
  }

  /// <summary>
  /// Determines whether the specified quest is closed.
  /// </summary>
  /// <returns><c>true</c> if the specified quest is closed; otherwise, <c>false</c>.</returns>
  /// <param name="key">Key.</param>
  public bool IsQuestClosed(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: IsQuestClosed(key = {0}).", key));
    }

    return GameContext.Player.Quests.IsQuestClosed(key);
  }

  /// <summary>
  /// Determines whether the specified quest is assigned.
  /// </summary>
  /// <returns><c>true</c> if the specified quest is assigned; otherwise, <c>false</c>.</returns>
  /// <param name="key">Quest name.</param>
  public bool IsQuestAssigned(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: IsQuestAssigned(key = {0}).", key));
    }

    return GameContext.Player.Quests.IsQuestAssigned(key);
  }

  /// <summary>
  /// Determines whether the specified quest exists.
  /// </summary>
  /// <returns><c>true</c> if the specified quest exists; otherwise, <c>false</c>.</returns>
  /// <param name="key">Key.</param>
  public bool IsQuestExists(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      // The log names this GetQuestExists, so searching logs for IsQuestExists will not find it.
      Debug.Log(string.Format("Executing statment: GetQuestExists(key = {0}).", key));
    }

    return GameContext.Player.Quests.IsQuestExists(key);
  }

  /// <summary>
  /// Determines whether the specified task is completed.
  /// </summary>
  /// <returns><c>true</c> if the specified is task completed; otherwise, <c>false</c>.</returns>
  /// <param name="key">Key.</param>
  public bool IsTaskCompleted(string quest, string task)
  {
    if (DebugEngine.ShowStatementsLogs) {
      // Logged as GetTaskCompleted, not IsTaskCompleted.
      Debug.Log(string.Format("Executing statment: GetTaskCompleted(quest = {0}, task = {1}).", quest, task));
    }

    return GameContext.Player.Quests.IsTaskCompleted(quest, task);
  }
  #endregion

  #region IXMLFlags implementation
  /// <summary>
  /// Gets the boolean variable.
  /// </summary>
  /// <returns><c>true</c>, if boolean variable was gotten, <c>false</c> otherwise.</returns>
  public bool GetBoolean(string key) {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: GetBoolean(key = {0}).", key));
    }

    // Script booleans are the player's user flags, the same ones the spawners check.
    return GameContext.Player.GetUserFlag(key);
  }

  /// <summary>
  /// Sets the boolean variable.
  /// </summary>
  /// <returns><c>true</c>, if boolean variable was set, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  /// <param name="value">Value.</param>
  public bool SetBoolean(string key, bool value) {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: SetBoolean(key = {0}, value = {1}).", key, value));
    }

    return GameContext.Player.SetUserFlag(key, value);
  }
  #endregion

  #region IXMLString implementation
  /// <summary>
  /// Gets the user string.
  /// </summary>
  /// <returns>The user string.</returns>
  /// <param name="key">Key.</param>
  public string GetString(string key) {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: GetString(key = {0}).", key));
    }

    return GameContext.Player.GetUserString(key);
  }

  /// <summary>
  /// Sets the user string.
  /// </summary>
  /// <returns><c>true</c>, if user string was set, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  /// <param name="value">Value.</param>
  public bool SetString(string key, string value) {
    if (DebugEngine.ShowStatementsLogs) {
      // Logged as SetUserString.
      Debug.Log(string.Format("Executing statment: SetUserString(key = {0}, value = {1}).", key, value));
    }

    return GameContext.Player.SetUserString(key, value);
  }
  #endregion

  #region IXMLInventory implementation
  /// <summary>
  /// Adds the item.
  /// </summary>
  /// <returns><c>true</c>, if item was added, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  public bool AddItem(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: AddItem(key = {0}).", key));
    }

    return GameContext.Player.Inventory.AddItem(key);
  }

  /// <summary>
  /// Adds the item.
  /// </summary>
  /// <returns><c>true</c>, if item was added was added, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  /// <param name="number">Number.</param>
  public bool AddItems(string key, int number)
  {
    if (DebugEngine.ShowStatementsLogs) {
      // Logged as AddItem even though this is AddItems.
      Debug.Log(string.Format("Executing statment: AddItem(key = {0}, number = {1}).", key, number));
    }

    return GameContext.Player.Inventory.AddItems(key, number);
  }

  /// <summary>
  /// Removes the item.
  /// </summary>
  /// <returns><c>true</c>, if item was removed, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  public bool RemoveItem(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: RemoveItem(key = {0}).", key));
    }

    return GameContext.Player.Inventory.RemoveItem(key);
  }

  /// <summary>
  /// Removes the items.
  /// </summary>
  /// <returns><c>true</c>, if items were removed, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  /// <param name="number">Number.</param>
  public bool RemoveItems(string key, int number)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: RemoveItems(key = {0}, number = {1}).", key, number));
    }

    return GameContext.Player.Inventory.RemoveItems(key, number);
  }

  /// <summary>
  /// Determines whether this instance has item.
  /// </summary>
  /// <returns><c>true</c> if this instance has item.</returns>
  /// <param name="key">Key.</param>
  public bool HasItem(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasItem(key = {0}).", key));
    }

    return GameContext.Player.Inventory.HasItem(key);
  }

  /// <summary>
  /// Determines whether this instance has items.
  /// </summary>
  /// <returns><c>true</c> if this instance has items.</returns>
  /// <param name="key">Key.</param>
  /// <param name="number">Number.</param>
  public bool HasItems(string key, int number)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasItems(key = {0}, number = {1}).", key, number));
    }

    return GameContext.Player.Inventory.HasItems(key, number);
  }
  #endregion

  #region IXMLLocation implementation
  public bool GotoLocation(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: GotoLocation(key = {0}).", key));
    }

		// Loading starts here and the result is always true, whether or not the key is a valid
		// location.
		LevelLoader.Load(key, false);
    return true;
  }

  public bool SetVisible(string key, bool value)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: SetVisible(key = {0}, value = {1}).", key, value));
    }

		return SpritesUtils.SetDisplayImageVisible(key, value);
  }

  public bool SetEnableCollider(string key, bool value)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: SetEnableCollider(key = {0}, value = {1}).", key, value));
    }

    return SpritesUtils.SetEnableCollider(key, value);
  }
  #endregion

  #region IXMLLocationObjects implementation
  public bool OpenInteraction(string objectName, string label)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: OpenInteraction(objectName = {0}, label = {1}).", objectName, label));
    }

		// The interaction result is queued for the dialog window, and true is always returned.
		DialogWindow.PushDialogInfo(GameContext.ActiveObjectsManager.OpenInteraction(objectName, label));
    return true;
  }

  public bool IsCurrentRoom(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: IsCurrentRoom(key = {0}).", key));
    }

    return GameContext.LocationsManager.CurrentLocationId == key;
  }

  public bool IsCurrentLocationObject(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: IsCurrentLocationObject(key = {0}).", key));
    }

    // The null check keeps a null key from matching when no object is current.
    return GameContext.ActiveObjectsManager.CurrentObjectName != null && GameContext.ActiveObjectsManager.CurrentObjectName == key;
  }
  #endregion

  #region IXMLGold implementation
  public bool AddGold(int value)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: AddGold(value = {0}).", value));
    }

    return GameContext.Player.AddGold(value);
  }

  public bool RemoveGold(int value)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: RemoveGold(value = {0}).", value));
    }

    return GameContext.Player.RemoveGold(value);
  }

  public bool HasGold(int value)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasGold(value = {0}).", value));
    }

    return GameContext.Player.HasGold(value);
  }
  #endregion

  #region IXMLNode implementation
  /// <summary>
  /// Is the last visited node label is equal to passed as parameter?
  /// </summary>
  /// <returns><c>true</c> if this instance is current node the specified key; otherwise, <c>false</c>.</returns>
  /// <param name="key">Node label.</param>
  public bool IsCurrentNode(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: IsCurrentNode(key = {0}).", key));
    }

    // Compares against the last visited node, not the node being run.
    return GameContext.ActiveObjectsManager.LastNodeLabel == key;
  }
  #endregion

  #region IXMLTransition implementation
  /// <summary>
  /// Is the last visited transition's destination node label is equal to passed as parameter?
  /// </summary>
  /// <returns><c>true</c> if this instance is current transition the specified key; otherwise, <c>false</c>.</returns>
  /// <param name="key">Transition label.</param>
  public bool IsCurrentTransition(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: IsCurrentTransition(key = {0}).", key));
    }

    return GameContext.ActiveObjectsManager.LastTransitionLabel == key;
  }

  public bool PlayCutScene(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: PlayCutScene(key = {0}).", key));
    }

    // Always reports success; the result of the cut scene is not checked.
    GameContext.CutScene.ShowCutScene(key);
    return true;
  }
  #endregion

  #region IXMLTreasures implementation
  public bool HasCompletedCollection(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasCompletedCollection(key = {0}).", key));
    }

    return GameContext.Player.Treasures.HasCompletedCollection(key);
  }

  public bool HasBegunCollection(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasBegunCollection(key = {0}).", key));
    }

    return GameContext.Player.Treasures.HasBegunCollection(key);
  }

  public bool HasTreasure(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasTreasure(key = {0}).", key));
    }

    return GameContext.Player.Treasures.HasTreasure(key);
  }

  public bool AddTreasure(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: AddTreasure(key = {0}).", key));
    }

    return GameContext.Player.Treasures.AddTreasure(key);
  }
  #endregion

  #region IXMLAchievements implementation
  /// <summary>
  /// Adds the achievement to the player.
  /// </summary>
  /// <returns><c>true</c>, if the achievement was added, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  public bool AddAchievement(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: AddAchievement(key = {0}).", key));
    }

    return GameContext.Player.Achievements.AddAchievement(key);
  }

  /// <summary>
  /// Does player has the achievement?
  /// </summary>
  /// <returns><c>true</c>, if has achievement, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  public bool HasAchievement(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasAchievement(key = {0}).", key));
    }

    return GameContext.Player.Achievements.HasAchievement(key);
  }

  /// <summary>
  /// Removes the achievement from the player.
  /// </summary>
  /// <returns><c>true</c>, if the achievement was removed, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  public bool RemoveAchievement(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: RemoveAchievement(key = {0}).", key));
    }

    return GameContext.Player.Achievements.RemoveAchievement(key);
  }
  #endregion

  #region IXMLHoneystones implementation
  public bool HasHoneystone(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasHoneystone(key = {0}).", key));
    }

    return GameContext.Player.Honeystones.HasHoneystone(key);
  }

  public bool HasHoneystones(string key, int number)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasHoneystones(key = {0}, number = {1}).", key, number));
    }

    return GameContext.Player.Honeystones.HasHoneystones(key, number);
  }

  /// <summary>
  /// Adds the honeystone.
  /// </summary>
  /// <returns><c>true</c>, if honeystone was added, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  public bool AddHoneystone(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: AddHoneystone(key = {0}).", key));
    }

    return GameContext.Player.Honeystones.AddHoneystone(key);
  }

  /// <summary>
  /// Adds some number of given honeystone.
  /// </summary>
  /// <returns><c>true</c>, if honeystones were added, <c>false</c> otherwise.</returns>
  /// <param name="key">Key.</param>
  /// <param name="number">Number.</param>
  public bool AddHoneystones(string key, int number)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: AddHoneystones(key = {0}, number = {1}).", key, number));
    }

    return GameContext.Player.Honeystones.AddHoneystones(key, number);
  }

  /// <summary>
  /// Removes the honeystone.
  /// </summary>
  /// <returns><c>true</c> if (honeystone) honeystone was removed; otherwise, <c>false</c>.</returns>
  /// <param name="key">Key.</param>
  public bool RemoveHoneystone(string key)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: RemoveHoneystone(key = {0}).", key));
    }

    return GameContext.Player.Honeystones.RemoveHoneystone(key);
  }

  /// <summary>
  /// Remove some number of provided honeystone from the honeystone list.
  /// </summary>
  /// <returns><c>true</c> if (number of honeystones) honeystones was removed; otherwise, <c>false</c>.</returns>
  /// <param name="key">Key.</param>
  /// <param name="number">Number.</param>
  public bool RemoveHoneystones(string key, int number)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: RemoveHoneystones(key = {0}, number = {1}).", key, number));
    }

    return GameContext.Player.Honeystones.RemoveHoneystones(key, number);
  }

  public bool BuyAllHoneystones()
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: BuyAllHoneystones()."));
    }

    return GameContext.Player.Honeystones.BuyAllHoneystones();
  }
	
	public bool HasAnyHoneystones()
	{
		if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasAnyHoneystones()."));
    }

    return GameContext.Player.Honeystones.HasAnyHoneystones();
	}
  #endregion
	
	#region IXMLResin implementation
	public bool AddResin(int number)
	{
		if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: AddResin(number = {0}).", number));
    }

    return GameContext.Player.Inventory.AddResin(number);
	}

  public bool RemoveResin(int number)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: RemoveResin(number = {0}).", number));
    }

    return GameContext.Player.Inventory.RemoveResin(number);
  }

  public bool HasResin(int number)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: HasResin(number = {0}).", number));
    }

    return GameContext.Player.Inventory.HasResin(number);
  }
	
	public bool DeliverResin()
	{
		if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: DeliverResin()."));
    }

    return GameContext.Player.Inventory.DeliverResin();
	}
	#endregion
	
	#region IXMLMiniGames implementation
	public bool OpenGame(string key, string winStatement, string loseStatement, params string[] parameters)
  {
    if (DebugEngine.ShowStatementsLogs) {
      // The parameters array is formatted as its type name, not its contents.
      Debug.Log(string.Format("Executing statment: OpenGame(key = {0}, winStatement = {1}, loseStatement = {2}, parameters = {3}).", key, winStatement, loseStatement, parameters));
    }
    // Win and lose outcomes are passed as statement strings for the mini game to run later; the
    // call always returns true.
    GameContext.MiniGamesManager.OpenGame(key, winStatement, loseStatement, parameters);
    return true;
  }
	
	public bool PlayChallenge(string key, string winStatement, string loseStatement) {
		if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: PlayChallenge(key = {0}, winStatement = {1}, loseStatement = {2}).", key, winStatement, loseStatement));
    }
    GameContext.MiniGamesManager.PlayChallenge(key, winStatement, loseStatement);
		return true;
	}
	#endregion

	#region IXMLPurchaseProducts implementation
	public bool PurchaseProduct(string productId, int count)
  {
    if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: PurchaseProduct(productId = {0}, count = {1}).", productId, count));
    }

    // Always false; no purchase is made.
    return false;
  }
  #endregion
	
	public bool IsFullGame() {
		if (DebugEngine.ShowStatementsLogs) {
      Debug.Log(string.Format("Executing statment: IsFullGame().", new object[0]));
    }
		
    // Lets scripts branch on whether the full game is present.
    return GameContext.IsFullgame;
	}
}
