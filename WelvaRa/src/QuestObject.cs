/*
 * Represents a quest: texts fixed at construction, a reward action string, and tasks keyed by
 * their SystemName. Tasks are added, removed and completed by key. Enumerating the quest yields
 * its tasks through TasksEnum over a snapshot array, and that is how Quests and Player walk them
 * with foreach.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestObject : IEnumerable
{
    /// <summary>
    /// Keys are task system names, and AddTask refuses a second task with the same name.
    /// </summary>
    private Dictionary<string, QuestTask> questTasks;

    private QuestObject(
        string name,
        string title,
        string desc,
        string rewardDesc,
        string rewardAction,
        Dictionary<string, QuestTask> tasks)
    {
        SystemName = name;
        QuestTitle = title;
        QuestDescription = desc;
        RewardDescription = rewardDesc;
        RewardAction = rewardAction;
        // A new dictionary holding the same QuestTask objects, so completing a task on a copy also
        // marks it on the quest it was copied from.
        questTasks = new Dictionary<string, QuestTask>(tasks);
    }

    public QuestObject(
        string name,
        string title,
        string desc,
        string rewardDesc,
        string rewardAction)
    {
        SystemName = name;
        QuestTitle = title;
        QuestDescription = desc;
        RewardDescription = rewardDesc;
        RewardAction = rewardAction;
        questTasks = new Dictionary<string, QuestTask>();
    }

    public QuestObject(QuestObject quest)
        : this(quest.SystemName, quest.QuestTitle, quest.QuestDescription, quest.RewardDescription, quest.RewardAction, quest.questTasks)
    {
    }

    public QuestObject()
        : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new Dictionary<string, QuestTask>())
    {
    }

    /// <summary>
    /// Copies the tasks into an array first, so adding or removing tasks while a foreach runs does
    /// not disturb that loop.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        QuestTask[] tasks = new QuestTask[questTasks.Count];
        questTasks.Values.CopyTo(tasks, 0);
        return new TasksEnum(tasks);
    }

    public string SystemName
    {
        get; 
        private set;
    }

    public string QuestTitle
    {
        get;
        private set;
    }

    public string QuestDescription
    {
        get;
        private set;
    }

    public string RewardDescription
    {
        get;
        private set;
    }

    public string RewardAction
    {
        get;
        private set;
    }

    public bool AddTask(QuestTask task)
    {
        // Prevent adding re-adding task.
        if (questTasks.ContainsKey(task.SystemName))
        {
            return false;
        }

        questTasks.Add(task.SystemName, task);
        return true;
    }

    public bool RemoveTask(string key)
    {
        if (!questTasks.ContainsKey(key))
        {
            return false;
        }

        questTasks.Remove(key);
        return true;
    }

    /// <summary>
    /// Returns false both for an unknown key and for a task that is already done, matching
    /// QuestTask.Complete().
    /// </summary>
    public bool CompleteTask(string key)
    {
        if (!questTasks.ContainsKey(key))
        {
            return false;
        }

        return questTasks[key].Complete();
    }

    /// <summary>
    /// Sets the task's done state to isCompleted and returns true whenever the key exists.
    /// </summary>
    public bool CompleteTask(string key, bool isCompleted)
    {
        if (!questTasks.ContainsKey(key))
        {
            return false;
        }

        return questTasks[key].Complete(isCompleted);
    }

    public bool IsTaskCompleted(string key)
    {
        if (!questTasks.ContainsKey(key))
        {
            return false;
        }

        return questTasks[key].IsTaskDone;
    }

    public QuestTask GetTask(string key)
    {
        if (!questTasks.ContainsKey(key))
        {
            return null;
        }

        return questTasks[key];
    }

    /// <summary>
    /// Returns the live dictionary, so changes made through it alter this quest.
    /// </summary>
    public Dictionary<string, QuestTask> GetAllTask()
    {
        return questTasks;
    }

    public int GetNumberOfTasks()
    {
        return questTasks.Count;
    }
}

public class TasksEnum : IEnumerator {
    public QuestTask[] tasks;
    /// <summary>
    /// Starts before the first element, so MoveNext must return true before Current is read.
    /// </summary>
    private int position = -1;

    public TasksEnum(QuestTask[] list) {
        tasks = list;
    }

    public bool MoveNext() {
        position++;
        return (position < tasks.Length);
    }

    public void Reset() {
        position = -1;
    }

    public object Current {
        get {
            return tasks[position];
        }
    }
}
