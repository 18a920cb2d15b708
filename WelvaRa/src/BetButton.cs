using System;
using UnityEngine;

public class BetButton : MonoBehaviour 
{
	/// <summary>
	/// Moves the bet to the next of the slots' bets, after the last back to the first.
	/// </summary>
	public void MouseDown(SlotsManager sender)
	{
		int[] bets = sender.pirateSlots.bets;
		sender.pirateSlots.thisBet = bets[(Array.IndexOf(bets, sender.pirateSlots.thisBet)+1)%bets.Length];
		sender.RefreshStats();
		GameContext.InterfaceSoundManager.PlaySound("Slots Bet Choose");
	}
}
