/*
 * Publishes the same camera statics as the main camera setup, in its own separate static fields.
 * Before reading them, it letterboxes or pillarboxes the viewport to the target 4:3 shape so
 * minigame layouts keep their proportions.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraSetupMinigame : MonoBehaviour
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

    private static CameraSetupMinigame instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("Only one instance of CameraSetup script allowed. Destroying this one.");
            Destroy(this);
            return;
        }
        cam = camera;

        float widthRate, heightRate;
        // On a wider screen, e.g. 16:9, widthRate = 1.333/1.778 = 0.75, so the viewport is 75%
        // wide and centred at x 0.125. On a taller one, e.g. 5:4, heightRate = 1.25/1.333 =
        // 0.9375, centred at y 0.03125.
        if (cam.aspect > (targetWidth / targetHeigth))
        {
            widthRate = targetWidth/targetHeigth;
            widthRate /= cam.aspect;
            cam.rect = new Rect((1 - widthRate) / 2, 0, widthRate, 1);
        }
        else
        {
            heightRate = cam.aspect/(targetWidth/targetHeigth);
            cam.rect = new Rect(0, (1 - heightRate) / 2, 1, heightRate);
        }

        // Read after the viewport change, so 1920x1080 gives a 1440x1080 camera and equal scales
        // of 1.40625.
        width = cam.pixelWidth;
        height = cam.pixelHeight;
        left = cam.pixelRect.x;
        top = cam.pixelRect.y;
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
        if (Screen.fullScreen != GameContext.IsFullscreen)
        {
            GameContext.IsFullscreen = Screen.fullScreen;
        }
    }
}
