/*
 * Runs the in-game HUD: footer buttons for main menu, inventory, journal, map, treasures and
 * honeystones, plus location and rank labels. Start copies the button textures into static fields,
 * hooks player flag and inventory events, and rescales label fonts. CheckIcons then keeps the map,
 * treasure and honeystone buttons enabled or disabled as those events fire. The static CheckHUD is
 * the click entry point: it closes an open window on an outside click, or opens the window of the
 * first button hit and records its kind and rect in shared static state.
 */
using System;
using System.Linq;
using UnityEngine;

public class HUDMenu : MonoBehaviour
{
	public GUITexture                mainMenuButton;
	public GUITexture                inventoryButton;
	public GUITexture                questButton;
	public FooterButton              mapButton;
	public FooterButton              treasureButton;
	public FooterButton              honeystonesButton;
	public GUIText                   locationName;
	public GUIText                   playerRank;
	public GUISkin                   skin;

	/// <summary>
	/// Static copies of the button textures, filled in Start, so the static CheckHUD can hit-test
	/// them; CheckHUD dereferences them, so Start must have run first.
	/// </summary>
	private static GUITexture        stInventoryButton;
	private static GUITexture        stMapButton;
	private static GUITexture        stQuestButton;
	private static GUITexture        stTreasureButton;
	private static GUITexture        stHoneystonesButton;
	private static GUITexture        stMainMenuButton = null;

	/// <summary>
	/// Written by CheckIcons; CheckHUD reads them to choose between opening a window and showing a
	/// tooltip.
	/// </summary>
	private static bool              mapButtonEnabled;
	private static bool              treasureButtonEnabled;
	private static bool              honeystonesButtonEnabled;

	/// <summary>
	/// Rect and kind of the window opened last; the rect is re-read before each outside-click test
	/// because the window's GUI class reassigns it every frame.
	/// </summary>
	private static Rect              currentShownHUDWindow;
	public static bool               isHUDWindowShown       { get; private set; }
	private static HUDWindowType     currentWindowType;

	private static void UpdateOpenWindowRect()
	{
		switch (currentWindowType)
		{
			case HUDWindowType.Inventory:
				currentShownHUDWindow  = InventoryGUI.GetWindow;
				break;

			case HUDWindowType.Map:
				currentShownHUDWindow  = MapGUI.GetWindow;
				break;

			case HUDWindowType.Quest:
				currentShownHUDWindow  = QuestsGUI.GetWindow;
				break;

			case HUDWindowType.Treasures:
				currentShownHUDWindow  = TreasuresGUI.GetWindow;
				break;
			case HUDWindowType.Honeystones:
				currentShownHUDWindow  = HoneystonesGUI.GetWindow;
				break;
		}
	}

	/// <summary>
	/// Handles one pointer press and returns true when it was consumed: an open window closed by an
	/// outside click, the main menu loaded, or a window opened. A press inside the open window, on
	/// no button, or on a disabled button returns false. The position argument is overwritten with
	/// the mouse position.
	/// </summary>
	public static bool CheckHUD(Camera camera, Vector3 position)
	{
		bool res = false;

		// Maps mouse x into the span between the side margins: subtract CameraSetup.left, then
		// divide by the fraction of Screen.width left between both margins.
		position = new Vector2((Input.mousePosition.x - CameraSetup.left) / ((Screen.width - 2 * CameraSetup.left) / Screen.width), Input.mousePosition.y);
		if (isHUDWindowShown)
		{
			if (GameContext.InterfaceSoundManager != null)
			{
				GameContext.InterfaceSoundManager.PlaySound("Click");
			}

			UpdateOpenWindowRect();

			// Pointer y is flipped because GUI rects count y down from the top of the screen.
			if (!currentShownHUDWindow.Contains(
				new Vector3(PointerControl.GetPointerPosition().x, Screen.height - PointerControl.GetPointerPosition().y)))
			{
				// An outside click closes everything and consumes the press; a click inside falls
				// through and returns false.
				CloseAll();
				return true;
			}
		}
		else if (stMainMenuButton.HitTest(position))
		{
			if (GameContext.InterfaceSoundManager != null)
			{
				GameContext.InterfaceSoundManager.PlaySound("Click");
			}

			CloseAll();
			// State is saved only for a player with a non-empty name and outside the scenes listed
			// here.
			if (GameContext.Player != null && Application.loadedLevelName !="MainMenu" && Application.loadedLevelName !="Loading" &&
				Application.loadedLevelName !="Match 3" && Application.loadedLevelName !="Slots" && Application.loadedLevelName !="Beechinko" && Application.loadedLevelName !="Temp" && !string.IsNullOrEmpty(GameContext.Player.PlayerName))
			{
				PlayerPrefsManager.SaveState();
			}

			LevelLoader.Load("MainMenu", false);
			res = true;
		}
		else if (stInventoryButton.HitTest(position))
		{
			if (GameContext.InterfaceSoundManager != null)
			{
				GameContext.InterfaceSoundManager.PlaySound("Click");
			}
			
			if (isHUDWindowShown == false)
			{
				InventoryGUI.Show();
				currentShownHUDWindow   = InventoryGUI.GetWindow;
				currentWindowType       = HUDWindowType.Inventory;
				isHUDWindowShown        = true;
			}
			else
			{
				CloseAll();
			}

			// res is true only when a window was actually opened.
			res = isHUDWindowShown;
		}
		else if (stMapButton.HitTest(position))
		{
			if (GameContext.InterfaceSoundManager != null)
			{
				GameContext.InterfaceSoundManager.PlaySound("Click");
			}

			if (isHUDWindowShown == false)
			{
				if (mapButtonEnabled)
				{
					MapGUI.Show();
					currentShownHUDWindow   = MapGUI.GetWindow;
					currentWindowType       = HUDWindowType.Map;
					isHUDWindowShown        = true;
				}
				else
				{
					GameContext.PopupManager.ShowMapTooltip();
				}
			}
			else
			{
				CloseAll();
			}

			// With the map locked, only the tooltip appears and res stays false.
			res = isHUDWindowShown;
		}
		else if (stQuestButton.HitTest(position))
		{
			if (GameContext.InterfaceSoundManager != null)
			{
				GameContext.InterfaceSoundManager.PlaySound("Click");
			}

			if (isHUDWindowShown == false)
			{
				QuestsGUI.Show();
				currentShownHUDWindow   = QuestsGUI.GetWindow;
				currentWindowType       = HUDWindowType.Quest;
				isHUDWindowShown        = true;
			}
			else
			{
				CloseAll();
			}

			res = isHUDWindowShown;
		}
		else if (stTreasureButton.HitTest(position))
		{
			if (GameContext.InterfaceSoundManager != null)
			{
				GameContext.InterfaceSoundManager.PlaySound("Click");
			}

			if (isHUDWindowShown == false)
			{
				if (treasureButtonEnabled)
				{
					TreasuresGUI.Show();
					currentShownHUDWindow   = TreasuresGUI.GetWindow;
					currentWindowType       = HUDWindowType.Treasures;
					isHUDWindowShown        = true;
				}
				else
				{
					GameContext.PopupManager.ShowTreasuresTooltip();
				}
			}
			else
			{
				CloseAll();
			}

			res = isHUDWindowShown;
		}
		else if (stHoneystonesButton.HitTest(position))
		{
			if (GameContext.InterfaceSoundManager != null)
			{
				GameContext.InterfaceSoundManager.PlaySound("Click");
			}

			if (isHUDWindowShown == false)
			{
				if (honeystonesButtonEnabled)
				{
					HoneystonesGUI.Show();
					currentShownHUDWindow   = HoneystonesGUI.GetWindow;
					currentWindowType       = HUDWindowType.Honeystones;
					isHUDWindowShown        = true;
				}
				else
				{
					GameContext.PopupManager.ShowPetBearTooltip();
				}
			}
			else
			{
				CloseAll();
			}

			res = isHUDWindowShown;
		}
		return res;
	}

	/// <summary>
	/// Applies the unlock rules: the map needs the inventory item, treasures and honeystones each
	/// need a player flag. Each rule sets both the static flag CheckHUD reads and the button's
	/// look, so the two match.
	/// </summary>
	void CheckIcons()
	{
		if (GameContext.Player.Inventory.HasItem("Map of Catacombs"))
		{
			mapButtonEnabled = true;
			mapButton.SetEnabled(true);
		}
		else
		{
			mapButtonEnabled = false;
			mapButton.SetEnabled(false);
		}

		if (GameContext.Player.GetUserFlag("Treasures Enabled"))
		{
			treasureButtonEnabled = true;
			treasureButton.SetEnabled(true);
		}
		else
		{
			treasureButtonEnabled = false;
			treasureButton.SetEnabled(false);
		}

		if (GameContext.Player.GetUserFlag("Has Pet Bear"))
		{
			honeystonesButtonEnabled = true;
			honeystonesButton.SetEnabled(true);
		}
		else
		{
			honeystonesButtonEnabled = false;
			honeystonesButton.SetEnabled(false);
		}
	}

	/// <summary>
	/// Removes the two handlers added in Start; it reads GameContext.Player, so the player must
	/// still exist here.
	/// </summary>
	void OnDisable()
	{
		GameContext.Player.FlagChanged -= new Player.ChangedEventHandler(UserFlagsChanged);
		GameContext.Player.Inventory.InventoryChanged -= new Inventory.ChangedEventHandler(InventoryChanged);
	}

	private enum HUDWindowType
	{
		Inventory,
		Quest,
		Map,
		Treasures,
		Honeystones
	};

	/// <summary>
	/// Hides all five HUD windows and the shop whichever is open. Resetting honeystoneValue empties
	/// the honeystone gauge so it refills from zero the next time that window opens.
	/// </summary>
	static void CloseAll()
	{
		InventoryGUI.Hide();
		QuestsGUI.Hide();
		MapGUI.Hide();
		TreasuresGUI.Hide();
		HoneystonesGUI.Hide();
		ShopGUI.Hide();
		isHUDWindowShown = false;
		HoneystonesGUI.honeystoneValue = 0;
	}

	/// <summary>
	/// Static textures and event hooks are set before CheckIcons, which writes the static flags and
	/// button states.
	/// </summary>
	void Start()
	{
		stMainMenuButton     = mainMenuButton;
		stInventoryButton    = inventoryButton;
		stMapButton          = mapButton.GetGUITexture();
		stQuestButton        = questButton;
		stTreasureButton     = treasureButton.GetGUITexture();
		stHoneystonesButton  = honeystonesButton.GetGUITexture();

		GameContext.Player.FlagChanged += new Player.ChangedEventHandler(UserFlagsChanged);
		GameContext.Player.Inventory.InventoryChanged += new Inventory.ChangedEventHandler(InventoryChanged);

		SetLocationName(GameContext.LocationsManager.CurrentLocationId);
		SetLocationName(GameContext.LocationsManager.CurrentLocationName);
		SetPlayerRank(GameContext.Player.PlayerRank);

		isHUDWindowShown     = false;

		CheckIcons();
		
		// Below 768 pixels high the scaled size gets 2 extra points; at exactly 768 the multiplier
		// applies with no offset; above 768 sizes stay unscaled.
		int vertOffset = 0;

		if (Screen.height < 768)
			vertOffset = 2;
		
		float multipler = 1f;

		if (Screen.height <= 768)
			multipler = GUIManager.currentAspectRatioMultipler;
		else
		{
			multipler = 1f;
			vertOffset = 0;
		}
		
		var inventoryText = inventoryButton.gameObject.transform.GetChild(0).GetComponent<GUIText>();
		inventoryText.text = Localization.GetValueByKey("Inventory");
		// The point size comes from the font asset name: splitting on the Calibri prefixes leaves
		// the number at index 1, e.g. calibrib18 gives an empty string and 18. The bold and italic
		// prefixes are listed before the plain one because Split takes the first listed separator
		// that matches at a position. With multipler 0.8 and offset 2, 18 becomes ceil(14.4) + 2 =
		// 17.
		inventoryText.font = ResourceManager.LoadFont("Calibri",
							Mathf.CeilToInt(Convert.ToInt32(inventoryText.font.name.Split(new String[] { "calibrib", "calibrii", "calibri" }, StringSplitOptions.None)[1]) * multipler) + vertOffset,
			inventoryText.fontStyle.ToString());
		
		var journalText = questButton.gameObject.transform.GetChild(0).GetComponent<GUIText>();
		journalText.text = Localization.GetValueByKey("Journal");
		journalText.font = ResourceManager.LoadFont("Calibri",
							Mathf.CeilToInt(Convert.ToInt32(journalText.font.name.Split(new String[] { "calibrib", "calibrii", "calibri" }, StringSplitOptions.None)[1]) * multipler) + vertOffset,
			journalText.fontStyle.ToString());
		
		var treasuresText = treasureButton.gameObject.transform.GetChild(0).GetComponent<GUIText>();
		treasuresText.text = Localization.GetValueByKey("Treasures");
		treasuresText.font = ResourceManager.LoadFont("Calibri",
							Mathf.CeilToInt(Convert.ToInt32(treasuresText.font.name.Split(new String[] { "calibrib", "calibrii", "calibri" }, StringSplitOptions.None)[1]) * multipler) + vertOffset,
			treasuresText.fontStyle.ToString());
		
		var honeystonesText = honeystonesButton.gameObject.transform.GetChild(0).GetComponent<GUIText>();
		honeystonesText.text = Localization.GetValueByKey("Honeystones");
		honeystonesText.font = ResourceManager.LoadFont("Calibri",
							Mathf.CeilToInt(Convert.ToInt32(honeystonesText.font.name.Split(new String[] { "calibrib", "calibrii", "calibri" }, StringSplitOptions.None)[1]) * multipler) + vertOffset,
			honeystonesText.fontStyle.ToString());
		
		var mapText = mapButton.gameObject.transform.GetChild(0).GetComponent<GUIText>();
		mapText.text = Localization.GetValueByKey("Map");
		mapText.font = ResourceManager.LoadFont("Calibri",
							Mathf.CeilToInt(Convert.ToInt32(mapText.font.name.Split(new String[] { "calibrib", "calibrii", "calibri" }, StringSplitOptions.None)[1]) * multipler) + vertOffset,
			mapText.fontStyle.ToString());
		
		var rankShadow = playerRank.gameObject.transform.GetChild(0).GetComponentInChildren<GUIText>();
		rankShadow.font = playerRank.font = ResourceManager.LoadFont("Calibri",
							Mathf.CeilToInt(Convert.ToInt32(playerRank.font.name.Split(new String[] { "calibrib", "calibrii", "calibri" }, StringSplitOptions.None)[1]) * multipler) + vertOffset,
			playerRank.fontStyle.ToString());
		// The shadow material takes the size without multiplier or offset, parsed from
		// playerRank.font, which by now is the font loaded on the line above.
		rankShadow.material = ResourceManager.LoadShadowMaterial("Calibri",
							Mathf.CeilToInt(Convert.ToInt32(playerRank.font.name.Split(new String[] { "calibrib", "calibrii", "calibri" }, StringSplitOptions.None)[1])),  playerRank.fontStyle.ToString());
		
		var locationShadow = locationName.gameObject.transform.GetChild(0).GetComponentInChildren<GUIText>();
		// The location label always loads the bold style, whatever its current style.
		locationShadow.font = locationName.font = ResourceManager.LoadFont("Calibri",
							Mathf.CeilToInt(Convert.ToInt32(locationName.font.name.Split(new String[] { "calibrib", "calibrii", "calibri" }, StringSplitOptions.None)[1]) * multipler) + vertOffset,
			"Bold");
		locationShadow.material = ResourceManager.LoadShadowMaterial("Calibri",
							Mathf.CeilToInt(Convert.ToInt32(locationName.font.name.Split(new String[] { "calibrib", "calibrii", "calibri" }, StringSplitOptions.None)[1])),  "Bold");
	}

	void Update()
	{
		// Compares first so the labels are rewritten only when the rank changes.
		if (playerRank.text != GameContext.Player.PlayerRank)
		{
			SetPlayerRank(GameContext.Player.PlayerRank);
		}
	}
	
	void OnGUI()
	{
		// Rotates the GUI matrix 90 degrees around the pivot to draw the main menu caption
		// sideways, then rotates back by -90 so GUI drawing after it is not rotated.
		GUIUtility.RotateAroundPivot(90, new Vector2(25 * GUIManager.currentAspectRatioMultipler, 50*GUIManager.currentAspectRatioMultipler));
		GUI.Label(new Rect(-25 * GUIManager.currentAspectRatioMultipler, 5*GUIManager.currentAspectRatioMultipler - CameraSetup.left, 200 * GUIManager.currentAspectRatioMultipler, 100 * GUIManager.currentAspectRatioMultipler), Localization.GetValueByKey("MainMenu"), GUIManager.GenerateStyle(skin.GetStyle("smallText")));
		GUIUtility.RotateAroundPivot(-90, new Vector2(25 * GUIManager.currentAspectRatioMultipler, 50*GUIManager.currentAspectRatioMultipler));
	}

	/// <summary>
	/// Writes the same text to the label and to the GUIText on its first child, which Start treats
	/// as the label's shadow.
	/// </summary>
	void SetLocationName(string name)
	{
		locationName.text = name;
		locationName.gameObject.transform.GetChild(0).GetComponent<GUIText>().text = name;
	}

	void SetPlayerRank(string name)
	{
		playerRank.text = name;
		playerRank.gameObject.transform.GetChild(0).GetComponent<GUIText>().text = name;
	}

	/// <summary>
	/// Both event handlers only re-run the unlock rules in CheckIcons.
	/// </summary>
	void InventoryChanged(object sender, EventArgs e)
	{
		CheckIcons();
	}

	void UserFlagsChanged(object sender, EventArgs e)
	{
		CheckIcons();
	}
}
