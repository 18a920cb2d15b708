/*
 * Plays the attached AudioSource when a Ball-tagged collider hits this object, if voices are
 * enabled.
 */
using UnityEngine;

public class PlayOnCollision : MonoBehaviour
{
	private AudioSource audioSource;

	private void Awake()
	{
		audioSource = audio;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag != "Ball")
			return;
		
		if (GameContext.IsVoicesEnabled)
		{
			audioSource.Play();
		}
	}
}
