/*
 * Shows each splash prefab in turn, fading it in, holding it and fading it out, then loads the
 * MainMenu level. ShowScreens polls every frame and starts FadeOut only while isShown is false.
 * FadeOut sets that flag before its first yield and advances currentScreen when done. With the
 * defaults a screen takes about 4 + 6 + 4 = 14 seconds, and an empty array loads the menu at once.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenController : MonoBehaviour {
	public GameObject[] splashScreensPrefabs;
	
	GameObject currentSplashScreen;
	
	public float fadeTime = 4.0f;
	public float showTime = 6.0f;
	
	int currentScreen;
	
	bool isShown;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(ShowScreens());
	}
	
	IEnumerator ShowScreens() {
		while (currentScreen < splashScreensPrefabs.Length) {
			if (!isShown) {
				currentSplashScreen = (GameObject)Instantiate(splashScreensPrefabs[currentScreen]);
				StartCoroutine(FadeOut());
			}
			yield return null;
		}
		Application.LoadLevel("MainMenu");
	}
	
	IEnumerator FadeOut() {
		isShown = true;
		Color c = currentSplashScreen.renderer.material.color;
		c.a = 0;
		// fade in
		while (c.a < 1) {
			c.a += Time.deltaTime/fadeTime;
			currentSplashScreen.renderer.material.color = c;
			yield return null;
		}
		c.a = 1;
		currentSplashScreen.renderer.material.color = c;
		yield return new WaitForSeconds(showTime);
		// fade out
		while (c.a > 0) {
			c.a -= Time.deltaTime/fadeTime;
			currentSplashScreen.renderer.material.color = c;
			yield return null;
		}
		Destroy(currentSplashScreen);
		isShown = false;
		currentScreen++;
	}
}
