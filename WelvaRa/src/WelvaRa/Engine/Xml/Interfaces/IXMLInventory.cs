namespace WelvaRa.Engine.Xml.Interfaces
{
    // XMLInventory - object to manipulate with Inventory objects
    public interface IXMLInventory
    {
        bool HasItem(string key);
        bool HasItems(string key, int number);        
        bool AddItem(string key);
        bool AddItems(string key, int number);
        bool RemoveItem(string key);
        bool RemoveItems(string key, int number);
        
        /// <summary>
        /// Resin methods take a count but no key; DeliverResin takes no amount.
        /// </summary>
        bool AddResin(int number);
        bool RemoveResin(int number);
        bool HasResin(int number);
        bool DeliverResin();
    }
}
