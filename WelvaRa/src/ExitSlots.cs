using UnityEngine;

public class ExitSlots : MonoBehaviour
{
    public GUISkin skin;

    /// <summary>
    /// True while the summary of the round shows; SlotsManager takes no clicks meanwhile.
    /// </summary>
    public static bool showEndGamePopup = false;

    void Start()
    {
        // The round's totals count from the opening of the scene.
        SlotsManager.TotalWin = 0;
        SlotsManager.TotalLost = 0;
        showEndGamePopup = false;
        GetComponent<UIButton>().SetInputDelegate(OnClick);
    }

    private void OnClick(ref POINTER_INFO ptr)
    {
        // Only a tap counts, and not during a fade or a spin, whose reels would be left turning.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && GameContext.FadeToBlack != null && !GameContext.FadeToBlack.IsInFade && !SlotsManager.isSpinning)
        {
            showEndGamePopup = true;
        }
    }

    private void OnGUI()
    {
        if (showEndGamePopup)
        {
            GUILayout.BeginArea(new Rect(Screen.width/2-250*GUIManager.currentAspectRatioMultipler, 200*GUIManager.currentAspectRatioMultipler, 500*GUIManager.currentAspectRatioMultipler, 200*GUIManager.currentAspectRatioMultipler), GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
            GUILayout.Label(string.Format(Localization.GetValueByKey("ChallengeInfo"), SlotsManager.TotalWin, SlotsManager.TotalLost), GUIManager.GenerateStyle(skin.GetStyle("boldBlackText")));
            GUILayout.FlexibleSpace();
            if (GUILayout.Button(Localization.GetValueByKey("Ok"), GUIManager.GenerateStyle(skin.GetStyle("menuButton"))))
            {
                if (GameContext.InterfaceSoundManager != null)
                {
                    GameContext.InterfaceSoundManager.PlaySound("Click");
                }
                if (GameContext.Player != null && GameContext.MiniGamesManager != null)
                {
                    // MiniGamesManager shows the coin result once the location has loaded.
                    GameContext.MiniGamesManager.InfoWin = SlotsManager.TotalWin;
                    GameContext.MiniGamesManager.InfoLost = SlotsManager.TotalLost;
                    GameContext.MiniGamesManager.ShowChallengeInfo = true;
                    GameContext.MiniGamesManager.isMiniGameOpened = false;
                }
                showEndGamePopup = false;
                // Returns to the previous location, or to "The Games Hall" when there is none.
                LevelLoader.Load(string.IsNullOrEmpty(GameContext.LocationsManager.PreviousLocationId)
                                     ? "The Games Hall"
                                     : GameContext.LocationsManager.PreviousLocationId, false);
            }
            GUILayout.EndArea();
        }
    }
}
