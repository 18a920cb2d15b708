/*
 * Draws the player's inventory as a modal grid using Unity's immediate-mode GUI, shown only while
 * a static flag is set. Show and Hide set that flag and switch a full-screen darkening texture, so
 * other code can open or close the inventory without holding a reference. OnGUI opens a draggable
 * window whose callback lays out inventory items, then honeystone variations, in rows of five
 * buttons. It pads the grid with translucent empty cells. Pressing a cell opens or hides the
 * context menu, and Update scrolls the grid from touch drags. Start must run before Show or Hide,
 * because they use the static texture copy it sets.
 */
using UnityEngine;
using System.Linq;

public class InventoryGUI : MonoBehaviour
{
    /// <summary>
    /// Copied into a static field in Start so that the static Show and Hide can reach it.
    /// </summary>
    public GUITexture darkTexture;
    public GUISkin skin;

    /// <summary>
    /// Shared by every instance; it gates both drawing in OnGUI and touch scrolling in Update.
    /// </summary>
    static bool isShown = false;
    /// <summary>
    /// Seeded from GUIManager.InventoryRect in Start, then reassigned from GUILayout.Window on
    /// every OnGUI, so a dragged window keeps its position and GetWindow reports it.
    /// </summary>
    static Rect winRect;
    Rect countRect;
    static GUITexture staticDarkTexture;
    /// <summary>
    /// Written by touch scrolling in Update and read by the scroll view. Hide does not reset it, so
    /// the scroll position survives closing and reopening.
    /// </summary>
    static Vector2 scrollVector = Vector2.zero;
    /// <summary>
    /// Grid counters: columns used in the open row, rows opened, and whether the last row has been
    /// closed. ShowInventory resets all three at its start.
    /// </summary>
    static int columnCount = 0;
    static int rowCount = 0;
    static bool isRowFinished = true;

    public static bool IsShown
    {
        get { return isShown; }
    }

    public static Rect GetWindow
    {
        get { return winRect; }
    }

	// Use this for initialization
	void Start ()
    {
        winRect = GUIManager.InventoryRect;
        staticDarkTexture = darkTexture;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (isShown && Input.touches.Length > 0)
        {
            Touch activeTouch = Input.touches[0];
            // Only a moving first touch inside the window scrolls; touches that begin outside are
            // ignored even if they slide in.
            // The touch y grows upward and the window's downward, so it is flipped for the test.
            if (winRect.Contains(new Vector2(activeTouch.position.x, Screen.height - activeTouch.position.y)) && activeTouch.phase == TouchPhase.Moved)
            {
                // A finger moving up gives a positive delta and raises the scroll offset, so the
                // content follows the finger.
                scrollVector.y += activeTouch.deltaPosition.y;
            }
        }
	}

    public static bool Show()
    {
        isShown = true;
        // The overlay is resized to the current screen on every Show, with its transform at the
        // origin, so it covers the whole screen after a resolution change.
        staticDarkTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        staticDarkTexture.transform.position = Vector3.zero;
        staticDarkTexture.enabled = true;
        return isShown;
    }

    public static bool Hide()
    {
        isShown = false;
        staticDarkTexture.enabled = false;
        return isShown;
    }

    /// <summary>
    /// Flips only the flag and leaves the dark texture as it was.
    /// </summary>
    public static bool ChangeState()
    {
        isShown = !isShown;
        return isShown;
    }

    void OnGUI()
    {
        if (isShown)
        {
            // The title is empty because ShowInventory draws its own localized title inside the
            // window.
            winRect = GUILayout.Window(WindowsID.INVENTORYWINDOW, winRect, ShowInventory, string.Empty, GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
            // The gold box sits 10 scaled units under the window, at the same width and 70 units
            // tall. Every offset is multiplied by currentAspectRatioMultipler.
            GUILayout.BeginArea(new Rect(winRect.x, winRect.yMax + 10 * GUIManager.currentAspectRatioMultipler, winRect.width, 70 * GUIManager.currentAspectRatioMultipler));
            GUILayout.Box(string.Format(Localization.GetValueByKey("GoldCoinsInventory") + " {0}", GameContext.Player.GoldCoins), GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
            GUILayout.EndArea();
        }
    }

    void ShowInventory(int windowID)
    {
        // OnGUI can invoke this callback more than once per frame (layout, then repaint), and each
        // pass must emit the same begin/end sequence. The counters therefore restart here.
        columnCount = 0;
        rowCount = 0;
        isRowFinished = true;

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        GUILayout.Label(Localization.GetValueByKey("YourInventory"), GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginVertical();
        scrollVector = GUILayout.BeginScrollView(scrollVector, GUILayout.Height(385 * GUIManager.currentAspectRatioMultipler));

        // A row opens when columnCount is 0 and closes after the fifth cell. For example, seven
        // items give one full row plus an open row with columnCount 2, which the padding below
        // finishes.
        foreach (IInventoryObject itemObject in GameContext.Player.Inventory)
        {
            if (columnCount == 0)
            {
                GUILayout.BeginHorizontal(GUILayout.Height(110 * GUIManager.currentAspectRatioMultipler));
                isRowFinished = false;
                rowCount++;
            }
            columnCount++;
            if (GUILayout.Button(itemObject.ItemImage, GUIManager.GenerateStyle(skin.GetStyle("invetoryItem")), GUILayout.Width(110 * GUIManager.currentAspectRatioMultipler), GUILayout.Height(110 * GUIManager.currentAspectRatioMultipler)))
            {
                InventoryInteractionObject actionObject = new InventoryInteractionObject(itemObject.ItemKey);

                // An empty action XML means the item offers no actions, so any open menu is hidden
                // instead of showing an empty one.
                if (!string.IsNullOrEmpty(actionObject.GetXml()))
                {
                    ContextMenu.Show(actionObject, PointerControl.GetPointerPosition());
                }
                else
                {
                    ContextMenu.Hide();
                }
                if (DebugEngine.ShowCommonLogs)
                {
                    Debug.Log(itemObject.ActionTag.ToString());
                }
            }

            // The count badge covers the right half of the button, 30 units high. At multiplier 1,
            // a button spanning x 0–110 gets a badge at x 55 that is 55 wide.
            countRect = GUILayoutUtility.GetLastRect();
            countRect = new Rect(countRect.xMax - 55 * GUIManager.currentAspectRatioMultipler, countRect.y, countRect.width / 2, 30 * GUIManager.currentAspectRatioMultipler);
            // Single items carry no badge.
            if (itemObject.Count > 1)
            {
                // The badge is drawn at 70% alpha, then the alpha is set back to fully opaque for
                // the following cells.
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.7f);
                GUI.Box(countRect, itemObject.Count.ToString(), GUIManager.GenerateStyle(skin.GetStyle("invetoryItem")));
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
            }

            if (columnCount >= 5)
            {
                columnCount = 0;
                GUILayout.EndHorizontal();
                isRowFinished = true;
            }
        }

        // Honeystones continue the same grid and counters, so they can share a row with the last
        // items. Unlike the inventory items, only variations with a count above zero get a cell.
        foreach (var honeystone in GameContext.Player.Honeystones.InventoryHoneystonesList)
        {
            foreach (IInventoryObject itemObject in honeystone.Value.Variations)
            {
                if (itemObject.Count > 0)
                {
                    if (columnCount == 0)
                    {
                        GUILayout.BeginHorizontal(GUILayout.Height(110 * GUIManager.currentAspectRatioMultipler));
                        isRowFinished = false;
                        rowCount++;
                    }
                    columnCount++;
                    if (GUILayout.Button(itemObject.ItemImage, GUIManager.GenerateStyle(skin.GetStyle("invetoryItem")), GUILayout.Width(110 * GUIManager.currentAspectRatioMultipler), GUILayout.Height(110 * GUIManager.currentAspectRatioMultipler)))
                    {
                        // Honeystones use their own interaction object but the same context-menu
                        // handling as items.
                        HoneystoneInteractionObject actionObject = new HoneystoneInteractionObject(itemObject.ItemKey);

                        if (!string.IsNullOrEmpty(actionObject.GetXml()))
                        {
                            ContextMenu.Show(actionObject, PointerControl.GetPointerPosition());
                        }
                        else
                        {
                            ContextMenu.Hide();
                        }
                        if (DebugEngine.ShowCommonLogs)
                        {
                            Debug.Log(itemObject.ActionTag.ToString());
                        }
                    }

                    countRect = GUILayoutUtility.GetLastRect();
                    countRect = new Rect(countRect.xMax - 55 * GUIManager.currentAspectRatioMultipler, countRect.y, countRect.width / 2, 30 * GUIManager.currentAspectRatioMultipler);
                    if (itemObject.Count > 1)
                    {
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.7f);
                        GUI.Box(countRect, itemObject.Count.ToString(), GUIManager.GenerateStyle(skin.GetStyle("invetoryItem")));
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
                    }

                    if (columnCount >= 5)
                    {
                        columnCount = 0;
                        GUILayout.EndHorizontal();
                        isRowFinished = true;
                    }
                }
            }
        }

        // Fills the open row with 5 − columnCount translucent blanks. In the seven-item example,
        // that is three blanks after items six and seven.
        if (!isRowFinished)
        {
            for (int i = 0; i < (5 - columnCount); i++)
            {
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
                GUILayout.Box(string.Empty, GUIManager.GenerateStyle(skin.GetStyle("invetoryItem")), GUILayout.Width(110 * GUIManager.currentAspectRatioMultipler));
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
            }
            GUILayout.EndHorizontal();
        }

        // Pads the grid to at least three rows. An empty inventory leaves isRowFinished true and
        // rowCount 0, giving three full blank rows.
        if (rowCount < 3)
        {
            // Reset so that every filler row holds five blanks.
            columnCount = 0;
            for (int i = 0; i < (3 - rowCount); i++)
            {
                GUILayout.BeginHorizontal(GUILayout.Height(110 * GUIManager.currentAspectRatioMultipler));
                for (int ii = 0; ii < (5 - columnCount); ii++)
                {
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
                    GUILayout.Box(string.Empty, GUIManager.GenerateStyle(skin.GetStyle("invetoryItem")), GUILayout.Width(110 * GUIManager.currentAspectRatioMultipler));
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
                }
                GUILayout.EndHorizontal();
            }
        }

        GUILayout.EndScrollView();
        GUILayout.EndVertical();
    }
}
