/*
 * Holds one Popup for each screen area and turns named game events into localized texts sent to
 * the matching popup. The object survives scene loads. Task, quest and hint messages all go to
 * questPopup, so its merging of consecutive quest messages applies to them.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour {
		public Popup questPopup;
		public Popup mapPopup;
		public Popup inventaryPopup;
		public Popup treasuresPopup;
		public Popup honeystonesPopup;

		public void Awake () {
				DontDestroyOnLoad(gameObject);
		}

		public void ShowDontHaveMapPopup () {
				mapPopup.ShowPopup(Localization.GetValueByKey("DontHaveMapPopUp"));
		}

		public void ShowGoldCoinsPopup (int number) {
				// The localized GoldCoinsPopUp text is a format string, and number fills its first
				// placeholder.
				inventaryPopup.ShowPopup(string.Format(Localization.GetValueByKey("GoldCoinsPopUp"), number));
		}

		public void ShowTaskCompletedPopup () {
				questPopup.ShowPopup(Localization.GetValueByKey("TaskCompletedPopUp"));
		}

		public void ShowQuestCompletedPopup () {
				questPopup.ShowPopup(Localization.GetValueByKey("QuestCompletedPopUp"));
		}

		public void ShowNewQuestPopup () {
				questPopup.ShowPopup(Localization.GetValueByKey("NewQuestPopUp"));
		}

		public void ShowChallengeInfo(int win, int lost) {
				inventaryPopup.ShowPopup(string.Format(Localization.GetValueByKey("ChallengeInfo"), win, lost));
		}

		public void ShowMapTooltip () {
				mapPopup.ShowPopup(Localization.GetValueByKey("MapTooltip"));
		}
		
		public void ShowTreasuresTooltip () {
				treasuresPopup.ShowPopup(Localization.GetValueByKey("TreasuresTooltip"));
		}

		public void ShowPetBearTooltip () {
				honeystonesPopup.ShowPopup(Localization.GetValueByKey("PetBearTooltip"));
		}

		public void ShowQuestHint () {
				// A hint is taken only when one is available. Obtain runs before its text is
				// shown.
				if (GameContext.HintsManager.IsHintAvailable()) {
						QuestHint hint = GameContext.HintsManager.GetHint();
						hint.Obtain();
						questPopup.ShowPopup(hint.HintDescription);
				}
		}
}
