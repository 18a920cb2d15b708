using UnityEngine;

/// <summary>
/// Interaction object is a gameobject tht can be clicked.
/// </summary>
public abstract class InteractionObject
{
	#region Constructor
	
	/// <summary>
	/// Initializes a new instance of the InteractionObject class.
	/// </summary>
	/// <param name="name">Unique name for object.</param>
	public InteractionObject(string name)
	{
		// Name is the key passed to every resource lookup in the subclasses.
		Name = name;
	}
	
	#endregion Constructor

    /// <summary>
    /// Setter is public; changing Name changes what GetXml and GetImage load.
    /// </summary>
    public string Name { get; set; }
	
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
