/*
 * Holds a quality flag and the two textures for its toggle states.
 */
using UnityEngine;

public class QualityToggle : MonoBehaviour
{
    public bool IsHighQuality = true;
    public Texture ToggleOnTexture;
    public Texture ToggleOffTexture;
}
