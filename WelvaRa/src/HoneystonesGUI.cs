/*
 * Draws the honeystones window: a grid of each honeystone kind with its count, a pet bear image,
 * and a tube gauge that fills as honeystoneValue climbs toward the total honeystone count. Show
 * totals the counts and turns on a full-screen darkening overlay, Hide turns it off, and OnGUI
 * draws the window only while isShown is set. While shown, a coroutine raises honeystoneValue one
 * step per 0.1 s until it reaches the total. The rect is exposed through GetWindow for HUDMenu's
 * click test, and HUDMenu resets honeystoneValue when it closes the windows.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

internal class HoneystonesGUI : MonoBehaviour
{
    /// <summary>
    /// Number of honeystone entries stacked in one column before the grid starts the next column.
    /// </summary>
    private const int maxRowCount = 4;
    
    public GUISkin              skin;
    public Texture              petBear;
    public Texture              tube;
    public Texture              bar;
    public Texture              reflection;
    public Texture              tubeBottom;
    public GUITexture           darkTexture;

    /// <summary>
    /// Static so the static Show, Hide and GetWindow work without an instance; Start must have run
    /// to set the overlay texture and rect.
    /// </summary>
    static public  bool         isShown                = false;
    static private GUITexture   staticDarkTexture;

	static private Rect         winRect;
    /// <summary>
    /// tubeRect and pos place the tube bottom and the gauge bar inside the window, scaled by the
    /// aspect multiplier like the other sizes.
    /// </summary>
    private Rect                tubeRect;
    private Vector2             pos;

    /// <summary>
    /// Current gauge level; only the fill coroutine raises it and HUDMenu.CloseAll sets it back to
    /// 0.
    /// </summary>
    public static  int          honeystoneValue;
    private bool                isFilling;

    public static  Rect         GetWindow
    {
        get
        {
            return winRect;
        }
    }

    void Start ()
	{
		staticDarkTexture = darkTexture;
        // The window is 652 wide and starts half of that left of the screen centre, so it is
        // horizontally centred at any multiplier.
        winRect = new Rect(Screen.width / 2f - 326f * GUIManager.currentAspectRatioMultipler, 145f * GUIManager.currentAspectRatioMultipler, 652f * GUIManager.currentAspectRatioMultipler, 378f * GUIManager.currentAspectRatioMultipler);
        tubeRect = new Rect(403f * GUIManager.currentAspectRatioMultipler, 306f * GUIManager.currentAspectRatioMultipler, 652f * GUIManager.currentAspectRatioMultipler, 378f * GUIManager.currentAspectRatioMultipler);
        pos = new Vector2(440f * GUIManager.currentAspectRatioMultipler, 310f * GUIManager.currentAspectRatioMultipler);
    }

    /// <summary>
    /// Sum of every honeystone's Count(), recomputed only on Show; it is the level the gauge fills
    /// to.
    /// </summary>
    static private int honeystonesCount;

    static public bool Show()
    {
        honeystonesCount = 0;
        foreach (Honeystone honeystone in GameContext.Player.Honeystones.HoneystonesList.Values)
        {
            honeystonesCount += honeystone.Count();
        }
        
        isShown = true;
		staticDarkTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        staticDarkTexture.transform.position = Vector3.zero;
        staticDarkTexture.enabled = true;
        return isShown;
    }

    static public bool Hide()
    {
        isShown = false;
        staticDarkTexture.enabled = false;
        return isShown;
    }

    void OnGUI()
    {
        if (isShown)
        {
            GUI.skin = skin;
            // GUILayout.Window returns the rect after layout, so it is stored back for the next
            // frame and for HUDMenu's outside-click test.
            winRect = GUILayout.Window(WindowsID.HONEYSTONESWINDOW, winRect, ShowHoneystones, "", GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));

            // One fill loop at a time, so the gauge rises one step per 0.1 s.
            if (!isFilling)
            {
                StartCoroutine(IncreaseHoneystoneValue());
            }
        }
    }
    
    void ShowHoneystones(int windowID)
    {
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical(GUILayout.Width(100f * GUIManager.currentAspectRatioMultipler));
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.GetValueByKey("HoneystonesFound"), GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
        GUILayout.EndHorizontal();

        // The enumerator is advanced by hand in step with counter, so the loop runs exactly
        // HoneystonesList.Count times.
        var honeystoneValues = GameContext.Player.Honeystones.HoneystonesList.Values.GetEnumerator();

        GUILayout.BeginHorizontal();
        // Opens a column on every multiple of 4 and closes it after the fourth entry or the last
        // one.
        for (int counter = 0; counter < GameContext.Player.Honeystones.HoneystonesList.Count; counter++)
        {
            honeystoneValues.MoveNext();

            if (counter % maxRowCount == 0)
            {
                GUILayout.BeginVertical(GUILayout.Width(120f * GUIManager.currentAspectRatioMultipler));
            }

            GUILayout.BeginHorizontal();

            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.Label(honeystoneValues.Current.Image,
                GUILayout.Width(50f * GUIManager.currentAspectRatioMultipler), GUILayout.Height(50f * GUIManager.currentAspectRatioMultipler));
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.Label(honeystoneValues.Current.Count() + " " + honeystoneValues.Current.DisplayName, GUIManager.GenerateStyle(skin.GetStyle("honeystoneText")),
                GUILayout.Width(120f * GUIManager.currentAspectRatioMultipler));
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();

            // With 6 entries, the first column holds counters 0 to 3 and closes at 3; the second
            // opens at 4 and closes at 5 as the last entry. An empty list opens and closes no
            // column, so Begin and End calls stay balanced.
            if (counter % maxRowCount == maxRowCount - 1 || counter == GameContext.Player.Honeystones.HoneystonesList.Count - 1)
            {
                GUILayout.EndVertical();
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        GUILayout.BeginVertical(GUILayout.Width(petBear.width * GUIManager.currentAspectRatioMultipler));
        GUILayout.Label(petBear, GUILayout.Width(petBear.width * GUIManager.currentAspectRatioMultipler), GUILayout.Height(petBear.height * GUIManager.currentAspectRatioMultipler));
        GUILayout.BeginArea(new Rect(winRect.width - petBear.width * GUIManager.currentAspectRatioMultipler - 45 * GUIManager.currentAspectRatioMultipler, 25 * GUIManager.currentAspectRatioMultipler, tube.width * GUIManager.currentAspectRatioMultipler, tube.height * GUIManager.currentAspectRatioMultipler));
        GUILayout.Label(tube);
        GUILayout.EndArea();

        // Height is the bar height times 2·atan(v/100)/π: 0 at v = 0, half the bar at v = 100,
        // about 0.7 at v = 200, and never quite full.
        float height = bar.height * GUIManager.currentAspectRatioMultipler * 2f * Mathf.Atan(((float)honeystoneValue)/100) / Mathf.PI;
        // The top edge is pos.y minus height, so the bar grows upward from a fixed bottom.
        GUILayout.BeginArea(new Rect(pos.x + 1f * GUIManager.currentAspectRatioMultipler, pos.y-height + 25f * GUIManager.currentAspectRatioMultipler, bar.width * GUIManager.currentAspectRatioMultipler, height));
        GUILayout.Box(bar, GUIManager.GenerateStyle(skin.GetStyle("transparentBox")));
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(new Rect(tubeRect.x + 38f * GUIManager.currentAspectRatioMultipler, tubeRect.y-259f * GUIManager.currentAspectRatioMultipler, reflection.width * GUIManager.currentAspectRatioMultipler, reflection.height * GUIManager.currentAspectRatioMultipler)));
        GUILayout.Label(reflection);
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(tubeRect.x, tubeRect.y, tubeBottom.width * GUIManager.currentAspectRatioMultipler, tubeBottom.height * GUIManager.currentAspectRatioMultipler));
        GUILayout.Label(tubeBottom);
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(winRect.width - 175f * GUIManager.currentAspectRatioMultipler, 270f * GUIManager.currentAspectRatioMultipler, 40f * GUIManager.currentAspectRatioMultipler, 50f * GUIManager.currentAspectRatioMultipler));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(GameContext.Player.PlayerHoneystonesSkill.ToString(), GUIManager.GenerateStyle(skin.GetStyle("boldText")));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
        GUILayout.EndVertical();

        GUILayout.EndHorizontal();

    }
    
    /// <summary>
    /// Sets isFilling before the first wait so OnGUI starts no second loop; when honeystoneValue
    /// already meets the total, it ends at once and clears the flag.
    /// </summary>
    IEnumerator IncreaseHoneystoneValue()
    {
        isFilling = true;
        while(honeystoneValue < honeystonesCount)
        {
            honeystoneValue++;
            yield return new WaitForSeconds(0.1f);
        }
        isFilling = false;

    }
}
