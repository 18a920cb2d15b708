/*
 * Keeps static camera limits for the loaded level. Awake reads the level's base left and right
 * bounds, saves them as defaults and places two black sprites beyond them. Update then rebuilds
 * all four borders from those defaults each frame, so changes to camera size or aspect apply at
 * once.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class CameraBorders : MonoBehaviour
{
    public static float leftBorder;
    public static float rightBorder;
    public static float topBorder;
    public static float bottomBorder;

	public float footerSize;

    public Sprite leftBlackPlane;
    public Sprite rightBlackPlane;

    private float defaultLeftBorder;
    private float defaulRightBorder;

    public Vector2 GetSceneLimits()
    {
        return new Vector2(leftBorder, rightBorder);
    }
    
    void Awake()
    {
        if (GameContext.LocationsBounds.ContainsKey(Application.loadedLevelName))
        {
            leftBorder = GameContext.LocationsBounds[Application.loadedLevelName].Key;
            rightBorder = GameContext.LocationsBounds[Application.loadedLevelName].Value;
        }
        else 
        {
            // Unknown level names that contain a C followed by digits anywhere use the Catacombs
            // bounds; other unknown names keep the previous static values.
            if (Regex.IsMatch(Application.loadedLevelName, @"C\d+"))
            {
                leftBorder = GameContext.LocationsBounds["Catacombs"].Key;
                rightBorder = GameContext.LocationsBounds["Catacombs"].Value;
            }
        }
        defaultLeftBorder = leftBorder;
        defaulRightBorder = rightBorder;
        RecalculateBounds();

        // Each plane sits half its width plus half the view width (orthographicSize times aspect)
        // beyond the adjusted border.
        Instantiate(leftBlackPlane, new Vector3(leftBorder - leftBlackPlane.width / 2 - camera.orthographicSize * camera.aspect, 256f, 5f), Quaternion.identity);
        Instantiate(rightBlackPlane, new Vector3(rightBorder + rightBlackPlane.width / 2 + camera.orthographicSize * camera.aspect, 256f, 5f), Quaternion.identity);
    }

    void Update()
    {
        RecalculateBounds();
    }

    public void RecalculateBounds()
    {
        leftBorder = defaultLeftBorder;
        rightBorder = defaulRightBorder;
        // The size factors cancel to 384 × (aspect − 4:3); at 16:9 each border moves inward by
        // about 170.7.
        leftBorder += camera.orthographicSize * (camera.aspect - 1.3333334f) * (384f / camera.orthographicSize);
        rightBorder -= camera.orthographicSize * (camera.aspect - 1.3333334f) * (384f/camera.orthographicSize);

        // At orthographicSize 300 and 16:9 each border moves out by 84 × 1.778 ≈ 149.3; at 384
        // nothing changes.
        leftBorder -= (384f - camera.orthographicSize) * camera.aspect;
        rightBorder += (384f - camera.orthographicSize) * camera.aspect;

        topBorder = 384f + 128f + 128f + 27f;
        bottomBorder = -128f + 27 + (1f - camera.orthographicSize / 384f) * footerSize;
    }
}
