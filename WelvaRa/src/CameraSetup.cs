/*
 * Keeps one camera setup per scene and publishes that camera's pixel rectangle, and its scale
 * relative to a 1024x768 target, as statics for GUI code. Update keeps the fullscreen flag in
 * GameContext in step with the real screen state.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraSetup : MonoBehaviour
{
    public static float width;
    public static float height;
    public static float left;
    public static float top;
    public static float scaleW;
    public static float scaleH;
    public static Rect pixelRect;
    public static Camera cam;
    public float targetWidth = 1024f; //default value
    public float targetHeigth = 768f; //default value

    private static CameraSetup instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("Only one instance of CameraSetup script allowed. Destroying this one.");
            // Only the component is destroyed; the statics below stay the first camera's.
            Destroy(this);
            return;
        }
        cam = camera;
        if (Application.loadedLevelName == Constants.SceneName.MainMenu.ToString())
        {
            // In the main menu the size makes the view 1024 world units wide on any screen: on
            // 1280x720 it is 720/2*1024/1280 = 288, and 2*288*(1280/720) = 1024.
            camera.orthographicSize = Screen.height/2f * 1024f/Screen.width;
        }
        width = cam.pixelWidth;
        height = cam.pixelHeight;
        left = cam.pixelRect.x;
        top = cam.pixelRect.y;
        // A 1280-pixel-wide camera gives scaleW = 1280/1024 = 1.25.
        scaleW = width / targetWidth;
        scaleH = height / targetHeigth;
        pixelRect = new Rect(left, top, width, height);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GameContext.IsFullscreen)
        {
            GameContext.IsFullscreen = !GameContext.IsFullscreen;
            Screen.fullScreen = GameContext.IsFullscreen;
        }
        // Escape only leaves fullscreen; this check then copies any change made elsewhere back
        // into GameContext.
        if (Screen.fullScreen != GameContext.IsFullscreen)
        {
            GameContext.IsFullscreen = Screen.fullScreen;
        }
    }
}
