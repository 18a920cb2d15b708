/*
 * Builds a QuestObject for a key by loading the quest XML through ResourceManager, parsing it with
 * one reused QuestProcessor, and copying the quest's fields, tasks and optional hints into it.
 */
using WelvaRa.Engine.Xml.Entities;
using WelvaRa.Engine.Xml.Entities.Quests;
using UnityEngine;
using WelvaRa.Engine.Xml.Processors;

public class QuestsManager : ManagerBase
{
    readonly QuestProcessor questProcessor;

    public QuestsManager()
    {
        // The processor is built once from the base class's statments and logger, then reused for
        // every GetQuest call.
        questProcessor = new QuestProcessor(statments, logger);
    }

    /// <summary>
    /// Get quest object by quest key
    /// </summary>
    /// <param name="key">Quest key</param>
    /// <returns>Quest object</returns>
    public QuestObject GetQuest(string key)
    {
        string questInfo = ResourceManager.LoadQuestXML(key);
        // An empty string from the loader means there is no quest for this key, and null is
        // returned.
        if (questInfo != string.Empty)
        {
            // ParseDocument must run before GetQuest; a null quest from the parsed document also
            // yields null.
            questProcessor.ParseDocument(questInfo);
            QuestNode quest = questProcessor.GetQuest();
            if (quest == null)
            {
                return null;
            }

            var resultQuest = new QuestObject(quest.Name, quest.Title, quest.Objective, quest.Reward.Text, quest.Reward.Action);
            foreach (TaskNode task in quest.Tasks)
            {
                // Tasks without a hint use the shorter constructor; when a hint exists, only its
                // description goes into the QuestHint.
                resultQuest.AddTask(task.Hint == null
                                        ? new QuestTask(task.Name, task.Title, task.Description, task.Action, task.Condition)
                                        : new QuestTask(task.Name, task.Title, task.Description, task.Action, task.Condition,
                                                        new QuestHint(task.Hint.Description)));
            }

            // A mismatch between the key and the quest's system name is only logged; the quest is
            // still returned.
            if (key != resultQuest.SystemName)
            {
                Debug.LogError(string.Format("Quest system name must be equals quest key {0}.", key));
            }

            return resultQuest;
        }
        return null;
    }
}
