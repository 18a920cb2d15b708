/*
 * Combines the achievement, honeystone, inventory, quest and treasure contracts with operations on
 * flags, strings and gold, cutscenes, location checks, visibility, colliders, navigation,
 * minigames, purchases and full-game status. Every member added here returns bool. OpenGame and
 * PlayChallenge take names of statements for a win and a loss, and OpenGame also accepts extra
 * string parameters.
 */
namespace WelvaRa.Engine.Xml.Interfaces
{
    public interface IStatements : IXMLAchievements, IXMLHoneystones, IXMLInventory, IXMLQuest, IXMLTreasures
    {
        bool GetBoolean(string key);
        bool SetBoolean(string key, bool value);

        string GetString(string key);
        bool SetString(string key,string value);

        bool HasGold(int value);
        bool AddGold(int value);
        bool RemoveGold(int value);

        bool PlayCutScene(string key);

        bool IsCurrentRoom(string key);
        bool IsCurrentLocationObject(string key);
        bool IsCurrentNode(string key);
        bool IsCurrentTransition(string key);

        bool OpenInteraction(string objectName, string label); // open interaction form (what to do?) arg0 - object name

        bool SetVisible(string key, bool value);
        bool SetEnableCollider(string key, bool value);

        bool GotoLocation(string key);

        bool OpenGame(string key, string winStatement, string loseStatement, params string[] parameters);

		bool PlayChallenge(string key, string winStatement, string loseStatement);

        bool PurchaseProduct(string productId, int count);

        bool IsFullGame();
    }
}
