using UnityEngine;

/// <summary>
/// Popup picture for a pin or target event: shows the texture of its CalloutType, then destroys
/// itself after Lifespan seconds.
/// </summary>
public class Callout : MonoBehaviour
{
    public enum CalloutTypeEnum
    {
        AllPinsHit,
        BonusSpin
    };

    public CalloutTypeEnum CalloutType;
    public Texture AllPinsHitTexture;
    public Texture BonusSpinTexture;
    public float Lifespan = 1.5f;

    private void Start()
    {
        // The type is set by the spawner right after Instantiate, so it is read here and not in
        // Awake.
        guiTexture.texture = CalloutType == CalloutTypeEnum.AllPinsHit ? AllPinsHitTexture : BonusSpinTexture;
        Destroy(gameObject, Lifespan);
    }
}
