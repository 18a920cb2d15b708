/*
 * On start, loops the attached audio and plays it only when music is enabled; otherwise it stops
 * and disables it.
 */
using UnityEngine;

public class IndependentAudioSource : MonoBehaviour 
{
    private void Start()
    {
        audio.loop = true;

        if (GameContext.IsMusicEnabled)
        {
            audio.Play();
            audio.enabled = true;
        }
        else
        {
            audio.Stop();
            audio.enabled = false;
        }
    }
}
