/*
 * Clears the board when a pointer release raycasts onto the ResetButton object and no fade is
 * running.
 */
using UnityEngine;

public class ResetFiver : MonoBehaviour 
{
	public GameObject board;
	
	public void Update()
	{
		if (PointerControl.CheckPointerUp() && GameContext.FadeToBlack != null && !GameContext.FadeToBlack.IsInFade)
		{
			Ray ray = Camera.main.ScreenPointToRay(PointerControl.GetPointerPosition());
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, 100f))
			{
				if (hit.transform.name == "ResetButton")
				{
					// Only the tile states are reset; FiverManager.moves keeps its count.
					board.GetComponent<FiverManager>().board.ResetField();
				}
			}
		}
	}
}
