/*
 * Shows or hides a map texture over a full-screen dark texture through static calls. Start must
 * first copy the inspector textures into the static fields. GetWindow reports a fixed 800×540 area
 * at (90, 50), scaled by the aspect multiplier.
 */
using UnityEngine;

public class MapGUI : MonoBehaviour
{
    public GUITexture mapTexture;
    public GUITexture darkMapTexture;

    static GUITexture staticMapTexture;
    static GUITexture staticDarkMapTexture;

    // Use this for initialization
    void Start()
    {
        staticMapTexture = mapTexture;
        staticDarkMapTexture = darkMapTexture;
    }

    public static bool Show()
    {
        // Resized to the current screen on each Show.
        staticDarkMapTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        staticDarkMapTexture.transform.position = Vector3.zero;
        staticDarkMapTexture.enabled = true;
        staticMapTexture.enabled = true;
        return true;
    }

    public static bool Hide()
    {
        staticDarkMapTexture.enabled = false;
        staticMapTexture.enabled = false;
        return true;
    }

    public static Rect GetWindow
    {
        get { return new Rect(90 * GUIManager.currentAspectRatioMultipler, 50 * GUIManager.currentAspectRatioMultipler, 800 * GUIManager.currentAspectRatioMultipler, 540 * GUIManager.currentAspectRatioMultipler); }
    }
}
