/*
 * Replays the sprite's idle animation after random pauses. Whenever it stops, a wait between
 * delayFrom and delayTo seconds is drawn, and then idle plays again.
 */
using UnityEngine;
using System.Collections;

public class RandomAnimationHelper : MonoBehaviour {
	
	public float delayFrom;
	public float delayTo;
	private PackedSprite anim;
	private float delay = 0;
	private bool isDelay = false;
	
	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!anim.IsAnimating() && !isDelay) {
			// Set before the coroutine starts, so only one pause runs at a time.
			isDelay = true;
			delay = Random.Range(delayFrom,delayTo);
			StartCoroutine(PlayRandomAnim());
		}
	}
	
	IEnumerator PlayRandomAnim() {
		yield return new WaitForSeconds(delay);
		anim.PlayAnim("idle");
		isDelay = false;
	}

}
