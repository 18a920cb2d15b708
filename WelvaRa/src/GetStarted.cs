using UnityEngine;

/// <summary>
/// The get-started panel shown when the game opens; the first mouse release hides it.
/// </summary>
public class GetStarted : MonoBehaviour
{
    public void SetActive(bool active)
    {
        guiTexture.enabled = active;
    }
}
