/*
 * Turns mouse and single-finger touch into one pointer that is polled each frame, with press and
 * release checks, a held check, a screen position and a count of how long the pointer has been
 * pressed. All state is static and shared by every caller. Once the left mouse button is seen
 * pressed or released, the mouse is used from then on and touch is no longer read.
 */
using UnityEngine;

public static class PointerControl{
	private static Vector3 pointerPosition = new Vector3();
	public enum PointerState {
		/// <summary>
		/// Each value is a single bit: 1, 2 and 4.
		/// </summary>
		None = 1<<0,
		MouseUp = 1<<1,
		MouseDown = 1<<2,
	};
	public static PointerState lastPointerState = PointerState.None;
	private static bool isMouseUsed = false;
	private static bool isPointerDown = false;
	private static bool isPointerUp = false;
	private static float delayTime = 0;
	
	/// <summary>
	/// Each call adds one Time.deltaTime while the last state is MouseDown, so the total grows with
	/// the number of calls made per frame. Any other state resets it to zero.
	/// </summary>
	private static void UpdatePointerState () {
		if (lastPointerState == PointerState.MouseDown) {
			delayTime += Time.deltaTime;
        } else {
			delayTime = 0;
		}
	}
	
	public static void ResetPointer() {
		isPointerUp = false;
		isPointerDown = false;
		Input.multiTouchEnabled = true;
	}
	
	public static bool CheckPointerDown ()  {
		// Both flags are cleared first, so the result only reflects this frame's input.
		ResetPointer();
		if (Input.GetMouseButtonDown(0)) {
			isMouseUsed = true;
			isPointerDown = true;
			lastPointerState = PointerState.MouseDown;
			pointerPosition = Input.mousePosition;
		}
		if (!isMouseUsed) {
			if (Input.touchCount == 1) {
				if (Input.touches[0].phase == TouchPhase.Began) {
					isPointerDown = true;
					lastPointerState = PointerState.MouseDown;
					pointerPosition = Input.touches[0].position;
				}
			}
		}
		UpdatePointerState();
		return isPointerDown;
	}
	
	public static bool CheckPointerUp ()  {
		ResetPointer();
		if (Input.GetMouseButtonUp(0)) {
			isMouseUsed = true;
			isPointerUp = true;
			lastPointerState = PointerState.MouseUp;
			pointerPosition = Input.mousePosition;
		}
		if (!isMouseUsed) {
			if (Input.touchCount == 1) {
				if (Input.touches[0].phase == TouchPhase.Ended) {
					isPointerUp = true;
					lastPointerState = PointerState.MouseUp;
					pointerPosition = Input.touches[0].position;
				}
			}
		}
		UpdatePointerState ();
		return isPointerUp;
	}
	
	public static bool CheckHoldingTouch()  {
		if (Input.GetMouseButton(0)) {
			// MOUSE
			return true;
		}
		if (Input.touchCount == 1) {
			// TOUCH
			if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary) {
				return true;
			}
		}
		return false;
	}
	
	public static Vector3 GetPointerPosition() {
		// With no mouse in use and no moving or resting touch, the position falls back to the
		// bottom centre of the screen, e.g. (512, 0, 0) on a 1024-wide screen.
		pointerPosition = new Vector3(Screen.width/2f, 0, 0);
		if (isMouseUsed) {
			pointerPosition = Input.mousePosition;
		}
		if (!isMouseUsed) {
			Input.multiTouchEnabled = true;
			if (Input.touchCount == 1) {
				if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary) {
					pointerPosition = Input.touches[0].position;
				}
			}
		}
		return pointerPosition;
	}

	public static float GetPointerDelay() {
		UpdatePointerState ();
		return delayTime;
	}
}
