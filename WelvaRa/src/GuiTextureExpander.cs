/*
 * Divides the object's x scale once at start by how much the screen is wider than 4:3.
 */
using UnityEngine;

public class GuiTextureExpander : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// At 1920x1080 the 4:3 width is 1440, so x scale is divided by 1.333.
		this.transform.localScale = new Vector3(this.transform.localScale.x / (Screen.width / (Screen.height * 4f / 3f)), this.transform.localScale.y, this.transform.localScale.z);
	}
	
}
