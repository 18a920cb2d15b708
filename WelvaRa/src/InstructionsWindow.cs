using UnityEngine;

/// <summary>
/// The instructions panel: the Instructions button shows it and a mouse release hides it.
/// </summary>
public class InstructionsWindow : MonoBehaviour
{
    public void SetActive(bool active)
    {
        guiTexture.enabled = active;
    }
}
