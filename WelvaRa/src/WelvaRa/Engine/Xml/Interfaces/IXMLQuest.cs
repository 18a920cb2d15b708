/*
 * Quest state by key: existence, assignment, closing and removal, plus per-task completion
 * addressed by both a quest key and a task key.
 */
namespace WelvaRa.Engine.Xml.Interfaces
{
    public interface IXMLQuest
    {
        bool IsQuestClosed(string key);
        bool IsQuestAssigned(string key);
        bool IsQuestExists(string key);

        bool AssignQuest(string key);        
        bool CloseQuest(string key);
        bool RemoveQuest(string key);

        bool IsTaskCompleted(string questKey, string taskKey);
        bool SetTaskCompleted(string questKey, string taskKey, bool isCompleted);
    }
}
