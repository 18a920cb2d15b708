/*
 * Draws the main menu with Unity's immediate-mode GUI, showing one of five panels: root, change
 * player, new player, options or language select. Start scales every panel rectangle from a
 * 1024x768 reference layout to the current screen once. OnGUI then picks one panel per call from a
 * set of flags in fixed priority, and Update clears a panel's flag when a pointer press lands
 * outside its box. Picking or creating a player goes through ResumeGame, which loads that slot's
 * stored state via PlayerPrefsManager and sets isLoading, after which nothing more is drawn. Start
 * subscribes to StoreManager.Purchased and OnDisable unsubscribes.
 */
using UnityEngine;
using System;

public class MainMenuGUI : MonoBehaviour
{
	public GUISkin skin;
	
	/// <summary>
	/// Ratio of the screen size to the 1024x768 reference, set in Start; every rect and button size
	/// is multiplied by it. A 1280x720 screen gives (1.25, 0.9375).
	/// </summary>
	private Vector2 screenScale;
	
	/// <summary>
	/// Root panel box in reference units; the change player, options and language boxes are derived
	/// from it with fixed offsets.
	/// </summary>
	public Rect boxAbsPosition;
	
	/// <summary>
	/// Scaled root box, 72 reference units taller on platforms that also draw the Exit button.
	/// </summary>
	private Rect boxCurrentPosition;
	
	/// <summary>
	/// Inset in reference units between a panel box and its button area, applied on each side.
	/// </summary>
	public Vector2 boxMargin;
	
	private Rect buttonArea;

	private Rect changePlayerBoxPosition;
	private Rect changePlayerButtonArea;
	
	private Rect newPlayerBoxPosition;
	private Rect newPlayerButtonArea;	
	/// <summary>
	/// Text typed in the new player panel, kept across frames because the text field returns the
	/// updated value on each call.
	/// </summary>
	private string playerName = string.Empty;	
	
	private Rect optionsBoxPosition;
	private Rect optionsButtonArea;
	
	private Rect languagesBoxPosition;
	private Rect languagesButtonArea;
	
	public Texture divider;

	/// <summary>
	/// Once true, OnGUI draws nothing; no code here sets it back to false.
	/// </summary>
	private bool isLoading;

    /// <summary>
    /// More than one flag can be true at once; OnGUI shows only the first true one in the order
    /// change player, new player, options, language.
    /// </summary>
    private bool changePlayerMenuShown;
    private bool newPlayerMenuShown;
    private bool optionsMenuShown;
	private bool languageSelectMenuShown;
	
	/// <summary>
	/// Set after the text field has been focused once, so it is not refocused on every call; an
	/// outside press that closes the new player panel clears it.
	/// </summary>
	private bool isTextFieldInFocus;
	
	/// <summary>
	/// Per slot, whether Delete was pressed once so the button now asks for confirmation; at most
	/// one entry is true, and all are cleared while the change player panel is closed.
	/// </summary>
	bool[] deleteButtonsState = new bool[3];
	
	private Vector2 scrollPos = new Vector2(0, 0);
	
	/// <summary>
	/// Limit passed to the text field and also used to truncate playerName.
	/// </summary>
	private int maxNameLength = 10;	
	
	/// <summary>
	/// Removes the handler added in Start, so the store manager stops calling into this disabled
	/// component.
	/// </summary>
	void OnDisable()
	{
		GameContext.StoreManager.Purchased -= StoreManager_Purchased;
	}
	
	/// <summary>
	/// After a purchase, resets the root box to its plain scaled height without the 72-unit
	/// extension; only the box changes, buttonArea keeps the size computed in Start.
	/// </summary>
	void StoreManager_Purchased ()
	{
		boxCurrentPosition.height = boxAbsPosition.height * screenScale.y;
	}

	private void Start()
	{
		// No stored language means the language panel is wanted first; as every other flag starts
		// false, OnGUI shows it.
		if(Localization.CurrentLanguage == Localization.Languages.None)
			languageSelectMenuShown = true;
		
		// Width and height scale separately, so on a screen with a different aspect ratio the
		// layout stretches rather than keeping its proportions.
		screenScale = new Vector2(Screen.width / 1024f, Screen.height / 768f);
		
		boxCurrentPosition = new Rect(boxAbsPosition.x * screenScale.x, boxAbsPosition.y * screenScale.y, boxAbsPosition.width * screenScale.x, boxAbsPosition.height * screenScale.y);

		// The extra 72 units make room for the Exit button that ShowRootMenu draws only on these
		// same platforms.
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.WindowsWebPlayer && Application.platform != RuntimePlatform.OSXWebPlayer)
			boxCurrentPosition.height = (boxAbsPosition.height + 72f) * screenScale.y;
		
		// The button area is the box shrunk by the margin on every side: a 400-unit-wide box with
		// boxMargin.x 20 at scale 1 gives an area at x + 20 that is 360 wide.
		buttonArea = new Rect(boxCurrentPosition.x + boxMargin.x * screenScale.x, boxCurrentPosition.y + boxMargin.y * screenScale.y , boxCurrentPosition.width - boxMargin.x * screenScale.x * 2f, boxCurrentPosition.height - boxMargin.y * screenScale.y * 2f);
		
		
		// Same as the root box but 70 reference units taller to fit three slot rows and the new
		// player button.
		changePlayerBoxPosition = new Rect(boxAbsPosition.x * screenScale.x, boxAbsPosition.y * screenScale.y, boxAbsPosition.width * screenScale.x, (boxAbsPosition.height + 70 * 1) * screenScale.y);
		
		changePlayerButtonArea = new Rect(changePlayerBoxPosition.x + boxMargin.x * screenScale.x, changePlayerBoxPosition.y + boxMargin.y * screenScale.y, changePlayerBoxPosition.width - boxMargin.x * screenScale.x * 2f, changePlayerBoxPosition.height - boxMargin.y * screenScale.y * 2f);
		
		
		// Fixed 542x161 box independent of boxAbsPosition; 241 + 542 / 2 = 512 puts it centred on
		// the 1024-wide reference width.
		newPlayerBoxPosition = new Rect(241 * screenScale.x, 216 * screenScale.y, 542 * screenScale.x, 161 * screenScale.y);
		
		newPlayerButtonArea = new Rect(newPlayerBoxPosition.x + boxMargin.x * screenScale.x, newPlayerBoxPosition.y + boxMargin.y * screenScale.y, newPlayerBoxPosition.width - boxMargin.x * screenScale.x * 2f, newPlayerBoxPosition.height - boxMargin.y * screenScale.y * 2f);
		
		
		optionsBoxPosition = new Rect(boxAbsPosition.x * screenScale.x, (boxAbsPosition.y + 100) * screenScale.y, boxAbsPosition.width * screenScale.x, (boxAbsPosition.height - 110) * screenScale.y);
		
		// Options box sits 100 reference units below the root box's top and is 40 units shorter.
		optionsBoxPosition = new Rect(boxAbsPosition.x * screenScale.x, (boxAbsPosition.y + 100) * screenScale.y, boxAbsPosition.width * screenScale.x, (boxAbsPosition.height - 40) * screenScale.y);
		
		optionsButtonArea = new Rect(optionsBoxPosition.x + boxMargin.x * screenScale.x, optionsBoxPosition.y + boxMargin.y * screenScale.y, optionsBoxPosition.width - boxMargin.x * screenScale.x * 2f, optionsBoxPosition.height - boxMargin.y * screenScale.y * 2f);
		
		
		// Language box starts 260 units above the root box and is 350 units taller, so its bottom
		// ends 90 units below the root box's bottom.
		languagesBoxPosition = new Rect(boxAbsPosition.x * screenScale.x, (boxAbsPosition.y - 260) * screenScale.y, boxAbsPosition.width * screenScale.x, (boxAbsPosition.height + 350) * screenScale.y);		
		
		languagesButtonArea = new Rect(languagesBoxPosition.x + boxMargin.x * screenScale.x, languagesBoxPosition.y + boxMargin.y * screenScale.y, languagesBoxPosition.width - boxMargin.x * screenScale.x * 2f, languagesBoxPosition.height - boxMargin.y * screenScale.y * 2f);		
		
		// Names must be loaded before OnGUI reads PlayerNames and LastPlayerName.
		PlayerPrefsManager.LoadPlayerNames();
		
		GameContext.StoreManager.Purchased += StoreManager_Purchased;
	}
		
	/// <summary>
	/// For a new game the slot's stored state is deleted first, so LoadState starts from empty
	/// data; the slot's name is then copied to the player.
	/// </summary>
	private void ResumeGame(bool newGame, int playerId)
    {
		if (newGame)
			PlayerPrefsManager.DeleteState(playerId);
		
		PlayerPrefsManager.LoadState(playerId);
		
		GameContext.Player.PlayerName = PlayerPrefsManager.PlayerNames[playerId];
    }

	private void Update ()
	{	
		// Clearing the confirmations whenever the change player panel is closed means reopening it
		// shows plain Delete buttons again.
		if (!changePlayerMenuShown)
		{
			for (int i = 0; i < deleteButtonsState.Length; i++)
				deleteButtonsState[i] = false;
		}

		// Each open panel is checked on its own; the pointer's y is flipped with Screen.height to
		// match GUI rects, whose y grows downward from the top.
		if (PointerControl.CheckPointerDown())
		{
			if(newPlayerMenuShown)
			{
				if(!newPlayerBoxPosition.Contains(new Vector3(PointerControl.GetPointerPosition().x,  Screen.height -  PointerControl.GetPointerPosition().y)))
				{
					newPlayerMenuShown = false;
					isTextFieldInFocus = false;
				}
			}	
			
			if(changePlayerMenuShown)
			{
				if(!changePlayerBoxPosition.Contains(new Vector3(PointerControl.GetPointerPosition().x,  Screen.height - PointerControl.GetPointerPosition().y)))
				{
					changePlayerMenuShown = false;
				}
			}
			
			if(optionsMenuShown)
			{
				if(!optionsBoxPosition.Contains(new Vector3(PointerControl.GetPointerPosition().x,  Screen.height -  PointerControl.GetPointerPosition().y)))
				{
					optionsMenuShown = false;
				}
			}

			if(languageSelectMenuShown)
			{
				if(!languagesBoxPosition.Contains(new Vector3(PointerControl.GetPointerPosition().x,  Screen.height -  PointerControl.GetPointerPosition().y)))
				{
					languageSelectMenuShown = false;
					// Closing the language panel by an outside press opens options instead of
					// returning to the root panel.
					optionsMenuShown = true;
				}
			}
		}
		
		if (PointerControl.CheckPointerUp())
		{
		}
	}
	
	private void OnGUI ()
	{
		// OnGUI can run several times per frame, once per GUI event, so each panel method lays out
		// and handles input on each call.
		if (!isLoading)
		{
			if (changePlayerMenuShown)
				ShowChangePlayerMenu();
			else if (newPlayerMenuShown)
				ShowNewPlayerMenu();
			else if (optionsMenuShown)
				ShowOptions();
			else if (languageSelectMenuShown)
				ShowLanguageSelectMenu();
			else
				ShowRootMenu();
		}
	}
	
	private void ShowChangePlayerMenu()
	{
		GUILayout.BeginArea(changePlayerBoxPosition);
		GUILayout.Box(string.Empty, GUIManager.GenerateStyle(skin.GetStyle("box")), GUILayout.Height(changePlayerBoxPosition.height));
		// Nested areas use coordinates relative to the enclosing area, so the divider sits 258
		// units below the box top; it is scaled by GUIManager.currentAspectRatioMultipler rather
		// than screenScale.
		GUILayout.BeginArea(new Rect(3 * GUIManager.currentAspectRatioMultipler, 258 * GUIManager.currentAspectRatioMultipler, changePlayerBoxPosition.width, 2 * GUIManager.currentAspectRatioMultipler));
		GUILayout.Box(divider, GUIManager.GenerateStyle(skin.GetStyle("transparentBox")));
		GUILayout.EndArea();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(changePlayerButtonArea);
		GUILayout.BeginVertical(GUILayout.Width(changePlayerButtonArea.width));
		
		// Three slots are drawn, so PlayerNames must hold at least three entries.
		for (int i = 0; i < 3; i++)
		{
			GUILayout.BeginHorizontal(GUILayout.Height(64f * screenScale.y));
			
			if (!string.IsNullOrEmpty(PlayerPrefsManager.PlayerNames[i]))
			{
				if (GUILayout.Button(PlayerPrefsManager.PlayerNames[i], GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(64f * screenScale.y), GUILayout.Width(298f * screenScale.x)))
				{
					if (GameContext.InterfaceSoundManager != null)
				        GameContext.InterfaceSoundManager.PlaySound("Click");
					
					// After ResumeGame, isLoading hides the whole menu from the next OnGUI call
					// onward.
					ResumeGame(false, i);
					
					isLoading = true;
				}
				
				GUILayout.Space(10f * screenScale.x);
				
				if (!deleteButtonsState[i])
				{
					if (GUILayout.Button(Localization.GetValueByKey("Delete"), GUIManager.GenerateStyle(skin.GetStyle("deleteButton")), GUILayout.Height(64f * screenScale.y), GUILayout.Width(90f * screenScale.x)))
					{
						if (GameContext.InterfaceSoundManager != null)
					        GameContext.InterfaceSoundManager.PlaySound("Click");
						
						// Marks only this slot as pending confirmation and clears any other
						// pending slot, so two rows never both show the confirmation.
						for (int j = 0; j < deleteButtonsState.Length; j++)
							deleteButtonsState[j] = j == i;
					}
				}
				else
				{
					if (GUILayout.Button(Localization.GetValueByKey("AreYouSure"), GUIManager.GenerateStyle(skin.GetStyle("deleteButton")), GUILayout.Height(64f * screenScale.y), GUILayout.Width(90f * screenScale.x)))
					{
						if (GameContext.InterfaceSoundManager != null)
					        GameContext.InterfaceSoundManager.PlaySound("Click");
						
						// Confirming clears the slot's name and stored state; the row then draws
						// as Empty, and its pending flag is cleared once the panel closes.
						PlayerPrefsManager.PlayerNames[i] = string.Empty;
						PlayerPrefsManager.DeleteState(i);
					}
				}
			}
			else
			{			
				// Empty slots are drawn as a button in the disabled style and the click result is
				// not read, so clicking does nothing.
				GUILayout.Button(Localization.GetValueByKey("Empty"), GUIManager.GenerateStyle(skin.GetStyle("disabledButton")), GUILayout.Height(64f * screenScale.y), GUILayout.Width(changePlayerButtonArea.width));
			}
							
			GUILayout.EndHorizontal();

			GUILayout.Space(2f * screenScale.y);
		}
		
		GUILayout.Space(37f * screenScale.y);
		
		GUILayout.BeginHorizontal(GUILayout.Height(64f * screenScale.y));
		
		
		// When all slots hold a name, the new player button is replaced by a notice that does
		// nothing when clicked.
		if(PlayerPrefsManager.PlayerNames.TrueForAll(s => !string.IsNullOrEmpty(s)))
		{
			GUILayout.Button(Localization.GetValueByKey("NoSlotAvailable"), GUIManager.GenerateStyle(skin.GetStyle("disabledButton")), GUILayout.Height(64f * screenScale.y), GUILayout.Width(changePlayerButtonArea.width));
		}
		else
		{
			if (GUILayout.Button(Localization.GetValueByKey("NewPlayer"), GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(64f * screenScale.y), GUILayout.Width(changePlayerButtonArea.width)))
			{
				if(GameContext.InterfaceSoundManager != null)
				    GameContext.InterfaceSoundManager.PlaySound("Click");

				Debug.Log("newPlayerMenuShown = true;");
                // Clearing changePlayerMenuShown lets the new player panel win in OnGUI on the
                // next call.
                newPlayerMenuShown = true;
                changePlayerMenuShown = false;			
			}
		}
		
		GUILayout.EndHorizontal();
		

		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	private void ShowNewPlayerMenu()
	{
		GUILayout.BeginArea(newPlayerBoxPosition);
		GUILayout.Box(string.Empty, GUIManager.GenerateStyle(GUIManager.GenerateStyle(skin.GetStyle("box"))), GUILayout.Height(newPlayerBoxPosition.height));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(newPlayerButtonArea);
		GUILayout.BeginVertical(GUILayout.Width(newPlayerButtonArea.width));
		
		GUILayout.BeginHorizontal();
		
		GUILayout.FlexibleSpace();
		GUILayout.Label(Localization.GetValueByKey("EnterYourName"), GUIManager.GenerateStyle(skin.GetStyle("boldLabelText")));
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		
		GUI.SetNextControlName("textField");
		
		// Carriage returns and line feeds are stripped before the field draws, so an Enter press
		// never leaves a line break in the name.
		playerName = GUILayout.TextField(playerName.Replace("\n", string.Empty).Replace("\r", string.Empty), maxNameLength, GUIManager.GenerateStyle(skin.GetStyle("textField")), GUILayout.Height(64f * screenScale.y), GUILayout.Width(394f * screenScale.x));
		
		// Focus is requested only once per opening; without isTextFieldInFocus the field would
		// grab focus back on every call.
		if(GUI.GetNameOfFocusedControl() != "textField" && !isTextFieldInFocus)
		{
			GUI.FocusControl("textField");
			
			isTextFieldInFocus = true;
		}

		// Cuts playerName to maxNameLength characters if it is longer, e.g. an 11-character value
		// keeps its first 10.
		if(playerName.Length > maxNameLength)
		{
			playerName = playerName.Substring(0, maxNameLength);
		}
		
		GUILayout.Space(20f * screenScale.x);
		
		
		// Confirms either through the Ok button or through Return or keypad Enter pressed while
		// the text field has focus.
		if (GUILayout.Button(Localization.GetValueByKey("Ok"), GUIManager.GenerateStyle(skin.GetStyle("okButton")), GUILayout.Height(64f * screenScale.y), GUILayout.Width(78f * screenScale.x)) || 
		    (GUI.GetNameOfFocusedControl() == "textField"
		    && Event.current.isKey && (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter)
		))
		{			
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");
			
			// An empty name does nothing and the panel stays open.
			if (!string.IsNullOrEmpty(playerName))
			{
				// The slot is chosen before ResumeGame wipes and loads it, and CreateNewPlayer
				// then stores the typed name.
				int playerId = PlayerPrefsManager.FirstAvailableSlot;
	
				isLoading = true;
				
				ResumeGame(true, playerId);
	
				PlayerPrefsManager.CreateNewPlayer(playerName);
			}
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	private void ShowRootMenu()
    {
		GUILayout.BeginArea(boxCurrentPosition);
		GUILayout.Box(string.Empty, GUIManager.GenerateStyle(skin.GetStyle("box")), GUILayout.Height(boxCurrentPosition.height));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(buttonArea);
		GUILayout.BeginVertical(GUILayout.Width(buttonArea.width));
		
		// With no remembered player, the play button opens the new player panel; otherwise it
		// resumes the first slot whose name equals LastPlayerName.
		if (string.IsNullOrEmpty(PlayerPrefsManager.LastPlayerName))
		{
			if (GUILayout.Button(Localization.GetValueByKey("NewGame"), GUIManager.GenerateStyle(skin.GetStyle("playButton")), GUILayout.Height(100f * screenScale.y)))
			{
				if(GameContext.InterfaceSoundManager != null)
			        GameContext.InterfaceSoundManager.PlaySound("Click");
				
                newPlayerMenuShown = true;
			}
			
			// The caption area overlays the lower part of the 100-unit play button, from 60 to 90
			// units down inside the button area.
			GUILayout.BeginArea(new Rect(0, 60 * screenScale.y, buttonArea.width, 30 * screenScale.y));
			GUILayout.Label(Localization.GetValueByKey("ClickHereToStart"), GUIManager.GenerateStyle(skin.GetStyle("smallText")), GUILayout.Width(buttonArea.width));
			GUILayout.EndArea();
		}
		else
		{
			if (GUILayout.Button(Localization.GetValueByKey("ContinueGame"), GUIManager.GenerateStyle(skin.GetStyle("playButton")), GUILayout.Height(100f * screenScale.y)))
			{
				if(GameContext.InterfaceSoundManager != null)
			        GameContext.InterfaceSoundManager.PlaySound("Click");
				
				isLoading = true;
				
				ResumeGame(false, PlayerPrefsManager.PlayerNames.FindIndex(s => s == PlayerPrefsManager.LastPlayerName));
			}
		
			GUILayout.BeginArea(new Rect(0, 60 * screenScale.y, buttonArea.width, 30 * screenScale.y));
			GUILayout.Label(Localization.GetValueByKey("As") + " " + PlayerPrefsManager.LastPlayerName, GUIManager.GenerateStyle(skin.GetStyle("smallText")), GUILayout.Width(buttonArea.width));
			GUILayout.EndArea();
		}
		
		GUILayout.Space(3 * screenScale.y);
		
		if (GUILayout.Button(Localization.GetValueByKey("ChangePlayer"), GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(64f * screenScale.y)))
		{
			if(GameContext.InterfaceSoundManager != null)
			    GameContext.InterfaceSoundManager.PlaySound("Click");
			
			changePlayerMenuShown = true;
		}
		
		GUILayout.Space(3 * screenScale.y);
		
		if (GUILayout.Button(Localization.GetValueByKey("Options"), GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(64f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
			    GameContext.InterfaceSoundManager.PlaySound("Click");
			
			optionsMenuShown = true;
		}
		
		// Same platform test as in Start, so the Exit button appears only where the root box was
		// made taller for it.
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.WindowsWebPlayer && Application.platform != RuntimePlatform.OSXWebPlayer)
		{
			GUILayout.Space(3 * screenScale.y);
			
			if (GUILayout.Button(Localization.GetValueByKey("Exit"), GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(64f * screenScale.y)))
			{
				if(GameContext.InterfaceSoundManager != null)
					GameContext.InterfaceSoundManager.PlaySound("Click");

				Application.Quit();
			}
		}
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Music and voice toggles are written with SaveOptions right away; the fullscreen toggle is
	/// applied to Screen.fullScreen and closes the panel, but SaveOptions is not called for it.
	/// </summary>
	private void ShowOptions()
	{
		
		GUILayout.BeginArea(optionsBoxPosition);
		GUILayout.Box(string.Empty, GUIManager.GenerateStyle(skin.GetStyle("box")), GUILayout.Height(optionsBoxPosition.height));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(optionsButtonArea);
		GUILayout.BeginVertical(GUILayout.Width(buttonArea.width));
			
		// The label shows the current state, so it flips on the next call after a click.
		if (GUILayout.Button(GameContext.IsMusicEnabled ? Localization.GetValueByKey("MusicOn") : Localization.GetValueByKey("MusicOff"), GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(64f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");
			
			GameContext.IsMusicEnabled = !GameContext.IsMusicEnabled;
			
			PlayerPrefsManager.SaveOptions();
		}

		GUILayout.Space(3 * screenScale.y);
		
		if (GUILayout.Button(GameContext.IsVoicesEnabled ? Localization.GetValueByKey("VoicesOn") : Localization.GetValueByKey("VoicesOff"), GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(64f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");
			
			GameContext.IsVoicesEnabled = !GameContext.IsVoicesEnabled;
			
			PlayerPrefsManager.SaveOptions();
		}
		
		GUILayout.Space(3 * screenScale.y);
		
		if (GUILayout.Button(Localization.GetValueByKey("Fullscreen"), GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(64f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");
			
			GameContext.IsFullscreen = !GameContext.IsFullscreen;
			
			Screen.fullScreen = GameContext.IsFullscreen;
			
			optionsMenuShown = false;
		}
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Each language button sets the localization and clears its flag; OnGUI then shows whichever
	/// other panel flag is set, or the root panel if none.
	/// </summary>
	private void ShowLanguageSelectMenu()
	{
		GUILayout.BeginArea(languagesBoxPosition);
		GUILayout.Box(string.Empty, GUIManager.GenerateStyle(skin.GetStyle("box")), GUILayout.Height(languagesBoxPosition.height));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(languagesButtonArea);
		GUILayout.BeginVertical(GUILayout.Width(languagesButtonArea.width));
			
		// The list sits in a scroll view so all the language buttons stay reachable when the box
		// is shorter than the list; scrollPos keeps the offset between calls.
		scrollPos = GUILayout.BeginScrollView(scrollPos);
		GUILayout.Label(Localization.GetValueByKey("SelectYourLanguage"), GUIManager.GenerateStyle(skin.GetStyle("boldLabelText")));

		GUILayout.Space(3 * screenScale.y);

		if(GUILayout.Button("English", GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(50f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");

			Localization.SetLocalization(Localization.Languages.En);
			
			languageSelectMenuShown = false;
		}	

		GUILayout.Space(3 * screenScale.y);

		if(GUILayout.Button("Chinese", GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(50f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");

			Localization.SetLocalization(Localization.Languages.Cn);
			
			languageSelectMenuShown = false;
		}	
		
		if(GUILayout.Button("Русский", GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(50f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");

			Localization.SetLocalization(Localization.Languages.Ru);
			
			languageSelectMenuShown = false;
		}	

		GUILayout.Space(3 * screenScale.y);

		if(GUILayout.Button("French", GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(50f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");

			Localization.SetLocalization(Localization.Languages.Fr);
			
			languageSelectMenuShown = false;
		}	

		GUILayout.Space(3 * screenScale.y);

		if(GUILayout.Button("Italian", GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(50f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");

			Localization.SetLocalization(Localization.Languages.It);
			
			languageSelectMenuShown = false;
		}	

		GUILayout.Space(3 * screenScale.y);

		if(GUILayout.Button("German", GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(50f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");

			Localization.SetLocalization(Localization.Languages.De);
			
			languageSelectMenuShown = false;
		}	

		GUILayout.Space(3 * screenScale.y);

		if(GUILayout.Button("Spanish", GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(50f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");

			Localization.SetLocalization(Localization.Languages.Es);
			
			languageSelectMenuShown = false;
		}	

		GUILayout.Space(3 * screenScale.y);

		if(GUILayout.Button("Japanese", GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(50f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");

			Localization.SetLocalization(Localization.Languages.Jp);
			
			languageSelectMenuShown = false;
		}	

		GUILayout.Space(3 * screenScale.y);

		if(GUILayout.Button("Korean", GUIManager.GenerateStyle(skin.GetStyle("menuButton")), GUILayout.Height(50f * screenScale.y)))
		{   
			if(GameContext.InterfaceSoundManager != null)
				GameContext.InterfaceSoundManager.PlaySound("Click");

			Localization.SetLocalization(Localization.Languages.Kr);
			
			languageSelectMenuShown = false;
		}	

		GUILayout.EndScrollView();

		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
}
