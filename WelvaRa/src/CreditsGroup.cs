using UnityEngine;

/// <summary>
/// Moves the labels' vertical positions by the screen-height scale factor once, at start.
/// </summary>
public class CreditsGroup : MonoBehaviour {

    public SpriteText[] labels = new SpriteText[4];

	// Use this for initialization
	void Start () {
        foreach (SpriteText text in labels)
        {
            text.transform.position = new Vector3(text.transform.position.x, text.transform.position.y * GUIManager.currentAspectRatioMultipler, text.transform.position.z);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
