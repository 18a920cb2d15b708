/*
 * Honeystone operations by key, each with single and counted forms, plus buy-all and any-held
 * checks, all returning bool.
 */
namespace WelvaRa.Engine.Xml.Interfaces
{
    public interface IXMLHoneystones
    {
        bool HasHoneystone(string key);
        bool HasHoneystones(string key, int number);
        bool AddHoneystone(string key);
        bool AddHoneystones(string key, int number);
		bool RemoveHoneystone(string key);
		bool RemoveHoneystones(string key, int number);
		bool BuyAllHoneystones();
        bool HasAnyHoneystones();
    }
}
