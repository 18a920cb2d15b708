/*
 * Plays the attached sound when a Ball-tagged object hits it, provided voices are on and the sound
 * is not already playing.
 */
using UnityEngine;

public class Spring : MonoBehaviour
{
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = audio;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag != "Ball") return;

        if (!audioSource.isPlaying && GameContext.IsVoicesEnabled)
        {            
            audioSource.Play();
        }
    }
}
