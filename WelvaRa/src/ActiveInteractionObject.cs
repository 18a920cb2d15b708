using UnityEngine;

public class ActiveInteractionObject : InteractionObject 
{
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the InteractionObject class.
    /// </summary>
    /// <param name="name">Unique name for object.</param>
    public ActiveInteractionObject(string name) : base(name)
    {
    }

    #endregion Constructor

    public override string GetXml()
    {
        // Active objects read their description from their own XML set, keyed by Name.
        return ResourceManager.LoadActiveObjectXml(Name);
    }

    public override Texture GetImage()
    {
        // The image comes from the object interaction set, not the inventory one.
        return ResourceManager.LoadObjectInteractionImage(Name);
    }
}
