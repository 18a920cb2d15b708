/*
 * Collects the quest hints the player can still use and hands out one at random. Each public call
 * rebuilds the list from every assigned quest's tasks. A hint is kept only if it exists, is not
 * yet obtained and belongs to an unfinished task, so results track the current quest state.
 */
using System.Collections.Generic;

public class HintsManager
{
    private List<QuestHint> hints;

    public HintsManager()
    {
        hints = new List<QuestHint>();
    }

    public bool IsHintAvailable()
    {
        RefreshHints();
        if (hints.Count > 0)
        {
            return true;
        }
        return false;
    }

    public QuestHint GetHint()
    {
        RefreshHints();
        if (hints.Count > 0)
        {
            // The integer overload of Random.Range excludes the maximum, so the index falls in
            // 0..Count-1.
            return hints[UnityEngine.Random.Range(0, hints.Count)];
        }
        return null;
    }

    private void RefreshHints()
    {
        hints = new List<QuestHint>();
        // sets available hints
        foreach (QuestObject questObject in GameContext.Player.Quests.AssignedQuests.Values)
        {
            foreach (var task in questObject.GetAllTask())
            {
                if (task.Value.Hint != null && !task.Value.Hint.IsHintObtained && !task.Value.IsTaskDone)
                {
                    hints.Add(task.Value.Hint);
                }
            }
        }
    }
}
