/*
 * On each physics step, turns the screen to match the device when it is held on either landscape
 * side. Portrait and flat orientations leave the screen as it is.
 */
using UnityEngine;

public class ScreenRotation : MonoBehaviour {

	void FixedUpdate () {
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
			if(Screen.orientation != ScreenOrientation.LandscapeLeft)
				Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
			if(Screen.orientation != ScreenOrientation.LandscapeRight)
				Screen.orientation = ScreenOrientation.LandscapeRight;
		}
	}
}
