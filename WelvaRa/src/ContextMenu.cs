/*
 * Shows a pop-up list of actions beside a clicked object and turns a chosen action into a dialog.
 * Show fills the shared static action list and flags a fresh layout. The next OnGUI places an
 * arrow and a window on whichever side has room, then draws them each frame until Hide. Pressing a
 * button hands that action's tag to the dialog window and closes the menu. All menu state is
 * static, so every instance shares it.
 */
using System;

using UnityEngine;

/// <summary>
/// Pairs a button title with a tag that ListButtons later passes on; ToString calls the tag's
/// ToString, so it needs a non-null tag.
/// </summary>
public class ActionInfo
{
    public string actionTitle;
    public System.Object actionTag;

    public ActionInfo(string title, System.Object id) {
        actionTitle = title; 
        actionTag = id;
    }

    public override string ToString()
    {
        return "action: " + actionTitle + " id: " + actionTag.ToString();
    }
}

public class ContextMenu : MonoBehaviour
{
    private const float cMinWindowHeight = 10; 
    
    public GUISkin skin;
    public float windowWidth;
    public Texture leftArrow;
    public Texture rightArrow;
    public int windowBorderSize;

    private static ActionInfo[] allActions = null;
    private static bool isShown = false;
    private static bool isJustStarted = true;
    /// <summary>
    /// The menu opens only if the target yields at least one action; otherwise it closes.
    /// isJustStarted forces the layout to be recomputed on the next OnGUI.
    /// </summary>
    public static void Show(InteractionObject target, Vector3 position)
    {
        targetPosition = position;
        allActions = GameContext.ActiveObjectsManager.InteractSelectedObject(target);
        if(allActions != null && allActions.Length > 0)
        {
            isJustStarted = true;
            isShown = true;
        }
        else
        {
            Hide();
        }
    }
    
    public static bool IsShown() { return isShown; }
    public static void Hide() 
    { 
        isShown = false; 
        isRecalculated = false;
        offset = 0;
    }
    public static Rect GetWinRect() { return winRect; }

    private static Rect winRect = new Rect();
    private static Vector3 targetPosition = new Vector3();

    private Vector2 arrowSize;
    private Rect arrowRect;
    private Texture currentArrow;
    private float footerHeight;
    private static float offset = 0;
    private static bool isRecalculated = false;
    void Start()
    {
        // Converts footerSize from the 768-pixel reference height to screen pixels; on a screen
        // 1536 pixels high, a footer of 100 becomes 200.
        footerHeight = Camera.main.GetComponent<CameraBorders>().footerSize * (Screen.height / 768f);

        arrowSize = new Vector2(leftArrow.width * GUIManager.currentAspectRatioMultipler, leftArrow.height * GUIManager.currentAspectRatioMultipler);
    }

    void OnGUI()
    {
        if (isJustStarted && isShown)
        {
            // targetPosition uses bottom-up screen y, so botSpace is the room between the target
            // and the footer, while GUI rects flip y with Screen.height.
            float rightSpace = Screen.width - targetPosition.x;
            float botSpace = targetPosition.y - footerHeight;
            // Estimated height: the window's vertical padding plus one button's margin, padding
            // and line height per action.
            float winHeight = GUIManager.GenerateStyle(skin.GetStyle("window")).padding.top + GUIManager.GenerateStyle(skin.GetStyle("window")).padding.bottom +
		                                                (GUIManager.GenerateStyle(skin.GetStyle("button")).margin.bottom + 
		                                                    GUIManager.GenerateStyle(skin.GetStyle("button")).padding.top +
		                                                    GUIManager.GenerateStyle(skin.GetStyle("button")).padding.bottom +
		                                                    GUIManager.GenerateStyle(skin.GetStyle("button")).lineHeight)
		                                                * allActions.Length;
            // pos packs three values: x is the arrow's x, y is the window's x, and z is the
            // window's GUI top.
            Vector3 pos = new Vector3();
            // With room on the right for two arrow widths and the window, the arrow points left
            // from the target and the window overlaps it by windowBorderSize; otherwise both sit
            // to the target's left.
            if (rightSpace > (arrowSize.x * 2 + windowWidth * GUIManager.currentAspectRatioMultipler))
            {
                pos.x = targetPosition.x;
                pos.y = pos.x + arrowSize.x - windowBorderSize;
                currentArrow = leftArrow;
            }
            else
            {
                pos.x = targetPosition.x - arrowSize.x;
                pos.y = pos.x - windowWidth * GUIManager.currentAspectRatioMultipler + windowBorderSize;
                currentArrow = rightArrow;
            }
            if (botSpace > winHeight)
            {
                pos.z = Screen.height - (targetPosition.y + arrowSize.y / 2) - arrowSize.y;
            }
            else
            {
                pos.z = Screen.height - targetPosition.y - winHeight + arrowSize.y * 2;
            }
            float moving = 0;
            // Targets within 1.5 arrow heights of the footer shift the arrow and window up by 1.5
            // arrow heights, and targets that close to the top shift them down.
            if (botSpace < arrowSize.y * 1.5f)
                moving = -1.5f * arrowSize.y;
            else if ((Screen.height - (botSpace + footerHeight)) < arrowSize.y * 1.5f)
                moving = 1.5f * arrowSize.y;

            arrowRect = new Rect(pos.x , Screen.height - (targetPosition.y + arrowSize.y / 2) + moving, arrowSize.x, arrowSize.y);
            // Only the minimum height is requested; GUILayout.Window grows the rect to fit the
            // buttons.
            winRect = new Rect(pos.y, pos.z + moving, windowWidth * GUIManager.currentAspectRatioMultipler, cMinWindowHeight * GUIManager.currentAspectRatioMultipler);
            isJustStarted = false;
        }
        if (isShown)
        {
            arrowRect = GUI.Window(2, arrowRect, DrawArrow, currentArrow, GUIManager.GenerateStyle(skin.GetStyle("transparentBox")));
            winRect = GUILayout.Window(WindowsID.CONTEXTMENU, winRect, ListButtons, string.Empty, GUIManager.GenerateStyle(skin.GetStyle("window")));
            //if the window size doesn't fit into the screen space, we'll try to draw it out of the screen with some offset
            if (winRect.width - windowWidth * GUIManager.currentAspectRatioMultipler > 0.0001f && !isRecalculated && (Screen.width - targetPosition.x) <= arrowSize.x * 2 + windowWidth * GUIManager.currentAspectRatioMultipler)
            {
                // If the laid-out width is 230 against a requested 200, the window moves 30 left;
                // isRecalculated limits this to once per opening.
                offset = winRect.width - windowWidth * GUIManager.currentAspectRatioMultipler;
                winRect.x -= offset;
                isRecalculated = true;
            }
        }
    }

    void DrawArrow(int windowID)
    {
        GUI.BringWindowToFront(windowID);
    }

    void ListButtons(int windowID)
    {
        GUI.BringWindowToFront(windowID);
		
		for (int i = 0; i < allActions.Length; ++i)
		{
			if (GUILayout.Button(allActions[i].actionTitle, GUIManager.GenerateStyle(skin.GetStyle("button"))))
			{                
                // No click sound plays while a HUD window is shown.
                if (GameContext.InterfaceSoundManager != null && !HUDMenu.isHUDWindowShown)
                {
                    GameContext.InterfaceSoundManager.PlaySound("Click");
                }

                // The tag is cast with as, so a tag of any other type reaches StartDialogue as
                // null.
                DialogWindow.PushDialogInfo(GameContext.ActiveObjectsManager.StartDialogue(allActions[i].actionTag as WelvaRa.Engine.Xml.Entities.Dialogs.DialogMenuItem));
                Hide();
			}
		}
	}
}
