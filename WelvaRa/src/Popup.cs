/*
 * Shows short texts as stacked boxes, each with an arrow pointing down at a fixed horizontal spot,
 * and removes each text after a set time. ShowPopup puts a text into a holding queue and starts a
 * timer coroutine. On each GUI pass, ProcessingQueue moves held texts into the shown queue and
 * merges some quest messages into one. OnGUI then draws the shown texts, the oldest lowest. Each
 * timer removes the oldest shown text and clears isShown when none remain.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Popup : MonoBehaviour {
		public GUISkin skin;
		public Texture arrow;
		public float xPos;
		public float showTime = 2.0f;

		private bool isShown = false;
		private int offsetY = 4;
		private int maxWidth = 200;
		private Queue<string> stringQueue = new Queue<string>();
		private Queue<string> tempStringQueue = new Queue<string>();

		public void Start () {
				// Box width limit scales with the aspect multiplier, e.g. 1.5 gives 300.
				maxWidth = (int)(200 * GUIManager.currentAspectRatioMultipler);
		}

		public void OnGUI () {
				// Nothing is drawn or moved out of the holding queue while a fade runs, so held
				// texts wait in tempStringQueue.
				if (isShown && !GameContext.FadeToBlack.IsInFade) {
                        ProcessingQueue();
						// Starts at -1 so the first (oldest) text gets index 0 at the bottom, and
						// each later one is raised by one box-plus-arrow height.
						int offsetBeetwen = -1;
						foreach (string text in stringQueue) {
								offsetBeetwen++;
								Vector2 textSize = GUIManager.GenerateStyle(skin.GetStyle("honeystoneText")).CalcSize(new GUIContent(text));
								int mulValue = 1;
								// Text wider than the limit wraps, and its line count is
								// estimated: width 450, limit 200 and multiplier 1 give
								// ceil((450+10)/200) = 3 lines.
								if (textSize.x > maxWidth) {
										mulValue = (int)Math.Ceiling((textSize.x + 10 * GUIManager.currentAspectRatioMultipler)/maxWidth);
								}
								float yHeight = mulValue * textSize.y + GUIManager.GenerateStyle(skin.GetStyle("popup")).padding.top + GUIManager.GenerateStyle(skin.GetStyle("popup")).padding.bottom;
								// One-line boxes fit the text width; wrapped boxes take the full
								// maxWidth. Both add the popup style's horizontal padding.
								float xWidth = GUIManager.GenerateStyle(skin.GetStyle("popup")).padding.left + GUIManager.GenerateStyle(skin.GetStyle("popup")).padding.right + (mulValue == 1 ? textSize.x : maxWidth);
								// x centres the box on xPos, scaled from a 1024-wide layout and
								// offset by CameraSetup.left. y places the lowest box above the
								// screen bottom, and each higher index moves up by yHeight plus
								// the scaled arrow height.
								Rect boxRect = new Rect(CameraSetup.left + xPos * (Screen.width / 1024f) - xWidth / 2, Screen.height - 95 * GUIManager.currentAspectRatioMultipler - yHeight + arrow.height * GUIManager.currentAspectRatioMultipler - (yHeight + arrow.height * GUIManager.currentAspectRatioMultipler) * offsetBeetwen - 20 * GUIManager.currentAspectRatioMultipler, xWidth, yHeight);

								// A box past the right screen edge moves left by the overflow and
								// keeps its width. The left edge is not clamped.
								if (boxRect.xMax > Screen.width) {
										boxRect.xMin = boxRect.xMin - (boxRect.xMax - Screen.width);
										boxRect.xMax = boxRect.xMax - (boxRect.xMax - Screen.width);
								}
								GUI.depth = -1;
								GUI.Box(boxRect, text, GUIManager.GenerateStyle(skin.GetStyle("popup")));
								// The arrow stays centred on the unshifted xPos anchor and
								// overlaps the box bottom by offsetY pixels, so it still points at
								// the target after the box is pushed left.
								GUI.DrawTexture(new Rect(CameraSetup.left + xPos * (Screen.width / 1024f) - arrow.width * GUIManager.currentAspectRatioMultipler / 2, boxRect.yMax - offsetY, arrow.width * GUIManager.currentAspectRatioMultipler, arrow.height * GUIManager.currentAspectRatioMultipler), arrow);
								GUI.depth = 0;
						}
				}
		}

		public void ShowPopup (string text) {
				// Requests during an open minigame are dropped and start no timer.
				if (!GameContext.MiniGamesManager.isMiniGameOpened) {
						tempStringQueue.Enqueue(text);
						// Each request starts its own timer, which runs once no fade is on. Every
						// timer removes the oldest shown text after showTime and hides the bubble
						// once none remain.
						StartCoroutine("ShowPopupCoroutine", showTime);
				}
		}

		/// <summary>
		/// isShown is set at once, but the held text is only moved to the shown queue by the next
		/// OnGUI without a fade.
		/// </summary>
		private IEnumerator ShowPopupCoroutine (float time){
				isShown = true;
				// Texts wait for a fade to end before they show, so their time starts then.
				while (GameContext.FadeToBlack.IsInFade) {
						yield return null;
				}
				yield return new WaitForSeconds(time);
				// Merging can leave fewer shown texts than running timers, so a timer may find the
				// queue empty.
				if (stringQueue.Count > 0) {
						stringQueue.Dequeue();
				}
				if (stringQueue.Count == 0) {
						isShown = false;
				}
		}

        /// <summary>
        /// Merges quest messages by exact match with their localized strings. Task, Quest and New
        /// in a row become one combined text. Task then Quest keeps only Quest. Quest then New
        /// becomes the combined text. Anything else passes through unchanged and in order.
        /// </summary>
        private void ProcessingQueue() {
            while (tempStringQueue.Count > 0) {
                string temp = tempStringQueue.Dequeue();
                if (tempStringQueue.Count > 0) {
                    if (temp == Localization.GetValueByKey("TaskCompletedPopUp") && tempStringQueue.Peek() == Localization.GetValueByKey("QuestCompletedPopUp")) {
                        temp = tempStringQueue.Dequeue();
                        if (tempStringQueue.Count > 0 && tempStringQueue.Peek() == Localization.GetValueByKey("NewQuestPopUp")) {
                            tempStringQueue.Dequeue();
                            stringQueue.Enqueue(Localization.GetValueByKey("QuestCompletedAndNewQuestPopUp"));
                        } else {
                            stringQueue.Enqueue(temp);
                        }
                    } else if (temp == Localization.GetValueByKey("QuestCompletedPopUp") && tempStringQueue.Peek() == Localization.GetValueByKey("NewQuestPopUp")) {
                        tempStringQueue.Dequeue();
                        stringQueue.Enqueue(Localization.GetValueByKey("QuestCompletedAndNewQuestPopUp"));
                    } else {
                        stringQueue.Enqueue(temp);
                    }
                } else {
                    stringQueue.Enqueue(temp);
                }
            }
        }
}
