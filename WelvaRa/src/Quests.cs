/*
 * Keeps a player's assigned and closed quests in two dictionaries keyed by quest system name and
 * moves quests from the first to the second. Quests are fetched by key from
 * GameContext.QuestManager. Tasks are completed directly, through SetTaskCompleted, or when
 * UpdateQuests finds their condition strings true through the Evaluator. Closing a quest runs its
 * reward action, and SetTaskCompleted runs a task's action, so both can change other game state.
 * Sounds and popups are skipped while PlayerPrefsManager.IsLoadingState is set, which lets
 * Player.SetPlayerState rebuild quests silently.
 */
using System.Collections.Generic;
using WelvaRa.Engine.Xml;
using WelvaRa.Engine.Xml.Interfaces;
using UnityEngine;

public class Quests : IXMLQuest
{
    private Dictionary<string, QuestObject> assignedQuests;
    private Dictionary<string, QuestObject> closedQuests;
    /// <summary>
    /// Evaluates the condition and action strings of tasks and quests.
    /// </summary>
    private readonly Evaluator evaluator;

    public Quests()
    {
        assignedQuests = new Dictionary<string, QuestObject>();
        closedQuests = new Dictionary<string, QuestObject>();

        evaluator = new Evaluator(new Statements(), new Logger());
    }

    /// <summary>
    /// A quest key may sit in only one list, and a key already assigned or closed is refused, so a
    /// closed quest cannot be assigned again.
    /// </summary>
    private bool AddAssignedQuest(QuestObject quest)
    {
        // Prevent adding re-adding quests.
        if (AssignedQuests.ContainsKey(quest.SystemName) ||
            ClosedQuests.ContainsKey(quest.SystemName))
        {
            return false;
        }

        AssignedQuests.Add(quest.SystemName, quest);

        if (!PlayerPrefsManager.IsLoadingState)
        {
            GameContext.InterfaceSoundManager.PlaySound("Quest Received");
        }

        return true;
    }

    private bool AddClosedQuest(QuestObject quest)
    {
        // Prevent adding re-adding quests.
        if (ClosedQuests.ContainsKey(quest.SystemName))
        {
            return false;
        }

        ClosedQuests.Add(quest.SystemName, quest);

        return true;
    }

    private bool RemoveAssignedQuest(string key)
    {
        if (!AssignedQuests.ContainsKey(key))
        {
            return false;
        }

        AssignedQuests.Remove(key);
        return true;
    }

    private bool RemoveClosedQuest(string key)
    {
        if (!ClosedQuests.ContainsKey(key))
        {
            return false;
        }

        ClosedQuests.Remove(key);
        return true;
    }

    public Dictionary<string, QuestObject> AssignedQuests
    {
        get 
        {
            return assignedQuests;
        }
    }

    public Dictionary<string, QuestObject> ClosedQuests
    {
        get
        {
            return closedQuests;
        }
    }

    public QuestObject GetAssignedQuest(string key)
    {
        if (!AssignedQuests.ContainsKey(key))
        {
            return null;
        }

        return AssignedQuests[key];
    }

    public QuestObject GetClosedQuest(string key) 
    {
        if (!ClosedQuests.ContainsKey(key))
        {
            return null;
        }

        return ClosedQuests[key];
    }

    /// <summary>
    /// Returns a copy of the assigned quests in reverse enumeration order; changing the array does
    /// not change the dictionary.
    /// </summary>
    public QuestObject[] GetAllAssignedQuests()
    {
        QuestObject[] tmpQuests = new QuestObject[AssignedQuests.Count];
        AssignedQuests.Values.CopyTo(tmpQuests, 0);

        // Because we need last assigned quest on the top of the list
        System.Array.Reverse(tmpQuests);

        return tmpQuests;
    }

    public QuestObject[] GetAllClosedQuests()
    {
        QuestObject[] tmpQuests = new QuestObject[ClosedQuests.Count];
        ClosedQuests.Values.CopyTo(tmpQuests, 0);
        // Because we need last closed quest on the top of the list
        System.Array.Reverse(tmpQuests);

        return tmpQuests;
    }

    public bool IsQuestClosed(string key)
    {
        return ClosedQuests.ContainsKey(key);
    }

    public bool IsQuestAssigned(string key)
    {
        return AssignedQuests.ContainsKey(key);
    }

    public bool IsQuestExists(string key)
    {
        return IsQuestAssigned(key) || IsQuestClosed(key);
    }

    public bool AssignQuest(string key)
    {
        QuestObject quest = GameContext.QuestManager.GetQuest(key);
        if (!PlayerPrefsManager.IsLoadingState)
        {
            GameContext.PopupManager.ShowNewQuestPopup();
        }
        return AddAssignedQuest(quest);
    }

    public bool CloseQuest(string key)
    {
        if (!PlayerPrefsManager.IsLoadingState)
        {
            GameContext.PopupManager.ShowQuestCompletedPopup();
        }
        return CloseQuest(key, true);
    }

    /// <summary>
    /// With force false, returns false unless every task is done; with force true, every task is
    /// completed first. The reward action then runs, and the quest is added to closed before it is
    /// removed from assigned. If adding to closed fails, the &amp;&amp; skips the removal and false
    /// is returned.
    /// </summary>
    public bool CloseQuest(string key, bool force)
    {
        // Closed quest can't update himself.
        if (!AssignedQuests.ContainsKey(key))
        {
            return false;
        }

        QuestObject quest = AssignedQuests[key];

        if (!force)
        {
            // Check; If any task is still undone. Return false.
            foreach (QuestTask task in quest)
            {
                if (!task.IsTaskDone)
                {
                    return false;
                }
            }
        }
        else
        {
            // Complete() leaves done tasks alone and plays a sound for each task it newly
            // completes outside loading.
            foreach (QuestTask task in quest)
            {
                task.Complete();
            }
        }

        if (DebugEngine.ShowCommonLogs)
        {
            Debug.Log(string.Format("Closing quest {0}.", quest.SystemName));
        }

        // Do reward action.
        if (!string.IsNullOrEmpty(quest.RewardAction))
        {
            evaluator.EvaluateAction(quest.RewardAction);
        }

        if (!PlayerPrefsManager.IsLoadingState)
        {
            GameContext.InterfaceSoundManager.PlaySound("Quest Completed");
        }

        // All tasks are done. Move quest from the assigned to closed.
        return AddClosedQuest(quest) && RemoveAssignedQuest(key);
    }

    public bool RemoveQuest(string key)
    {
        // Prevent trying to remove not exists quest.
        if (!IsQuestExists(key))
        {
            return false;
        }

        if (IsQuestAssigned(key))
        {
            return RemoveAssignedQuest(key);
        }

        return RemoveClosedQuest(key);
    }

    public bool IsTaskCompleted(string questKey, string taskKey)
    {
        if (!IsQuestExists(questKey))
        {
            return false;
        }

        if (IsQuestAssigned(questKey))
        {
            return AssignedQuests[questKey].IsTaskCompleted(taskKey);
        }

        return ClosedQuests[questKey].IsTaskCompleted(taskKey);
    }

    /// <summary>
    /// Only tasks of assigned quests run their action and popup; for closed quests the done state
    /// is set with no other effects.
    /// </summary>
    public bool SetTaskCompleted(string questKey, string taskKey, bool isCompleted)
    {
        if (IsQuestAssigned(questKey))
        {
            QuestTask task = GetAssignedQuest(questKey).GetTask(taskKey);

            if (task == null)
            {
                Debug.LogError(string.Format("Can't find task {0} in quest {1}.", taskKey, questKey));
                return false;
            }

            // The action runs only on a change from not done to done, so repeating the call for a
            // done task does not run it again.
            if (isCompleted && !task.IsTaskDone)
            {
                if (DebugEngine.ShowCommonLogs)
                {
                    Debug.Log(string.Format("Task '{0}' was completed.", taskKey));
                }

                if (!string.IsNullOrEmpty(task.TaskAction))
                {
                    evaluator.EvaluateAction(task.TaskAction);
                }
                if (!PlayerPrefsManager.IsLoadingState)
                {
                    GameContext.PopupManager.ShowTaskCompletedPopup();
                }
            }
            // Complete(isCompleted) then sets the state, so passing false reopens a task.
            return task.Complete(isCompleted);

        }

        if (IsQuestClosed(questKey))
        {
            QuestTask task = GetClosedQuest(questKey).GetTask(taskKey);

            if (task == null)
            {
                Debug.LogError(string.Format("Can't find task '{0}' in quest '{1}'.", taskKey, questKey));
                return false;
            }

            return task.Complete(isCompleted);
        }

        Debug.LogError("Can't complite task. Quest is not assigned.");

        return false;
    }

    /// <summary>
    /// Tests each assigned quest's open tasks against their conditions, completes those that pass,
    /// and closes any quest whose tasks are all done.
    /// </summary>
    public void UpdateQuests()
    {
        // Do not close ClosedQuestions. Update only assigned. When assigned quests close. It will move to closed automatically
        QuestObject[] quests = GetAllAssignedQuests();

        if (DebugEngine.ShowCommonLogs)
        {
            Debug.Log(string.Format("Updating quests. Assigned quests count = {0}.", quests.Length));
        }

        for (int i = 0; i < quests.Length; i++)
        {
            QuestObject quest = quests[i];
            bool complete = true;
            foreach (QuestTask task in quest)
            {
                // Tasks without a condition string are never completed here, so they keep their
                // quest open.
                if (!task.IsTaskDone && !string.IsNullOrEmpty(task.TaskCondition) && evaluator.EvaluateCondition(task.TaskCondition))
                {
                    SetTaskCompleted(quest.SystemName, task.SystemName, true);
                }

                // Checked after the possible completion above, so a task completed in this pass
                // counts toward closing the quest.
                complete = task.IsTaskDone && complete;
            }

            if (complete)
            {
                // The one-argument CloseQuest forces the close and shows the completion popup
                // outside loading.
                if (CloseQuest(quest.SystemName))
                {
                    // The closed quest left the list, so the next one now stands at index i.
                    quests = GetAllAssignedQuests();
                    i--;
                }
                else
                {
                    Debug.LogError("Can't close quest. Some tasks are still open.");
                }
            }
        }
    }

    /// <summary>
    /// Used when loading a save. Every task of the manager's quest is completed and the quest then
    /// goes to the closed list. Unlike CloseQuest, no reward action runs and the assigned list is
    /// not checked.
    /// </summary>
    public bool AddClosedQuest(string key)
    {
        QuestObject quest = GameContext.QuestManager.GetQuest(key);

        foreach (QuestTask task in quest)
        {
            task.Complete();
        }

        return AddClosedQuest(quest);
    }

    /// <summary>
    /// Requires questKey to be assigned and to contain taskKey, and returns false when the task was
    /// already done. No task action runs.
    /// </summary>
    public bool MarkTaskAsClosed(string questKey, string taskKey)
    {
        return GetAssignedQuest(questKey).GetTask(taskKey).Complete();
    }
}
