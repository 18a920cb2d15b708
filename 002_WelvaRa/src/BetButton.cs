using System;
using UnityEngine;

public class BetButton : MonoBehaviour 
{
	/// <summary>
	/// Moves the bet to the next of the slots' bets, after the last back to the first. The bet stays
	/// as it is during a spin, whose result shows the bet it was played with.
	/// </summary>
	public void MouseDown(SlotsManager sender)
	{
		if(SlotsManager.isSpinning)
			return;
		
		int[] bets = sender.pirateSlots.bets;
		sender.pirateSlots.thisBet = bets[(Array.IndexOf(bets, sender.pirateSlots.thisBet)+1)%bets.Length];
		sender.RefreshStats();
		GameContext.InterfaceSoundManager.PlaySound("Slots Bet Choose");
	}
}
