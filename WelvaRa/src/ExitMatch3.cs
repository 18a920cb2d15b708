/*
 * Button handler that leaves a minigame scene on tap, returning to the previous location or to
 * "The Games Hall" when none is recorded.
 */
using UnityEngine;

public class ExitMatch3 : MonoBehaviour
{

    void Start()
    {
        GetComponent<UIButton>().SetInputDelegate(OnClick);
    }

    private void OnClick(ref POINTER_INFO ptr )
    {
        // Taps are ignored during a fade or while either game's end-game popup is showing.
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && GameContext.FadeToBlack != null && !GameContext.FadeToBlack.IsInFade && !PlayingField.showEndGamePopup && !GoldRush.showEndGamePopup)
        {
            if (GameContext.Player != null && GameContext.MiniGamesManager != null)
            {
                GameContext.MiniGamesManager.isMiniGameOpened = false;
            }
            LevelLoader.Load(string.IsNullOrEmpty(GameContext.LocationsManager.PreviousLocationId)
                                 ? "The Games Hall"
                                 : GameContext.LocationsManager.PreviousLocationId, false);
        }
    }
}
