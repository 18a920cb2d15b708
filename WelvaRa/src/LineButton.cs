using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// A payline toggle. lineScheme holds the row of the line in each of the five columns; while its
/// tip is on, the line is drawn through the centres of those cells.
/// </summary>
public class LineButton : MonoBehaviour
{
	public int[] lineScheme = new int[5];
	public Texture tipTexture;
	
	/// <summary>
	/// In the order the buttons woke, so every GetAllEnabled call lists the lines alike.
	/// </summary>
	private static List<LineButton> lineButtons = new List<LineButton>();
	private bool isLineEnabled;
	private bool isTipShown;
	private SlotsManager manager;
	
	private void Awake () 
	{
		lineButtons.Add(this);
		manager = FindObjectOfType(typeof(SlotsManager)) as SlotsManager;
	}
	
	private void OnDestroy()
	{
		lineButtons.Remove(this);
	}
	
	public static int CountEnabled()
	{
		return GetAllEnabled().Length;
	}
	
	public static LineButton[] GetAllEnabled()
	{
		return lineButtons.FindAll(lineButton => lineButton.isLineEnabled).ToArray();
	}
	
	/// <summary>
	/// Lines stay as they are during a spin, since its results are indexed by the enabled lines.
	/// </summary>
	public void MouseDown()
	{
		if(SlotsManager.isSpinning)
			return;
		
		isLineEnabled = !isLineEnabled;
		if(isLineEnabled)
			EnableLineTip();
		else
			DisableLineTip();
		GameContext.InterfaceSoundManager.PlaySound("Slots Line Button");
	}
	
	public void EnableLineTip()
	{
		isTipShown = true;
	}
	
	/// <summary>
	/// Also ends a blink, so a line hidden at the next spin stays hidden.
	/// </summary>
	public void DisableLineTip()
	{
		StopBlinking();
		isTipShown = false;
	}
	
	public void StartBlinking()
	{
		StartCoroutine("Blink");
	}
	
	public void StopBlinking()
	{
		StopCoroutine("Blink");
	}
	
	private IEnumerator Blink()
	{
		while(true)
		{
			yield return new WaitForSeconds(manager.lineBlinkDelay);
			isTipShown = !isTipShown;
		}
	}
	
	private void OnGUI()
	{
		if(!isTipShown)
			return;
		
		// The line is laid in pieces eachTipWidth long and tipLineWidth thick from each cell centre
		// towards the next.
		float pieceWidth = manager.eachTipWidth*GUIManager.currentAspectRatioMultipler;
		float lineWidth = manager.tipLineWidth*GUIManager.currentAspectRatioMultipler;
		for(int col = 0; col < 4; col++)
		{
			Vector2 from = CellCentre(col);
			Vector2 to = CellCentre(col+1);
			for(float x = from.x; x < to.x; x += pieceWidth)
			{
				float y = Mathf.Lerp(from.y, to.y, (x - from.x)/(to.x - from.x));
				GUI.DrawTexture(new Rect(x, y - lineWidth/2, pieceWidth, lineWidth), tipTexture);
			}
		}
	}
	
	private Vector2 CellCentre(int col)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(manager.pirateSlots.tilesArray[lineScheme[col],col].defaultPosition);
		return new Vector2(point.x, Screen.height - point.y);
	}
}
