/*
 * Draws the player's treasure collections in an immediate-mode GUI window, grouped under category
 * headings, with a small detail window for one treasure. Show and Hide are static: they flip
 * isShown and the full-screen dark overlay. Start must run before either, because it copies the
 * dark texture into a static field and sizes both windows by GUIManager's aspect ratio multiplier.
 * OnGUI draws the list while isShown, and the detail window after a treasure button is clicked.
 * Update closes the detail window on a pointer press and turns one-finger vertical drags into
 * scrolling, with inertia that fades after release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TreasuresGUI : MonoBehaviour
{
    private const float inertiaDuration = 0.5f;

    public Texture placeHolder;

    public GUISkin skin;

    public GUITexture darkTexture;

    /// <summary>
    /// Static, so Show and Hide can toggle the window without an instance; OnGUI reads it on every
    /// instance.
    /// </summary>
    public static bool isShown = false;

    private static Rect winRect;

    private static Rect winInfoRect;

    /// <summary>
    /// Show and Hide dereference this, so they need Start to have run first.
    /// </summary>
    private static GUITexture staticDarkTexture;

    private Vector2 listScroll = Vector2.zero;

    /// <summary>
    /// Category of the last heading drawn, used to tell when a new heading is needed.
    /// </summary>
    private string currentCategory = string.Empty;

    private bool isTreasureInfoShown;

    private Treasure treasureToShow;

    /// <summary>
    /// Release speed in pixels per second for inertial scrolling; zero means no inertia.
    /// </summary>
    private float scrollVelocity;

    private float timeTouchPhaseEnded;

    #region Properties

    public static Rect GetWindow
    {
        get { return winRect; }
    }

    #endregion Properties

    #region MonoBehaviour implementation

    void Start()
    {
        // The window is 630 by 420 units scaled by the multiplier and centred horizontally: at
        // multiplier 1 on a 1024-wide screen, x = 512 - 315 = 197.
        winRect = new Rect(Screen.width / 2 - 315 * GUIManager.currentAspectRatioMultipler, 75 * GUIManager.currentAspectRatioMultipler, 630 * GUIManager.currentAspectRatioMultipler, 420 * GUIManager.currentAspectRatioMultipler);
        winInfoRect = new Rect(Screen.width / 2 - 200 * GUIManager.currentAspectRatioMultipler, 300 * GUIManager.currentAspectRatioMultipler, 400 * GUIManager.currentAspectRatioMultipler, 100 * GUIManager.currentAspectRatioMultipler);

        staticDarkTexture = darkTexture;
    }

    void OnGUI()
    {
        if (isShown)
        {
            // GUILayout.Window returns the rectangle after any drag, so assigning it back keeps
            // the position across frames.
            winRect = GUILayout.Window(WindowsID.TREASURESWINDOW, winRect, ShowTreasures, string.Empty, GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
        }

        if (isTreasureInfoShown)
        {
            // 61 is a literal id that differs from every id in WindowsID.
            winInfoRect = GUILayout.Window(61, winInfoRect, ShowTreasureInfo, string.Empty, GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
        }
    }

    void Update()
    {
        // A pointer press closes the detail window; the scroll handling below still runs this
        // frame.
        if (isTreasureInfoShown && PointerControl.CheckPointerDown())
        {
            isTreasureInfoShown = false;
            treasureToShow = null;
        }

        if (isShown)
        {
            // Only a single touch scrolls; with zero or several touches, the inertia branch runs
            // instead.
            if (Input.touchCount == 1)
            {
                Touch touch = Input.touches[0];

                if (touch.phase == TouchPhase.Began)
                {
                    // A new touch stops any inertia and returns, so this frame adds no scroll.
                    scrollVelocity = 0;

                    return;
                }

                if (touch.phase == TouchPhase.Canceled)
                {
                    return;
                }

                if (touch.phase == TouchPhase.Moved)
                {
                    // Adds the finger's vertical movement in pixels straight to the scroll offset.
                    listScroll.y += touch.deltaPosition.y;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    // A last-frame move of 20 pixels over 0.016 s gives 1250 px/s; moves under 10
                    // pixels leave the velocity as it was, normally zero since Began.
                    if (Mathf.Abs(touch.deltaPosition.y) >= 10)
                    {
                        scrollVelocity = (int)(touch.deltaPosition.y / touch.deltaTime);
                    }

                    // Release time anchors the fade computed in the inertia branch.
                    timeTouchPhaseEnded = Time.time;
                }
            }
            else if (scrollVelocity != 0)
            {
                // This is the fraction of inertiaDuration elapsed since release. Lerp clamps it to
                // 0..1, so 0.25 s after release gives 0.5, which is half the speed; at 1 it stops.
                float timeDiff = (Time.time - timeTouchPhaseEnded) / inertiaDuration;

                float vel = Mathf.Lerp(scrollVelocity, 0, timeDiff);

                // Multiplying by Time.deltaTime turns pixels per second into this frame's pixel
                // offset.
                listScroll.y += vel * Time.deltaTime;

                if (timeDiff >= 1)
                {
                    scrollVelocity = 0;
                }
            }
        }
    }

    #endregion MonoBehaviour implementation

    #region Methods

    /// <summary>
    /// Stretches the dark overlay over the whole screen at the origin, enables it, and returns
    /// true.
    /// </summary>
    public static bool Show()
    {
        isShown = true;

        staticDarkTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        staticDarkTexture.transform.position = Vector3.zero;
        staticDarkTexture.enabled = true;

        return isShown;
    }

    /// <summary>
    /// Returns true; the detail window's state is left as it was.
    /// </summary>
    public static bool Hide()
    {
        isShown = false;

        staticDarkTexture.enabled = false;

        return !isShown;
    }

    #endregion Methods

    #region Menu

    private void ShowTreasures(int windowID)
    {
        // The window function runs for every GUI event (layout, repaint, input), and each pass
        // must lay out the same headings, so the tracker restarts empty.
        currentCategory = string.Empty;

        GUILayout.Label(Localization.GetValueByKey("TreasureCollection"), GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));

        listScroll = GUILayout.BeginScrollView(listScroll, GUILayout.Height(420 * GUIManager.currentAspectRatioMultipler));

        GUILayout.BeginVertical();

        foreach (var item in GroupTreasuresByCategoryName())
        {
            // A heading is drawn only when the category changes, which relies on
            // GroupTreasuresByCategoryName adding collections one category at a time.
            if (currentCategory != item.Value.CategoryName)
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Button(Chest.TreasuresCatalog.GetCategoryByName(item.Value.CategoryName).DisplayName, GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
                    GUILayout.FlexibleSpace();
                }
                GUILayout.EndHorizontal();

                currentCategory = item.Value.CategoryName;
            }

            GUILayout.BeginHorizontal();

            GUILayout.BeginVertical(GUILayout.Width(winRect.width * 0.3f));
            GUILayout.Label(
                Chest.TreasuresCatalog.GetCollectionByName(item.Key).DisplayName,
                GUIManager.GenerateStyle(skin.GetStyle("normalText")));
            GUILayout.Label(item.Value.CollectionReward.ToString() + " gold coins",
                GUIManager.GenerateStyle(skin.GetStyle("normalText")));
            GUILayout.EndVertical();

            foreach (Treasure t in item.Value.Treasures)
            {
                // Missing images fall back to placeHolder; a click stores the treasure and opens
                // the detail window.
                if (GUILayout.Button(t.Image == null ? placeHolder : t.Image, GUIManager.GenerateStyle(skin.GetStyle("treasureBox")),
                    GUILayout.Width(55 * GUIManager.currentAspectRatioMultipler), GUILayout.Height(55 * GUIManager.currentAspectRatioMultipler)))
                {
                    treasureToShow = t;

                    isTreasureInfoShown = true;
                }
            }

            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();

            GUILayout.Space(5.5f * 2);
        }

        GUILayout.EndVertical();

        GUILayout.EndScrollView();
    }

    /// <summary>
    /// Lists distinct categories in the order the player's collections first name them, reverses
    /// that order, then adds each category's collection keys in sorted order. With collections A
    /// (X), B (Y) and C (X), categories [X, Y] become [Y, X], giving B, then A and C.
    /// </summary>
    private Dictionary<string, TreasureCollection> GroupTreasuresByCategoryName()
    {
        Dictionary<string, TreasureCollection> group = new Dictionary<string, TreasureCollection>();

        List<TreasureCategory> categories = new List<TreasureCategory>();

        foreach (var item in GameContext.Player.Treasures.CollectionsList)
        {
            TreasureCategory category = Chest.TreasuresCatalog.GetCategoryByName(item.Value.CategoryName);

            if (!categories.Contains(category))
            {
                categories.Add(category);
            }
        }

        categories.Reverse();

        foreach (TreasureCategory cat in categories)
        {
            List<string> treasureCollectionList = new List<string>();

            foreach (KeyValuePair<string, TreasureCollection> treasureCollection in GameContext.Player.Treasures.CollectionsList)
            {
                // A null category from an unknown name matches nothing, so its collections are
                // left out.
                if (cat != null && (treasureCollection.Value.CategoryName == cat.Name))
                {
                    treasureCollectionList.Add(treasureCollection.Key);
                }
            }

            treasureCollectionList.Sort();

            foreach (string name in treasureCollectionList)
            {
                // Finds the collection by its Name property instead of the key; First throws
                // InvalidOperationException if no value has that Name.
                TreasureCollection col = GameContext.Player.Treasures.CollectionsList.Values.Where(c => c.Name == name).First();

                group.Add(name, col);
            }
        }

        return group;
    }

    private void ShowTreasureInfo(int id)
    {
        // Keeps the detail window in front of the treasures window it opens over.
        GUI.BringWindowToFront(id);

        GUILayout.BeginHorizontal();
        GUILayout.Label(treasureToShow.Image == null ? placeHolder : treasureToShow.Image, GUIManager.GenerateStyle(skin.GetStyle("treasureBox")));
        GUILayout.BeginVertical();
        GUILayout.Label(treasureToShow.DisplayName, GUIManager.GenerateStyle(skin.GetStyle("boldText")));
        GUILayout.Label(Chest.TreasuresCatalog.GetCollectionByName(treasureToShow.CollectionName).DisplayName + " " + Localization.GetValueByKey("Collection"), GUIManager.GenerateStyle(skin.GetStyle("normalText")));
        GUILayout.Label(Chest.TreasuresCatalog.GetCategoryByName(treasureToShow.CategoryName).DisplayName + " " + Localization.GetValueByKey("Category"), GUIManager.GenerateStyle(skin.GetStyle("normalText")));
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    #endregion Menu
}

/// <summary>
/// Window ids passed to GUILayout.Window; Unity keeps each window's state apart by id, so ids must
/// differ.
/// </summary>
internal class WindowsID
{
    public const int CONTEXTMENU = 1;
    public const int DIALOGWINDOW = 3;
    public const int INVENTORYWINDOW = 4;
    public const int QUESTSWINDOW = 5;
    public const int TREASURESWINDOW = 51;
    public const int HONEYSTONESWINDOW = 71;

    public const int CUTSCENE = 1001;

    public const int POPUP = 100;
}
