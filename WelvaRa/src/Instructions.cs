/*
 * A GUI button that opens the instructions window. A press inside it shows the pressed texture,
 * and a release inside it restores the normal texture and activates the window. Both are ignored
 * while the end-game popup shows or a fade is running.
 */
using UnityEngine;

public class Instructions : MonoBehaviour
{
    public Texture buttonTexture;
    public Texture buttonPressedTexture;
    private GUITexture thisTexture;
    private InstructionsWindow instructionsWindow;

    private void Awake()
    {
        thisTexture = GetComponent(typeof(GUITexture)) as GUITexture;
        instructionsWindow = GameObject.Find("UI Instructions Window").GetComponent(typeof(InstructionsWindow)) as InstructionsWindow;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!ExitBeechinko.showEndGamePopup)
        {
            if (PointerControl.CheckPointerDown())
            {
                // The mouse x is shifted by the left margin and divided by the fraction of width
                // left between both margins, so the hit test runs in the inset area's coordinates;
                // y is used unchanged.
                if (this.guiTexture.HitTest(new Vector2((Input.mousePosition.x - CameraSetupMinigame.left) / (((Screen.width - 2 * CameraSetupMinigame.left) / Screen.width)), Input.mousePosition.y)) && GameContext.FadeToBlack != null && !GameContext.FadeToBlack.IsInFade)
                {
                    thisTexture.texture = buttonPressedTexture;
                    return;
                }
            }
            if (PointerControl.CheckPointerUp())
            {
                // Any release restores the texture; only one on the button opens the window.
                thisTexture.texture = buttonTexture;
                if (this.guiTexture.HitTest(new Vector2((Input.mousePosition.x - CameraSetupMinigame.left) / (((Screen.width - 2 * CameraSetupMinigame.left) / Screen.width)), Input.mousePosition.y)) && GameContext.FadeToBlack != null && !GameContext.FadeToBlack.IsInFade)
                {
                    instructionsWindow.SetActive(true);
                }
            }
        }
    }
}
