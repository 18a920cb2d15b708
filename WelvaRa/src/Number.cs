/*
 * Draws a string as a row of digit textures. Start creates eleven child GUITextures spaced along
 * x. Update then maps each character of DisplayNumber to one of them: digits pick TextureArray 0
 * to 9, any other character picks TextureArray[10], and slots past the string's end are hidden.
 */
using UnityEngine;

public class Number : MonoBehaviour
{
    public enum NumberSizeEnum
    {
        Small,
        Large
    };

    public float OffsetX;
    public float OffsetY;
    public GUITexture[] NumbersTexturesArray;
    public string DisplayNumber = "0";
    public NumberSizeEnum Size = NumberSizeEnum.Large;
    public Texture[] TextureArray = new Texture[11];

    private void Start()
    {
        OffsetX *= GUIManager.currentAspectRatioMultipler;
        OffsetY *= GUIManager.currentAspectRatioMultipler;

        NumbersTexturesArray = new GUITexture[11];
        for (int i = 0; i < 11; ++i)
        {
            GameObject GO_Numbers = new GameObject("UI Texture " + i);
            GO_Numbers.transform.parent = transform;

            NumbersTexturesArray[i] = GO_Numbers.AddComponent(typeof(GUITexture)) as GUITexture;

            if (Size == NumberSizeEnum.Large)
            {
                // Position is in viewport fractions: x is the offset plus 10 scaled pixels per
                // slot, over the width between the margins. With offset 100, multiplier 1, width
                // 1000 and margin 0, slot 3 sits at 0.13.
                Vector3 position = new Vector3(((OffsetX + (i * 10) * GUIManager.currentAspectRatioMultipler) / (Screen.width - 2 * CameraSetupMinigame.left)), OffsetY / Screen.height, 2);
                // Dividing by the parent's own scale keeps each digit at 32 by 64 relative to a
                // 1024 by 1536 reference.
                Vector2 scale = new Vector2(32f / 1024f / transform.localScale.x, 64f / 1536f / transform.localScale.y);

                NumbersTexturesArray[i].transform.position = position;
                NumbersTexturesArray[i].transform.localScale = scale;
            }
            else if (Size == NumberSizeEnum.Small)
            {
                // Small digits step 9 scaled pixels per slot and use a 28 by 56 size.
                Vector3 position = new Vector3(((OffsetX + (i * 9 * GUIManager.currentAspectRatioMultipler)) / (Screen.width - 2 * CameraSetupMinigame.left)), OffsetY / Screen.height, 2);
                Vector2 scale = new Vector2(28f / 1024f / transform.localScale.x, 56f / 1536f / transform.localScale.y);

                NumbersTexturesArray[i].transform.position = position;
                NumbersTexturesArray[i].transform.localScale = scale;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        for (int i = 0; i < 10; ++i)
        {
            if (i < DisplayNumber.Length)
            {
                int TextureID = 0;
                // A string such as "1,250" draws the comma with the eleventh texture; at most the
                // first ten characters are shown.
                if (char.IsNumber(DisplayNumber, i))
                {
                    TextureID = (int)char.GetNumericValue(DisplayNumber, i);
                }
                else
                {
                    TextureID = 10;
                }
                NumbersTexturesArray[i].enabled = true;
                NumbersTexturesArray[i].texture = TextureArray[TextureID];
            }
            else
            {
                NumbersTexturesArray[i].enabled = false;
            }
        }
    }
}
