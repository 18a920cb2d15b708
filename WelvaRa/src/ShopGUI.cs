/*
 * Shows a modal shop dialog: static Show and Hide set a shared flag and toggle a full-screen dark
 * overlay, and OnGUI draws the window each frame while the flag is set. Start must run before
 * Show, because Show uses the overlay that Start copies into a static field.
 */
using UnityEngine;

public class ShopGUI : MonoBehaviour {
	public GUITexture darkTexture;//The Black background behind the shop window
	public GUISkin skin;//The gui skin
	static bool isShown = false;//Is the shop being shown?
	public static bool IsShown{
		get { return isShown;}
	}
	//Window rectangle
	static Rect winRect;
	public static Rect GetWindow{
		get { return winRect;}
	}
	static GUITexture staticDarkTexture;

	// Use this for initialization
	void Start () {
		staticDarkTexture = darkTexture;
		// The window is scaled by the aspect multiplier; with 2, it is 600 by 300 at (724, 568).
		winRect = new Rect(362f * GUIManager.currentAspectRatioMultipler, 284f * GUIManager.currentAspectRatioMultipler, 300f  * GUIManager.currentAspectRatioMultipler, 150f  * GUIManager.currentAspectRatioMultipler);
	}

	public static bool Show(){
		isShown = true;
		// The overlay is resized to the current screen on each Show, so it covers the whole
		// screen.
		staticDarkTexture.pixelInset = new Rect(0,0,Screen.width, Screen.height);
		staticDarkTexture.transform.position = Vector3.zero;
		staticDarkTexture.enabled = true;

		return isShown;
	}
	public static bool Hide(){
		isShown = false;
		staticDarkTexture.enabled = false;
		return isShown;
	}
	void OnGUI(){
		if (isShown) {	
			// The returned rect is stored so the next frame starts from the layout's size and
			// position.
			winRect = GUILayout.Window(4, winRect, ShowShop ,string.Empty ,GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")) );
		}
	}

	/// <summary>
	/// Called by GUILayout.Window to lay out the dialog's contents.
	/// </summary>
	void ShowShop(int windowID){
		GUILayout.BeginVertical();
		GUILayout.Label("Buy 3000 gold coins for $0.99?", GUIManager.GenerateStyle(skin.GetStyle("boldLabelText")));
		GUILayout.Space(20  * GUIManager.currentAspectRatioMultipler);
		if (GUILayout.Button("Yes", GUIManager.GenerateStyle(skin.GetStyle("button")))) {
			Hide ();
		}
		if (GUILayout.Button("No", GUIManager.GenerateStyle(skin.GetStyle("button")))) {
			Hide ();
		}
		GUILayout.EndVertical ();
	}
}
