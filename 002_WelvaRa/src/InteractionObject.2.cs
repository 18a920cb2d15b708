using UnityEngine;

/// <summary>
/// Subclasses supply XML and image; the name is fixed at construction.
/// </summary>
public abstract class InteractionObject
{
    protected InteractionObject(string name)
    {
        Name = name;
    }

    /// <summary>
    /// Private setter: the name cannot change after construction.
    /// </summary>
    public string Name { get; private set; }

    public abstract string GetXml();
    public abstract Texture GetImage(); 
}
