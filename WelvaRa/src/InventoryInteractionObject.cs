using UnityEngine;

public class InventoryInteractionObject : InteractionObject 
{
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the InteractionObject class.
    /// </summary>
    /// <param name="name">Unique name for object.</param>
    public InventoryInteractionObject(string name)
        : base(name)
    {
    }

    #endregion Constructor

    public override string GetXml()
    {
        // Inventory objects load their XML from their own set, keyed by Name.
        return ResourceManager.LoadInventoryObjectXml(Name);
    }

    public override Texture GetImage()
    {
        // Uses the large inventory image, not the small icon.
        return ResourceManager.LoadLargeInventoryItemImage(Name);
    }
}
