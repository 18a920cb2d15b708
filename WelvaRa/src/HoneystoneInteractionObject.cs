using UnityEngine;

public class HoneystoneInteractionObject : InteractionObject 
{
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the InteractionObject class.
    /// </summary>
    /// <param name="name">Unique name for object.</param>
    public HoneystoneInteractionObject(string name)
        : base(name)
    {
    }

    #endregion Constructor

    public override string GetXml()
    {
        // The XML description is looked up by this object's Name.
        return ResourceManager.LoadHoneystoneObjectXml(Name);
    }

    public override Texture GetImage()
    {
        // Honeystone objects use their own interaction image set, keyed by Name.
        return ResourceManager.LoadHoneystoneInteractionImage(Name);
    }
}
