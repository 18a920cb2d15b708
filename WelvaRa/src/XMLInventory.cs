/*
 * Holds the player's inventory as one counted InventoryItem per string key and notifies listeners
 * through InventoryChanged. Adding a new key builds the item with its small image. Outside save
 * loading it also parses the item's XML for a display name, shows it in a message and plays a
 * sound. Honeystone resin is stored as an ordinary keyed item with its own helpers, and delivering
 * it trades the whole stack for gold one to one. Enumeration walks a snapshot array through
 * ItemsEnum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelvaRa.Engine.Xml.Processors;
using WelvaRa.Engine.Xml.Interfaces;

public class Inventory : IXMLInventory, IEnumerable
{
    #region Fields

    /// <summary>
    /// Keyed by item key; RemoveItems drops an entry once its count reaches zero or below.
    /// </summary>
    private readonly Dictionary<string, InventoryItem> inventory = new Dictionary<string, InventoryItem>();

    #endregion

    #region ChangedEventHandler
    public delegate void ChangedEventHandler(object sender, EventArgs e);
    public event ChangedEventHandler InventoryChanged;
    #endregion

    #region Constants
    public const string HoneystoneResinKey = "Honeystone Resin";
    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
        // Copying the values into an array means changes to the dictionary during iteration do not
        // affect the enumerator.
        InventoryItem[] itemsArray = new InventoryItem[inventory.Count];
        inventory.Values.CopyTo(itemsArray, 0);
        return (new ItemsEnum(itemsArray));
    }

    #endregion

    #region Methods
    public bool HasItem(string key)
    {
        if (inventory.ContainsKey(key) && inventory[key].Count > 0)
            return true;
        else
            return false;
    }

    public bool HasItems(string key, int number)
    {
        if (inventory.ContainsKey(key) && inventory[key].Count >= number)
            return true;
        else
            return false;
    }

    public bool AddItem(string key)
    {
        bool success = true;

        if (inventory.ContainsKey(key))
        {
            // For a new key, AddNewItem raises InventoryChanged itself and this method raises it
            // again, so listeners get two notifications.
            GetItem(key).Count++;
        }
        else
        {
            success = AddNewItem(key, new InventoryItem(ResourceManager.LoadSmallInventoryItemImage(key), key, string.Empty));
        }
        // Fire the event.
        OnChanged(EventArgs.Empty);
        return success;
    }

    public bool AddItems(string key, int number)
    {
        bool success = true;

        if (inventory.ContainsKey(key))
        {
            GetItem(key).Count += number;
        }
        else
        {
            // AddNewItems sets the count after construction, so the new item holds number rather
            // than the constructor's 1.
            success = AddNewItems(key, new InventoryItem(ResourceManager.LoadSmallInventoryItemImage(key), key, string.Empty), number);
        }
        // Fire the event.
        OnChanged(EventArgs.Empty);
        return success;
    }

    public bool RemoveItem(string key)
    {
        if (!inventory.ContainsKey(key))
            return false;

        // Drops the whole entry whatever its count, unlike RemoveItems.
        inventory.Remove(key);
        OnChanged(EventArgs.Empty);
        
        return true;
    }

    public bool RemoveItems(string key, int number)
    {
        if (!inventory.ContainsKey(key))
            return false;

        // The count is not checked first: 3 minus 5 gives -2, the entry is removed and the call
        // still returns true.
        inventory[key].Count -= number;
        if (inventory[key].Count <= 0)
            inventory.Remove(key);

        OnChanged(EventArgs.Empty);
        
        return true;
    }

    public bool AddResin(int number)
    {
        // Zero or negative amounts are rejected before the inventory is touched. Unlike AddItem,
        // this raises no InventoryChanged event.
        if (number <= 0)
            return false;

        InventoryItem item;

        if (inventory.ContainsKey(HoneystoneResinKey))
        {
            item = GetItem(HoneystoneResinKey);
            item.Count += number;
        }
        else
        {
            item = new InventoryItem(ResourceManager.LoadSmallInventoryItemImage(HoneystoneResinKey),
                HoneystoneResinKey, number, string.Empty);
            inventory.Add(HoneystoneResinKey, item);
        }

        if (!PlayerPrefsManager.IsLoadingState)
        {
            // The message quotes number as the sale price, matching DeliverResin's one gold per
            // unit.
            GameContext.MessageManager.AddMessage(item.ItemImage, number + " " + Localization.GetValueByKey("HoneystoneResin"), String.Format(Localization.GetValueByKey("SellsFor"), number), MessageBoxType.HoneystoneResin);
        }
        return true;
    }

    public bool RemoveResin(int number)
    {
        return RemoveItems(HoneystoneResinKey, number);
    }

    public bool HasResin(int number)
    {
        return HasItems(HoneystoneResinKey, number);
    }

    public bool DeliverResin()
    {
        if (!inventory.ContainsKey(HoneystoneResinKey))
            return false;
        int number = GetItem(HoneystoneResinKey).Count;
        // With 7 resin, RemoveItems deletes the entry and AddGold receives 7. Because &&
        // short-circuits, gold is added only when the removal returns true.
        return (RemoveItems(HoneystoneResinKey, number)) && (GameContext.Player.AddGold(number));
    }

    public bool Contains(string key)
    {
        return inventory.ContainsKey(key);
    }

    public void Clear()
    {
        // Empties the dictionary without raising InventoryChanged.
        inventory.Clear();
    }
    #endregion

    #region Property
    public InventoryItem GetItem(string key)
    {
        // Returns null for an unknown key instead of throwing.
        if (!inventory.ContainsKey(key))
            return null;

        return inventory[key];
    }
    #endregion

    #region Event Methods
    protected virtual void OnChanged(EventArgs e)
    {
        // Raised only if a handler is attached; handlers receive this inventory as sender.
        if (InventoryChanged != null)
            InventoryChanged(this, e);
    }
    #endregion

    #region Private Methods
    private bool AddNewItem(string key, InventoryItem item)
    {
        if (inventory.ContainsKey(key))
        {
            Debug.LogError("Item is already in the collection.");
            return false;
        }

        inventory.Add(key, item);
        
        if (!PlayerPrefsManager.IsLoadingState)
        {
            string itemXML = ResourceManager.LoadInventoryObjectXml(item.ItemKey);
            // The item's XML is parsed only to read its display name for the message; during save
            // loading this step is skipped entirely.
            DialogProcessor DProc = new DialogProcessor(null, null);
            DProc.ParseDocument(itemXML);

            GameContext.MessageManager.AddMessage(item.ItemImage,
                DProc.GetDisplayName(),
                Localization.GetValueByKey("NewInventoryItem"),
            MessageBoxType.Inventory);

            GameContext.InterfaceSoundManager.PlaySound("Inventory Item Received");
        }
        OnChanged(EventArgs.Empty);
        
        return true;
    }

    private bool AddNewItems(string key, InventoryItem item, int count)
    {
        if (inventory.ContainsKey(key))
        {
            Debug.LogError("Item is already in the collection.");
            return false;
        }

        inventory.Add(key, item);
        // Overrides the count of 1 set by the three-argument constructor.
        inventory[key].Count = count;
        if (!PlayerPrefsManager.IsLoadingState)
        {
            string itemXML = ResourceManager.LoadInventoryObjectXml(item.ItemKey);
            DialogProcessor DProc = new DialogProcessor(null, null);
            DProc.ParseDocument(itemXML);

            GameContext.MessageManager.AddMessage(item.ItemImage,
                DProc.GetDisplayName(),
                Localization.GetValueByKey("NewInventoryItem"),
            MessageBoxType.Inventory);

            GameContext.InterfaceSoundManager.PlaySound("Inventory Item Received");
        }
        OnChanged(EventArgs.Empty);

        return true;
    }
    #endregion
}

public class ItemsEnum : System.Collections.IEnumerator
{
    public InventoryItem[] _items;

    /// <summary>
    /// Starts before the first element, so MoveNext must be called before Current; reading Current
    /// at -1 or past the end throws IndexOutOfRangeException.
    /// </summary>
    int position = -1;

    public ItemsEnum(InventoryItem[] list)
    {
        _items = list;
    }

    public bool MoveNext()
    {
        position++;
        return (position < _items.Length);
    }

    public void Reset()
    {
        position = -1;
    }

    public object Current
    {
        get
        {
            return _items[position];
        }
    }
}

public class InventoryItem : IInventoryObject
{
    #region Constructors
    /// <summary>
    /// Starts with a count of 1; the parameterless constructor chains here with all nulls.
    /// </summary>
    public InventoryItem(Texture image, string key, object action)
    {
        ItemImage = image;
        ActionTag = action;
        ItemKey = key;
        Count = 1;
    }

    public InventoryItem(Texture image, string key, int count, object action)
    {
        ItemImage = image;
        ActionTag = action;
        ItemKey = key;
        Count = count;
    }

    /// <summary>
    /// Copies references, so the new item shares the same texture and action object.
    /// </summary>
    public InventoryItem(InventoryItem item)
    {
        this.ItemImage = item.ItemImage;
        this.ActionTag = item.ActionTag;
        this.ItemKey = item.ItemKey;
        this.Count = item.Count;
    }

    public InventoryItem() : this(null, null, null)
    {
    }
    #endregion

    public Texture ItemImage
    {
        get;
        set;
    }

    public object ActionTag
    {
        get;
        set;
    }

    public string ItemKey
    {
        get;
        set;
    }

    public int Count
    {
        get;
        set;
    }

    public override string ToString()
    {
        return "Image: " + ItemImage + "Key: " + ItemKey + " Action: " + ActionTag;
    }
}
