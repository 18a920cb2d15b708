/*
 * Shows a button as on or off by putting one of two assigned textures on the object's GUITexture,
 * and hands that GUITexture out so callers can use it directly.
 */
using UnityEngine;

public class FooterButton : MonoBehaviour
{
    public Texture enabledTexture;
    public Texture disabledTexture;

    private bool isEnabled;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    
    public void SetEnabled(bool flag)
    {
        isEnabled = flag;
        if(isEnabled)
        {
            guiTexture.texture = enabledTexture;
        }
        else
        {
            guiTexture.texture = disabledTexture;
        }
    }
    public GUITexture GetGUITexture()
    {
        return guiTexture;
    }
}
