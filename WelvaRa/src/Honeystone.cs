using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using WelvaRa.Engine.Xml.Entities.Honeystones;

/// <summary>
/// Honeystone
/// </summary>
public class Honeystone
{
	private List<HoneystoneVariation> variationsList;
	private Texture image;

	/// <summary>
	/// Null until Image is first read; afterwards true means the image for a non-zero value is
	/// cached, false the one for zero.
	/// </summary>
	private bool? isLoaded;
	
	public Honeystone(HoneystoneNode node)
	{
		variationsList = new List<HoneystoneVariation>();
		
		Name = node.Name;
		DisplayName = node.DisplayName;
		RequiresCount = node.RequiresCount;
		
		// Each variation records the owning honeystone's name, which its image lookup needs.
		node.Variations.ForEach(i => variationsList.Add(new HoneystoneVariation(i, node.Name)));
	}
	
	public Honeystone(Honeystone honeystone)
	{
		variationsList = new List<HoneystoneVariation>();
		
		Name = honeystone.Name;
		DisplayName = honeystone.DisplayName;
		RequiresCount = honeystone.RequiresCount;
		
		// Copies name, display name and value only; counts, ActionTag and cached images start
		// fresh.
		honeystone.Variations.ForEach(i => variationsList.Add(new HoneystoneVariation(i)));
	}
	
	/// <summary>
	/// Gets or sets Name.
	/// </summary>
	public string Name { get; private set; }
	
	/// <summary>
	/// Gets or sets DisplayName.
	/// </summary>
	public string DisplayName { get; private set; }
	
	/// <summary>
	/// Gets or sets RequiresCount.
	/// </summary>
	public int RequiresCount { get; private set; }	
	
	/// <summary>
	/// Gets or sets List of honeystone variations.
	/// </summary>
	public List<HoneystoneVariation> Variations
	{
		get { return variationsList; }
	}
	
	/// <summary>
	/// Gets or sets Image.
	/// </summary>
	public Texture Image 
	{
		get 
		{
			// Reloads only when the zero/non-zero state of Value() flips or on first read, so the
			// texture tracks collection without reloading every frame.
			if (Value() != 0 && (isLoaded != true || isLoaded == null))
			{
				isLoaded = true;
				image = ResourceManager.LoadHoneystoneImage(Name, true);
			}
			else if (Value() == 0 && (isLoaded == true || isLoaded == null))
			{
				isLoaded = false;
				image = ResourceManager.LoadHoneystoneImage(Name, false);
			}
			return image;
		}
	}
	
	/// <summary>
	/// Gets HoneystoneVariation by Name.
	/// </summary>
	public HoneystoneVariation GetVariationByName(string name)
	{
		// Returns null when no variation has that name.
		return Variations.Where(v => v.Name == name).FirstOrDefault();
	}
	
	/// <summary>
	/// Gets Value.
	/// </summary>
	public int Value()
	{
		// Total worth, the sum of Count * Value; for example 3 of value 5 plus 2 of value 10 gives
		// 35.
		int value = 0;
				
		Variations.ForEach(v => value += v.Count*v.Value);
				
		return value;
	}
	
	/// <summary>
	/// Gets Count.
	/// </summary>
	public int Count()
	{
		int count = 0;
				
		// Total number of pieces across all variations, ignoring their values.
		Variations.ForEach(v => count += v.Count);
				
		return count;
	}
}
