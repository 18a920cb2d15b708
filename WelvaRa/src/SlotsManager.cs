/*
 * Drives the slot machine scene. Start scales the GUI rectangles, initializes PirateSlots and
 * deals a first board. Update turns pointer raycasts on the named line, spin and bet buttons into
 * actions. Spin starts SpinCor: the tiles drop, a new board is generated and scored, and the reel
 * animations run. Then partSpinCor settles the columns one at a time, and line tips blink for
 * winning lines. The static isSpinning flag is set by Spin, cleared when the last column settles,
 * and read by other components. OnGUI draws gold, bet and win text twice, first with the shadow
 * style.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SlotsManager : MonoBehaviour
{
	public PirateSlots pirateSlots = new PirateSlots();
	/// <summary>
	/// Tiles dropped below this y during the pre-spin animation are hidden.
	/// </summary>
	private const int bottomBorder = -306;
	public float heightAdjust = 100;
	
	public float setInPlaceTime = 1;
	public float timeBeforeSpin = 0.5f;
	public float setInPlaceDelay = 0.7f;
	public float spinTime = 3;
	
	public Material tileMaterial;
	public GUIStyle guiStyle;
	public GUIStyle shadowStyle;
	public Rect goldPosition = new Rect();
	public Rect betPosition = new Rect();
	public Rect winPosition = new Rect();
	public AnimationCurve tileAppearCurve;
	public AnimationCurve tileStartSpinCurve;
	public static bool isSpinning;
	public float tipLineWidth = 10;
	public float eachTipWidth = 25;
	public float lineBlinkDelay = 1;
	
	/// <summary>
	/// partSpinCor indexes this as 4 - column, so it needs five entries.
	/// </summary>
	AnimatedTexture[] animSlots;
	
	/// <summary>
	/// Display strings for OnGUI, refreshed by RefreshStats, Update and the end of SpinCor.
	/// </summary>
	string thisBet = "0";
	string myGold = "0";
	string lastWin = "0";
	private void Awake()
	{
		animSlots = FindSceneObjectsOfType(typeof(AnimatedTexture)) as AnimatedTexture[];
	}
	
	private void Start () 
	{
		goldPosition = new Rect(goldPosition.x*GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left,
			goldPosition.y*GUIManager.currentAspectRatioMultipler, goldPosition.width*GUIManager.currentAspectRatioMultipler,
			goldPosition.height*GUIManager.currentAspectRatioMultipler);
		
		betPosition = new Rect(betPosition.x*GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left,
			betPosition.y*GUIManager.currentAspectRatioMultipler, betPosition.width*GUIManager.currentAspectRatioMultipler,
			betPosition.height*GUIManager.currentAspectRatioMultipler);
		
		winPosition = new Rect(winPosition.x*GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left,
			winPosition.y*GUIManager.currentAspectRatioMultipler, winPosition.width*GUIManager.currentAspectRatioMultipler,
			winPosition.height*GUIManager.currentAspectRatioMultipler);
	
		// Must precede Initialize, because CreateTile assigns this material to every template.
		// Generate then needs those templates.
		pirateSlots.tileMaterial = tileMaterial;
		pirateSlots.Initialize(this);
		pirateSlots.Generate();
		RefreshStats();
	}
	
	public void RefreshStats()
	{
		lastWin = pirateSlots.lastWin.ToString();
		myGold = pirateSlots.myGold.ToString();
		thisBet = pirateSlots.thisBet.ToString();
	}
	
	public static int TotalLost { get; set; }
	public static int TotalWin { get; set; }
	
	private void Update () 
	{
		if(GameContext.Player != null)
		{
			if(!isSpinning)
			{
				// Skipped while spinning: AnalyzeSpin has already credited the win to the player,
				// and resyncing here would show it before the reels stop.
				pirateSlots.myGold = GameContext.Player.GoldCoins;
				myGold = pirateSlots.myGold.ToString();
			}
		}
		
		if(PointerControl.CheckPointerDown()
			&& ExitSlots.showEndGamePopup == false
			&& GameContext.FadeToBlack != null
			&& GameContext.FadeToBlack.IsInFade == false
			&& ShopGUI.IsShown == false)
		{
			Ray ray = Camera.main.ScreenPointToRay(PointerControl.GetPointerPosition());
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100))
			{
				
				if(hit.transform.name == "LineButton")
				{
					LineButton lb = hit.transform.GetComponent<LineButton>();
					lb.MouseDown();
				}
				if(hit.transform.name == "SpinButton")
				{
		
					// Refuses a spin the gold can't cover. With 10 gold, a bet of 3 and 4 lines,
					// 10 - 12 < 0 and nothing happens.
					if(pirateSlots.myGold-pirateSlots.thisBet*LineButton.CountEnabled() >= 0)	
					{			
						SpinButton sb = hit.transform.GetComponent<SpinButton>();
						sb.MouseDown();
					
						Spin();
					}
					else
						print("You dont have enough gold  to make your bet!");
					
				}
				if(hit.transform.name == "ThisBetButton")
				{
					
					BetButton bb = hit.transform.GetComponent<BetButton>();
					bb.MouseDown(this);
				}
			}
		}
	}
	
	public void Spin()
	{
		// Ignores requests while a spin is running or when no line is enabled.
		if(isSpinning == true || LineButton.CountEnabled() <= 0)
			return;
		
		isSpinning = true;
		StartCoroutine("SpinCor");
		
		LineButton[] lineBtns = LineButton.GetAllEnabled();
		
		foreach(LineButton lineBtn in lineBtns) 
		{
			lineBtn.DisableLineTip();
		}
		
		GameContext.InterfaceSoundManager.PlaySound("Slots Spin");
	}
	
	private IEnumerator SpinCor()
	{
		float t = 0;
		
		while(t < timeBeforeSpin)
		{
			SlotTile tile;
			for(int i = 0; i < 5; i++)
			{
				for(int j = 0; j < 5; j++)
				{
					tile = pirateSlots.tilesArray[i,j];
					// Drops each tile from its resting position by heightAdjust times the start
					// curve at normalized time.
					tile._transform.position = 
							tile.defaultPosition - tile._transform.up*heightAdjust*tileStartSpinCurve.Evaluate(t/timeBeforeSpin); 
					if(tile._transform.position.y < bottomBorder)
					{
						tile._renderer.enabled = false;
					}
				}
			}
			yield return null;
			t += Time.deltaTime;
		}
		
		// The new board is generated and scored here but stays hidden until partSpinCor shows it
		// column by column. The displayed win waits until the loop below finishes.
		pirateSlots.Generate();
		SpinResult spinResult = pirateSlots.AnalyzeSpin();
		
		foreach(SlotTile tile in pirateSlots.tilesArray)
		{
			tile._renderer.enabled = false;
		}
		
		foreach(AnimatedTexture atex in animSlots)
		{
			atex.StartSpin();
		}
		
		yield return new WaitForSeconds(spinTime);
		for(int i = 0; i < 5; i++)
		{
			// Starts each column's settle one after another, setInPlaceDelay seconds apart.
			StartCoroutine("partSpinCor",i);
			yield return new WaitForSeconds(setInPlaceDelay);
		}
		
		if(spinResult.lastWin > 0)
			GameContext.InterfaceSoundManager.PlaySound("Slots Winning Combination");
		thisBet = spinResult.thisBet.ToString();
		
		lastWin = spinResult.lastWin.ToString();
		
		myGold = spinResult.myGold.ToString();
		
		LineButton[] enabledBtns = LineButton.GetAllEnabled();
		
		for(int i = 0; i < enabledBtns.Length; i++)
		{

			enabledBtns[i].EnableLineTip();
			// lineWins was built from GetAllEnabled's order in AnalyzeSpin, and this loop uses
			// that same order.
			if(spinResult.lineWins[i])
				enabledBtns[i].StartBlinking();
			else if(spinResult.lastWin > 0)
				enabledBtns[i].DisableLineTip();
		}
		
		if(spinResult.lastWin > 0)
		{
			yield return new WaitForSeconds(6f);
			// Stops the blinking only if no new spin has started during the six seconds.
			if(!isSpinning)
			{
				for(int i = 0; i < enabledBtns.Length; i++)
				{
		
					enabledBtns[i].EnableLineTip();
					if(spinResult.lineWins[i])
						enabledBtns[i].StopBlinking();
				}
			}
		}
		
	}
	
	private IEnumerator partSpinCor(int colToSpin)
	{
		// Reel animations are stored in reverse column order.
		animSlots[4-colToSpin].StopSpin();
		
		for(int i = 0; i < 5; i++)
		{
			SlotTile tile = pirateSlots.tilesArray[i,colToSpin];
			// Raises the tiles first, so the loop below brings them in from above their resting
			// place.
			tile._transform.position += tile._transform.up*heightAdjust;
			tile._renderer.enabled = true;
		}
		
		float t = 0;
		
		while(t < setInPlaceTime)
		{
			for(int i = 0; i < 5; i++)
			{
				SlotTile tile = pirateSlots.tilesArray[i,colToSpin];
				tile._transform.position = 
						tile.defaultPosition + tile._transform.up*heightAdjust*tileAppearCurve.Evaluate(t/setInPlaceTime); 
			}
			yield return null;
			t += Time.deltaTime;
		}
		// Column 4 is started last, so its finish ends the spin.
		if(colToSpin == 4)
			isSpinning = false;
	}
	
	private void OnGUI()
	{
		// The shadow labels are drawn at a greater depth, so the main labels drawn after them
		// appear on top.
		GUI.depth+=1;
		
		GUI.Label(goldPosition, myGold, GUIManager.GenerateStyle(shadowStyle));
		GUI.Label(betPosition, LineButton.CountEnabled()+"x"+thisBet, GUIManager.GenerateStyle(shadowStyle));
		GUI.Label(winPosition, lastWin, GUIManager.GenerateStyle(shadowStyle));
		
		GUI.depth-=1;
		
		GUI.Label(goldPosition, myGold, GUIManager.GenerateStyle(guiStyle));
		GUI.Label(betPosition, LineButton.CountEnabled()+"x"+thisBet, GUIManager.GenerateStyle(guiStyle));
		GUI.Label(winPosition, lastWin, GUIManager.GenerateStyle(guiStyle));
		
	}
	
}
