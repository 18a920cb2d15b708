using UnityEngine;

/// <summary>
/// Exit button of Beechinko: a tap shows the score summary, and its Ok leaves for the location the
/// game was opened from.
/// </summary>
public class ExitBeechinko : MonoBehaviour
{
    /// <summary>
    /// True while the summary shows; the Manager and the Instructions button stop while it is set.
    /// </summary>
    public static bool showEndGamePopup = false;

    public GUISkin skin;

    void Start()
    {
        showEndGamePopup = false;
        GetComponent<UIButton>().SetInputDelegate(OnClick);
    }

    private void OnClick(ref POINTER_INFO ptr)
    {
        // Only a tap counts, and only when no fade or summary is showing.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && GameContext.FadeToBlack != null && !GameContext.FadeToBlack.IsInFade && !showEndGamePopup)
        {
            showEndGamePopup = true;
        }
    }

    private void OnGUI()
    {
        if (showEndGamePopup)
        {
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 250 * GUIManager.currentAspectRatioMultipler, 200 * GUIManager.currentAspectRatioMultipler, 500 * GUIManager.currentAspectRatioMultipler, 200 * GUIManager.currentAspectRatioMultipler), GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
            GUILayout.FlexibleSpace();
            GUILayout.Label(Localization.GetValueByKey("YourScore") + ": " + GlobalData.Score, GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
            GUILayout.FlexibleSpace();
            if (GUILayout.Button(Localization.GetValueByKey("Ok"), GUIManager.GenerateStyle(skin.GetStyle("menuButton"))))
            {
                if (GameContext.InterfaceSoundManager != null)
                {
                    GameContext.InterfaceSoundManager.PlaySound("Click");
                }
                showEndGamePopup = false;
                if (GameContext.Player != null && GameContext.MiniGamesManager != null)
                {
                    GameContext.MiniGamesManager.isMiniGameOpened = false;
                }
                // Returns to the previous location, or to "The Games Hall" when there is none.
                LevelLoader.Load(string.IsNullOrEmpty(GameContext.LocationsManager.PreviousLocationId)
                                     ? "The Games Hall"
                                     : GameContext.LocationsManager.PreviousLocationId, false);
            }
            GUILayout.EndArea();
        }
    }
}
