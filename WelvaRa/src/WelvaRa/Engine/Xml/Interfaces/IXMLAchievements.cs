/*
 * Add, check and remove achievements by key, each returning bool.
 */
namespace WelvaRa.Engine.Xml.Interfaces
{
    public interface IXMLAchievements
    {
        bool AddAchievement(string key);
        bool HasAchievement(string key);
        bool RemoveAchievement(string key);
    }
}
