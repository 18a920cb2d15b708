/*
 * Contract for an item carrying a texture, tag, key and count.
 */
using UnityEngine;

public interface IInventoryObject
{
    Texture ItemImage { get; set; }
    object ActionTag { get; set; }
    string ItemKey { get; set; }  // reference to InventoryItem
    int Count { get; set; }
}
