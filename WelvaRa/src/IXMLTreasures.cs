/// <summary>
/// Boolean checks and an add operation on treasures and collections, keyed by string.
/// </summary>
public interface IXMLTreasures
{
	 
	bool HasCompletedCollection(string key);
    bool HasBegunCollection(string key);
    bool HasTreasure(string key);
	
    bool AddTreasure(string key);
}
