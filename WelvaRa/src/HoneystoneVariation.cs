using UnityEngine;

using WelvaRa.Engine.Xml.Entities.Honeystones;

public class HoneystoneVariation : IInventoryObject
{
	private Texture image;

	/// <summary>
	/// Set before loading, so a failed (null) load is not retried until ItemImage is assigned.
	/// </summary>
	private bool imageLoaded;
	
	public HoneystoneVariation(VariationNode node, string honeystoneName)
	{
		Name = node.Name;
		DisplayName = node.DisplayName;
		Value = node.Value;								
		
		HoneystoneName = honeystoneName;
	}
	
	public HoneystoneVariation(HoneystoneVariation variation)
	{
		Name = variation.Name;
		DisplayName = variation.DisplayName;
		Value = variation.Value;
		HoneystoneName = variation.HoneystoneName;
	}
	
	/// <summary>
	/// Gets or sets ActionTag.
	/// </summary>
	public object ActionTag { get; set; }
	
	/// <summary>
	/// Gets or sets ItemKey required to distiguish the IInventoryObject.
	/// </summary>
	public string ItemKey { get; set; }
	
	/// <summary>
	/// Gets or sets Count.
	/// </summary>
	public int Count { get; set; }
	
	/// <summary>
	/// Gets Image.
	/// </summary>
	public Texture ItemImage
	{
		get
		{
			if (imageLoaded == false)
			{
				imageLoaded = true;
				// Only the part of Name before the first space picks the image; for "Red 2" the
				// image key is "Red".
				image = ResourceManager.LoadHoneystoneVariationImage(HoneystoneName, Name.Split(' ')[0]);
			}
			return image;
		}
		set 
		{
			image = value;
			imageLoaded = true;
		}
	}
	
	/// <summary>
	/// Gets or sets HoneystoneName.
	/// </summary>
	public string HoneystoneName { get; private set; }
	
	/// <summary>
	/// Gets or sets Name.
	/// </summary>
	public string Name { get { return ItemKey; } private set { ItemKey = value; } }
	
	/// <summary>
	/// Gets or sets DisplayName.
	/// </summary>
	public string DisplayName { get; private set; }
	
	/// <summary>
	/// Gets or sets Value.
	/// </summary>
	public int Value { get; private set; }
}
