/*
 * Shows a dialog with an avatar, a title, scrollable formatted text and action buttons. Callers
 * queue a DialogInfo through PushDialogInfo, and Update applies it, waiting while a cut scene is
 * shown. Show copies the info, locks the message manager and splits the text into plain and italic
 * labels for OnGUI. Choosing a button queues the DialogInfo returned for that action's tag, and a
 * null one hides the window. Update also handles one-finger drag scrolling with inertia.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class DialogInfo
{
	public Texture objectAvatar;
	public String dialogTitle;
	public String dialogText;
    public ActionInfo[] allActions;

    public DialogInfo(Texture avatar, String title, String content, ActionInfo[] actions)
	{
		objectAvatar = avatar;
		dialogTitle = title;
		dialogText = content;
        allActions = actions; 
	}

    /// <summary>
    /// Copies the fields one by one; the action array is shared with the source, not duplicated.
    /// </summary>
    public DialogInfo(DialogInfo info)
    {
        objectAvatar = info.objectAvatar;
        dialogTitle = info.dialogTitle;
        dialogText = info.dialogText;
        allActions = info.allActions;
    }

    /// <summary>
    /// ShowDialog reads allActions without a null check, so any instance that is shown must be
    /// given an action array.
    /// </summary>
    public DialogInfo()	: this (null, String.Empty, String.Empty, null) 
    { }
}

public class DialogWindow : MonoBehaviour
{
	/// <summary>
	/// Text between these tokens becomes an italic label.
	/// </summary>
	private const string iTokenOpen  = "{i}";
	private const string iTokenClose = "{/i}";

    /// <summary>
    /// Placeholders replaced with the player's sold-stone count and gold coins when a dialog is
    /// shown.
    /// </summary>
    private const string getSoldStonesCount = "%%GetSoldStonesCount%%";
    private const string getSoldStonesGoldCoins = "%%GetSoldStonesGoldCoins%%";

	private const float cMinWindowHeight = 10;

	public GUISkin skin;
    public float windowWidth;
    public int dialogWidth;
    public int topDialogOffset;

    public Texture frame;
    public Texture dTex;

    private Vector2 scrollPostion = Vector2.zero;

	/// <summary>
	/// Pending info and its flag; the flag stays set until the info can be applied.
	/// </summary>
	private static DialogInfo dialogInfo2Show = null;
	private static bool updateDialog = false;
	private static ArrayList content = new ArrayList();
	private static bool isShown = false;
	private static DialogInfo dialogInfo = null;
	private static Rect winRect = new Rect();

	protected void Start()
	{
		// Centres the window horizontally at topDialogOffset below the top; GUILayout grows the
		// small starting height to fit.
		winRect = new Rect ((float)(0.5 * Screen.width - dialogWidth * GUIManager.currentAspectRatioMultipler/2), topDialogOffset * GUIManager.currentAspectRatioMultipler, dialogWidth * GUIManager.currentAspectRatioMultipler, cMinWindowHeight * GUIManager.currentAspectRatioMultipler);
	}

	protected void OnGUI()
	{
		if (isShown)
		{
            winRect = GUILayout.Window(WindowsID.DIALOGWINDOW, winRect, ShowDialog, string.Empty, GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
		}
	}
	
	protected void Update()
	{
		UpdateDialogWindow ();
        if (isShown)
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.touches[0];
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        scrollVelocity = 0;
                        break;
                    case TouchPhase.Stationary:
                        break;
                    case TouchPhase.Moved:
                        scrollPostion.y += touch.deltaPosition.y;
                        break;
                    case TouchPhase.Ended:
                        // A release whose last frame moved at least 10 pixels starts inertia; a
                        // move of 20 pixels over 0.02 seconds gives 1000 pixels per second.
                        if (Mathf.Abs(touch.deltaPosition.y) >= cMinWindowHeight)
                        {
                            scrollVelocity = (int)(touch.deltaPosition.y / touch.deltaTime);
                        }
                        timeTouchPhaseEnded = Time.time;
                        break;
                }
            }
            else
            {
                // Velocity fades linearly to zero over inertiaDuration, where t reaches 1.
                if (scrollVelocity != 0.0f)
                {
                    // slow down over time
                    float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
                    // With a starting velocity of 1000, halfway through inertiaDuration this frame
                    // scrolls at 500 pixels per second.
                    float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
                    scrollPostion.y += frameVelocity * Time.deltaTime;

                    // after N seconds, we've stopped
                    if (t >= 1)
                        scrollVelocity = 0.0f;
                }
            }
        }
	}

    const float inertiaDuration = 0.5F;
    private int oldButtonsCount = 0;
    private float scrollVelocity;
    private float timeTouchPhaseEnded;

	public static void PushDialogInfo(DialogInfo info)
	{
		dialogInfo2Show = info;
		updateDialog = true;
	}
	
	public static bool IsShown() { return isShown;}

	public static Rect GetWinRect() { return winRect; }

	private static void UpdateDialogWindow()
	{
		if (!updateDialog)
		{
			return;
		}
		
		if (dialogInfo2Show == null)
		{
			Hide ();
			updateDialog = false;
		}
		else if (!CutScene.IsShown)
		{
			// While a cut scene is shown, the info stays queued and is retried on each Update.
			Show (dialogInfo2Show);
			updateDialog = false;
		}
	}

	private static void Show(DialogInfo info)
	{
		// The lock lasts until Hide; the text is parsed now, so placeholder values are fixed at
		// this moment.
		GameContext.MessageManager.isLocked = true;

		dialogInfo = new DialogInfo (info);
		// ParseLabels only appends, so the previous labels are cleared first.
		content.Clear ();
		ParseLabels (dialogInfo.dialogText);
		isShown = true;
	}

	
	private static void Hide() 
	{
		isShown = false;
		GameContext.MessageManager.isLocked = false;
	}

	private static void ParseLabels(string text)
	{
		// Tabs are removed, line breaks become spaces and runs of whitespace collapse, so only {n}
		// tokens produce line breaks.
		Regex rgx = new Regex("[\\t]+");
		String newText = rgx.Replace(text, String.Empty);
		rgx = new Regex("\\n");
		newText = rgx.Replace (newText, " ");
		rgx = new Regex("\\s{2,}");
		newText = rgx.Replace (newText, " ").Trim ();

        // The form with a trailing space is replaced first, so a break does not leave a leading
        // space on the next line.
        newText = newText.Replace("{n} ", "\n");
        newText = newText.Replace("{n}", "\n");
        newText = newText.Replace(getSoldStonesCount, GameContext.Player.GetSoldStonesCount.ToString());
        newText = newText.Replace(getSoldStonesGoldCoins, GameContext.Player.GetSoldStonesGoldCoins.ToString());

		int labelBegin = 0;
		int labelEnd = 0;
		// Example: Hello{n}{n}{i}aside{/i} end yields plain "Hello" plus one line break, italic
		// "aside", and plain " end".
		while((labelBegin = newText.IndexOf(iTokenOpen)) >= 0)
		{
			if(labelBegin > 0)
			{
				//if contents a line with lack of characters that line break into two, we mast concatenate them
				if (labelBegin >= 2)
				{
					// Two line breaks just before an italic part are reduced to one.
					if (newText[labelBegin - 1] == newText[labelBegin - 2] && newText[labelBegin - 1] == '\n')
					{
						newText = newText.Remove(labelBegin - 2, 1);
						labelBegin--;
					}
				}	
				content.Add(new DialogLabel(newText.Substring(0, labelBegin), false));
			}
			newText = newText.Remove(0, labelBegin + iTokenOpen.Length);
			labelEnd = newText.IndexOf(iTokenClose);
			// An opening token with no closing one is dropped and the loop looks for the next
			// opening token; leftover text becomes a plain label.
			if(labelEnd >= 0)
			{
				content.Add(new DialogLabel(newText.Substring(0, labelEnd), true));
				newText = newText.Remove(0, labelEnd + iTokenClose.Length);
				
				// At least three characters must remain for a doubled line break after an italic
				// part to be reduced.
				if (newText.Length > 2)
				{
					if (newText[0] == newText[1] && newText[0] == '\n')
					{
						newText = newText.Remove(0, 1);
					}
				}			
			}
		}
		if (newText.Length > 0) 
		{
			content.Add(new DialogLabel(newText, false));
		}
	}

	void ShowDialog(int windowID)
	{
		GUI.BringWindowToFront (windowID);
        GUI.skin = skin;
		GUILayout.BeginVertical ();
        GUILayout.BeginHorizontal();
        GUILayout.Box(dialogInfo.objectAvatar, GUIManager.GenerateStyle(skin.GetStyle("transparentBox")), new GUILayoutOption[] { GUILayout.Width(200 * GUIManager.currentAspectRatioMultipler), GUILayout.Height(200 * GUIManager.currentAspectRatioMultipler) });

        //drawing frame near avatar
        if (dialogInfo.objectAvatar != null)
        {
            GUILayout.BeginArea(new Rect(GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")).padding.left, GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")).padding.top,
                dialogInfo.objectAvatar.width * GUIManager.currentAspectRatioMultipler + 1 , dialogInfo.objectAvatar.height * GUIManager.currentAspectRatioMultipler + 1));
            GUILayout.Box(frame, GUIManager.GenerateStyle(skin.GetStyle("transparentBox")));
            GUILayout.EndArea();
        }

        GUILayout.BeginVertical();
        GUILayout.Label(dialogInfo.dialogTitle, GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
        
        scrollPostion = GUILayout.BeginScrollView(scrollPostion, GUILayout.Height(250 * GUIManager.currentAspectRatioMultipler), GUILayout.Width(452 * GUIManager.currentAspectRatioMultipler));
        
		foreach (DialogLabel item in content) 
		{
            GUILayout.Label(item.label, item.isItalic ? GUIManager.GenerateStyle(skin.GetStyle("italicText")) : GUIManager.GenerateStyle(skin.GetStyle("normalText")));
		}
        
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();//end of horisontal (avatar and text area)

        // When the number of buttons changes, the height is reset to 389 scaled units so the
        // layout fits the new button list.
        if (oldButtonsCount != dialogInfo.allActions.Count())
        {
            oldButtonsCount = dialogInfo.allActions.Count();
            winRect.height = 389 * GUIManager.currentAspectRatioMultipler;
        }

		for (int i = 0; i < dialogInfo.allActions.Length; ++i)
		{
            if (GUILayout.Button(dialogInfo.allActions[i].actionTitle, GUIManager.GenerateStyle(skin.GetStyle("button"))))
			{
                if (GameContext.InterfaceSoundManager != null)
                {
                    GameContext.InterfaceSoundManager.PlaySound("Click");
                }

                // The result is only queued; Update applies it on the next frame and hides the
                // window if it is null.
                PushDialogInfo(GameContext.ActiveObjectsManager.ProcessTransition(dialogInfo.allActions[i].actionTag));
			}
		}
		GUILayout.EndVertical ();
	}

	/// <summary>
	/// One run of dialog text with its style.
	/// </summary>
	public class DialogLabel
	{
		public string label;
		public bool isItalic;
		public DialogLabel(string _label, bool _isItalic)
		{
			label = _label;
			isItalic = _isItalic;
		}
	}
}
