/*
 * Reads the shared pointer each frame to pan the camera by dragging or by holding near a screen
 * edge, and to pick objects with a short tap. A press picks a target through
 * UserNavigate.PreClickObject or closes the context menu, and a release clicks that target only if
 * the drag stayed short. MoveCamera sets the speed and UpdateCamera applies it every frame.
 * Dialogs, cut scenes, open challenges and fades block all of this.
 */
using UnityEngine;

public class UserControl : MonoBehaviour {
	private float footerHeight;
	public Vector2 scrollSpeed = new Vector2(10, 10);
	public int scrollMargin = 30;
	private Vector3 currentPointerPosition;
	
	private Vector2 sceneLimits;
	private float sceneWidth;
	
	public float freeMoveDistance;
	public float cameraMinSpeed;
	public float timeOfEase;
	public float minScroll = 10.0f;
	private Vector3 lastPointerPosition = Vector3.zero;
	private float currentTotalOffset;

	private bool isTouched = false;
	private bool isInActiveArea = true;
	
	private Vector3 pressPosition;
	private bool isTouchCaptured;
	private bool isInputDeviceChecked;
	// Use this for initialization
	void Start () {
		// Scales footerSize from a 768-pixel-high layout to this screen, e.g. 100 on a 1536-high
		// screen gives 200 pixels. Pointers below that height are outside the active area.
		footerHeight = gameObject.GetComponent<CameraBorders>().footerSize * (Screen.height/768f);
        sceneLimits = gameObject.GetComponent<CameraBorders>().GetSceneLimits();
		// Limits of (-5, 20) give a width of 15.
		sceneWidth = Mathf.Abs(sceneLimits.y) - Mathf.Abs(sceneLimits.x);
		UserNavigate.StopCamera();
	}
	
	// Update is called once per frame
	void Update () {
		// Two or more touches stop all handling for this frame.
		if (Input.touchCount >= 2) {
			return;
		}
		
		currentPointerPosition = PointerControl.GetPointerPosition();
        isInActiveArea = currentPointerPosition.y < footerHeight ? false : true;
        
		if (!DialogWindow.IsShown() && !CutScene.IsShown && !GameContext.MiniGamesManager.isChallengeOpened && !GameContext.FadeToBlack.IsInFade) {
			if (PointerControl.CheckPointerDown()) {
                 isTouchCaptured = true;
            }
			// isTouchCaptured keeps this branch entered after the press frame, but the work below
			// runs only while isTouched is false, so it runs once per press.
			if (PointerControl.CheckPointerDown() || isTouchCaptured) {
				if (Input.touchCount >= 2) {
                   	return;
               	}
				if (!isTouched) {
					if(!isInputDeviceChecked)
					{
						pressPosition = lastPointerPosition = PointerControl.GetPointerPosition();
                        isInActiveArea = lastPointerPosition.y < footerHeight ? false : true;
                        isInputDeviceChecked = true;
					}
					
					pressPosition = lastPointerPosition = PointerControl.GetPointerPosition();
					isTouched = true;
					currentTotalOffset = 0;
					// A press on the HUD clears lastPointerState, which also stops the press-time
					// count in PointerControl.
					if (HUDMenu.CheckHUD(Camera.main, lastPointerPosition)){
						PointerControl.lastPointerState = PointerControl.PointerState.None;
						ContextMenu.Hide();
					} else {
						if (!HUDMenu.isHUDWindowShown) {
							if (!ContextMenu.IsShown() && isInActiveArea) {
								UserNavigate.PreClickObject(Camera.main, lastPointerPosition);
							}
							
							if (ContextMenu.IsShown()) {
								// The rect is in GUI coordinates, whose y runs downward, so y is
								// flipped: pointer y 700 on a 768-high screen is checked as 68.
								if (!ContextMenu.GetWinRect().Contains(new Vector2 (lastPointerPosition.x, Screen.height - lastPointerPosition.y))) {
									ContextMenu.Hide();
								}
							}
						}
					}
				}
			}

            if (PointerControl.CheckPointerUp() && isTouched) {
				isTouched = false;
                isTouchCaptured = false;
				// A release counts as a click only if the total horizontal drag is at most
				// freeMoveDistance and the pointer is above the footer.
				if (currentTotalOffset <= freeMoveDistance && isInActiveArea) {
					if (UserNavigate.targetObject != null && GameContext.InterfaceSoundManager != null && !HUDMenu.isHUDWindowShown) 
						GameContext.InterfaceSoundManager.PlaySound("Click");
					UserNavigate.ClickObject(Camera.main, lastPointerPosition);
				}
				currentTotalOffset = 0;
			}


			if (isInActiveArea && !ContextMenu.IsShown() && !HUDMenu.isHUDWindowShown && isTouched) {
				// delta is last minus current, so dragging right gives a negative x and the camera
				// moves left, which makes the scene follow the finger.
				Vector3 delta = lastPointerPosition - PointerControl.GetPointerPosition();
				// Panning starts only after the pointer has moved more than minScroll from where
				// the press began, so small jitter does not move the camera. Each move is counted
				// once, as lastPointerPosition follows it.
				if (Vector3.Distance(pressPosition, PointerControl.GetPointerPosition() ) > minScroll) {
					currentTotalOffset += Mathf.Abs(delta.x);
					UserNavigate.MoveCamera(Camera.main, delta, sceneWidth, cameraMinSpeed, currentTotalOffset);
					lastPointerPosition = PointerControl.GetPointerPosition();
				}
			}
			// Edge scrolling is skipped on the WP8 and Metro ARM players. Elsewhere, a pointer
			// within scrollMargin pixels of an edge pushes at 1.2 times scrollSpeed, e.g. 10
			// becomes 12.
			if (Application.platform != RuntimePlatform.WP8Player && Application.platform != RuntimePlatform.MetroPlayerARM) {
				if (currentPointerPosition.x < scrollMargin) {
					UserNavigate.MoveCamera(Camera.main, new Vector2(-scrollSpeed.x, 0) * 1.2f, sceneWidth, cameraMinSpeed, currentTotalOffset);
				} else if (currentPointerPosition.x > Screen.width - scrollMargin) {
					UserNavigate.MoveCamera(Camera.main, new Vector2(scrollSpeed.x, 0) * 1.2f, sceneWidth, cameraMinSpeed, currentTotalOffset);
				}
				if (currentPointerPosition.y < scrollMargin) {
					UserNavigate.MoveCamera(Camera.main, new Vector2(0, -scrollSpeed.y) * 1.2f, sceneWidth, cameraMinSpeed, currentTotalOffset);
				} else if (currentPointerPosition.y > Screen.height - scrollMargin) {
					UserNavigate.MoveCamera(Camera.main, new Vector2(0, scrollSpeed.y) * 1.2f, sceneWidth, cameraMinSpeed, currentTotalOffset);
				}
			}
			// Runs on every unblocked frame, so any speed set above eases out and the camera stays
			// inside the borders.
			UserNavigate.UpdateCamera(Camera.main, sceneLimits, timeOfEase);
		} else if (PointerControl.CheckPointerUp()) {
			// A release while input is blocked ends the drag too.
			isTouched = false;
			isTouchCaptured = false;
			lastPointerPosition = Vector3.zero;
		}
	}
	
	void LateUpdate() {
		// A second finger, or more, cancels the current drag at the end of the frame.
		if (Input.touchCount >= 2) {
			isTouched = false;
			lastPointerPosition = Vector3.zero;
		}
	}
}
