/*
 * A quest task holding a name, texts, action and condition strings, an optional hint, and a done
 * state that only the two Complete methods change, each playing a sound unless a save is loading.
 */
using UnityEngine;

public class QuestTask
{
    public QuestTask(
        string name,
        string title,
        string desc,
        string taskAction,
        string taskCondition,
        bool isDone,
        QuestHint hint)
    {
        SystemName = name;
        TaskTitle = title;
        TaskDescription = desc;
        IsTaskDone = isDone;
        TaskCondition = taskCondition;
        TaskAction = taskAction;
        Hint = hint;
    }

    public QuestTask(
        string name,
        string title,
        string desc,
        string taskAction,
        string taskCondition)
        : this(name, title, desc, taskAction, taskCondition, false, null)
    {
    }

    public QuestTask(
        string name,
        string title,
        string desc,
        string taskAction,
        string taskCondition,
        QuestHint hint)
        : this(name, title, desc, taskAction, taskCondition, false, hint)
    {
    }

    public QuestTask()
        : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false, null)
    {
    }

    public string SystemName
    {
        get; private set;
    }

    public string TaskTitle
    {
        get;
        private set;
    }

    public string TaskDescription
    {
        get;
        private set;
    }

    public bool IsTaskDone
    {
        get;
        private set;
    }

    public string TaskAction
    {
        get;
        private set;
    }

    public string TaskCondition
    {
        get;
        private set;
    }

    public QuestHint Hint
    {
        get;
        private set;
    }

    /// <summary>
    /// Marks the task done only once. It returns false if the task was already done; otherwise it
    /// sets the flag, plays "Task Completed" unless loading, and returns true.
    /// </summary>
    public bool Complete()
    {
        if (IsTaskDone)
        {
            return false;
        }

        IsTaskDone = true;
        if (!PlayerPrefsManager.IsLoadingState)
        {
            GameContext.InterfaceSoundManager.PlaySound("Task Completed");
        }
        return true;
    }

    /// <summary>
    /// Sets the state to any value and always returns true. The sound plays whenever not loading,
    /// including when isCompleted is false or the task was already done.
    /// </summary>
    public bool Complete(bool isCompleted)
    {
        IsTaskDone = isCompleted;
        if (!PlayerPrefsManager.IsLoadingState)
        {
            GameContext.InterfaceSoundManager.PlaySound("Task Completed");
        }
        return true;
    }
}
