/*
 * Spawned honeystone pickup. When its action runs, it records its key in the player's honeystones,
 * grants a random amount of resin and destroys its own game object. The key holds a quality word
 * and a gemstone word separated by a space. RandomResin reads those words, multiplies a random
 * base by a modifier for each, and maps the product to a tier of 0, 1, 5 or 10.
 */
using UnityEngine;

class HoneystoneSpawn : Spawn
{
  public override void PerformAction()
  {
    GameContext.Player.Honeystones.AddHoneystone(key);
		GameContext.Player.Inventory.AddResin(RandomResin(key));
    // The key field is read by both rewards above, so the object is destroyed only after they run.
    DestroyImmediate(gameObject);
  }
	
	/// <summary>
	/// Only the first two space-separated words are read; a word matching no case leaves its
	/// modifier at 0, so the result is 0.
	/// </summary>
	private int RandomResin(string honeystone)
	{
		string quality = honeystone.Split(' ')[0];
		string gemstoneType = honeystone.Split(' ')[1];
		
		float[] qualityModifiers = {0.1f, 0.5f, 0.9f};
		float[] gemstoneTypeModifiers = {0.1f, 0.2f, 0.3f, 0.4f, 0.6f, 0.7f, 0.8f, 0.9f};
		
		float qualityModifier = 0;
		float gemstoneTypeModifier = 0;
		
		switch(quality)
		{
			case "Cracked":
				qualityModifier = qualityModifiers[0];
				break;
			case "Regular":
				qualityModifier = qualityModifiers[1];
				break;
			case "Sparkling":
				qualityModifier = qualityModifiers[2];
				break;
		}
		switch(gemstoneType)
		{
			case "Amber":
				gemstoneTypeModifier = gemstoneTypeModifiers[0];
				break;
			case "Moonstone":
				gemstoneTypeModifier = gemstoneTypeModifiers[1];
				break;
			case "Turquoise":
				gemstoneTypeModifier = gemstoneTypeModifiers[2];
				break;
			case "Amethyst":
				gemstoneTypeModifier = gemstoneTypeModifiers[3];
				break;
			case "Emerald":
				gemstoneTypeModifier = gemstoneTypeModifiers[4];
				break;
			case "Ruby":
				gemstoneTypeModifier = gemstoneTypeModifiers[5];
				break;
			case "Sapphire":
				gemstoneTypeModifier = gemstoneTypeModifiers[6];
				break;
			case "Diamond":
				gemstoneTypeModifier = gemstoneTypeModifiers[7];
				break;
		}
		
		// Integer Random.Range excludes the upper bound, so the base is 1 to 29.
		int MaxResinByHoneystone = Random.Range(1, 30);
		
		float ResinForHoneystone = MaxResinByHoneystone * qualityModifier * gemstoneTypeModifier;
		
		// For example, Sparkling Diamond with base 20 gives 20 × 0.9 × 0.9 = 16.2, which returns
		// 10; Regular Emerald with base 20 gives 6, which returns 5; Cracked Amber never reaches
		// 1, so it returns 0.
		if(ResinForHoneystone >= 10)
		{
			return 10;
		}
		
		else if(ResinForHoneystone < 10 && ResinForHoneystone >= 5 )
		{
			return 5;
		}

		
		else if(ResinForHoneystone < 5 && ResinForHoneystone >= 1)
		{
			return 1;
		}

		return 0;
	}
}
