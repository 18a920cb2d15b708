/*
 * Pinch-zooms the orthographic main camera on screens shorter than 768 pixels, and each frame
 * pushes this camera back inside the static rectangle kept by CameraBorders. LateUpdate first
 * adjusts the zoom from the distance between two touches, then clamps the position using the
 * borders and the current orthographic size. SetDefaultZoomLevel runs the same clamp after
 * resetting the zoom and having CameraBorders recompute. The static wasZoomed flag lets other code
 * see whether a pinch is in progress.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraControl : MonoBehaviour
{
    public int maxOrthoSize = 384;
    public int minOrthoSize = 128;

    public static bool wasZoomed;
    private Transform thisTransform;
    private Vector3 lastPos;
    private int initTouchDist = -1, initOrtoSize;
    private Vector2 cameraBounds = new Vector2();
    private float zoomTime = 1f;
    Vector3 newDelta;
    bool isTouchCaptured;
    private void Awake()
    {
        thisTransform = transform;
        // Replaces the inspector value: the zoom floor is a quarter of the screen height, e.g. 150
        // on a 600-pixel screen.
        minOrthoSize = Screen.height/4;
    }

    // Update is called once per frame
    void Update()
    {
    }
    void LateUpdate()
    {
        //only for smaller screens, there is not enough space in the hud.
        if(Screen.height < 768)
        {
            if (Input.touchCount == 2 && !HUDMenu.isHUDWindowShown && !GameContext.MiniGamesManager.isChallengeOpened)
            {
                wasZoomed = true;
                int currentTouchDist = (int)Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                // -1 marks "no pinch in progress"; the first two-finger frame records the starting
                // finger distance and zoom.
                if (initTouchDist == -1)
                {
                    initTouchDist = currentTouchDist;
                    initOrtoSize = (int)Camera.main.orthographicSize;
                }


                // Zoom scales inversely with finger spread relative to the start of the pinch:
                // starting at size 300 with fingers 200 apart, spreading to 400 gives 300*200/400
                // = 150. The 0.001 keeps the divisor non-zero when both touches coincide.
                Camera.main.orthographicSize = (int)(initOrtoSize * initTouchDist / (currentTouchDist + 0.001f));
                if (Camera.main.orthographicSize < minOrthoSize)
                {
                    Camera.main.orthographicSize = minOrthoSize;
                }
                if (Camera.main.orthographicSize > maxOrthoSize)
                {
                    Camera.main.orthographicSize = maxOrthoSize;
                }
            }
            else if (initTouchDist != -1)
            {
                // Ending the pinch resets the marker so the next two-finger touch captures a fresh
                // start distance and size.
                wasZoomed = false;
                initTouchDist = -1;
                initOrtoSize = (int)Camera.main.orthographicSize;
            }
        }
        //The code below keeps the camera in bounds.
        Vector3 oldPos = camera.transform.position;
        // The horizontal clamp runs only when the borders form a valid range; otherwise x is left
        // free.
        if (CameraBorders.leftBorder < CameraBorders.rightBorder)
        {
            if (oldPos.x < CameraBorders.leftBorder)
            {
                thisTransform.Translate(Vector3.right * (CameraBorders.leftBorder - oldPos.x));
            }
            if (oldPos.x > CameraBorders.rightBorder)
            {
                thisTransform.Translate(Vector3.left * (oldPos.x - CameraBorders.rightBorder));
            }
        }
        // Vertical limits use the view's edges, centre plus or minus orthographicSize, so the
        // whole visible height stays between bottomBorder and topBorder.
        if (oldPos.y - camera.orthographicSize < CameraBorders.bottomBorder)
        {
            thisTransform.Translate(Vector3.up * (CameraBorders.bottomBorder - (oldPos.y - camera.orthographicSize)));
        }
        if (oldPos.y + camera.orthographicSize > CameraBorders.topBorder)
        {
            thisTransform.Translate(Vector3.down * (oldPos.y + camera.orthographicSize - CameraBorders.topBorder));
        }
    }
    public void SetDefaultZoomLevel()
    {
        Camera.main.orthographicSize = 384;
        // Borders are recalculated for the new size before the clamp below reads them.
        gameObject.GetComponent<CameraBorders>().RecalculateBounds();
        Vector3 oldpos0 = camera.transform.position;
        if (CameraBorders.leftBorder < CameraBorders.rightBorder)
        {
            if (oldpos0.x < CameraBorders.leftBorder)
            {
                thisTransform.Translate(Vector3.right * (CameraBorders.leftBorder - oldpos0.x));
            }
            if (oldpos0.x > CameraBorders.rightBorder)
            {
                thisTransform.Translate(Vector3.left * (oldpos0.x - CameraBorders.rightBorder));
            }
        }
        if (oldpos0.y - camera.orthographicSize < CameraBorders.bottomBorder)
        {
            thisTransform.Translate(Vector3.up * (CameraBorders.bottomBorder - (oldpos0.y - camera.orthographicSize)));
        }
        if (oldpos0.y + camera.orthographicSize > CameraBorders.topBorder)
        {
            thisTransform.Translate(Vector3.down * (oldpos0.y + camera.orthographicSize - CameraBorders.topBorder));
        }
    }
    
}
