using UnityEngine;

/// <summary>
/// Interaction object is a gameobject tht can be clicked.
/// Subclasses supply XML and image; the name is fixed at construction.
/// </summary>
public abstract class InteractionObject
{
	#region Constructor
	
	/// <summary>
	/// Initializes a new instance of the InteractionObject class.
	/// </summary>
	/// <param name="name">Unique name for object.</param>
	protected InteractionObject(string name)
	{
		// Name is the key passed to every resource lookup in the subclasses.
		Name = name;
	}
	
	#endregion Constructor

    /// <summary>
    /// Private setter: the name cannot change after construction.
    /// </summary>
    public string Name { get; private set; }
	
	/// <summary>
	/// Gets or sets a value indicating whether IsActive.
	/// </summary>
	public bool IsActive { get; set; }

    /// <summary>
    /// Gets interaction object description.
    /// </summary>
    /// <returns>String XML representation.</returns>
    public abstract string GetXml();

    /// <summary>
    /// Gets interaction object image.
    /// </summary>
    /// <returns>Texture.</returns>
    public abstract Texture GetImage();
}
