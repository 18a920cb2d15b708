using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen to black and then loads LevelName through LevelLoader.LoadLevel, which fades
/// back from black. Kept across scene loads, like the other shared services.
/// </summary>
public class FadeToBlack : MonoBehaviour
{
	public bool isEnabled = true;
	
	public float fadeTime = 0.5f;
	
	public string LevelName { get; set; }
	
	public bool WasLoaded { get; set; }
	
	/// <summary>
	/// True while fading either way.
	/// </summary>
	public bool IsInFade
	{
		get { return isFadingToBlack || isFadingFromBlack; }
	}
	
	private bool isFadingToBlack;
	private bool isFadingFromBlack;
	private float alpha;
	private Texture2D blackTexture;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		blackTexture = new Texture2D(1, 1);
		blackTexture.SetPixel(0, 0, Color.black);
		blackTexture.Apply();
	}
	
	public void ToBlack()
	{
		StopAllCoroutines();
		isFadingFromBlack = false;
		StartCoroutine(FadeOut());
	}
	
	public void FromBlack()
	{
		StopAllCoroutines();
		isFadingToBlack = false;
		StartCoroutine(FadeIn());
	}
	
	IEnumerator FadeOut()
	{
		isFadingToBlack = true;
		while (alpha < 1f)
		{
			alpha = Mathf.Min(1f, alpha + Time.deltaTime / fadeTime);
			yield return null;
		}
		isFadingToBlack = false;
		LevelLoader.LoadLevel(LevelName, WasLoaded);
	}
	
	IEnumerator FadeIn()
	{
		isFadingFromBlack = true;
		while (alpha > 0f)
		{
			alpha = Mathf.Max(0f, alpha - Time.deltaTime / fadeTime);
			yield return null;
		}
		isFadingFromBlack = false;
	}
	
	void OnGUI()
	{
		if (alpha <= 0f)
			return;
		
		GUI.depth = -10;
		GUI.color = new Color(0f, 0f, 0f, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
		GUI.color = Color.white;
	}
}
