/*
 * Plays a comma-separated list of voiceover clips in order through one AudioSource, and registers
 * itself in GameContext on Awake. Each new list replaces any pending one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VoiceoverManager : MonoBehaviour
{
    public AudioSource audioSource;

    private Queue<AudioClip> audioClips = new Queue<AudioClip>();

    private void Awake()
    {
        GameContext.VoiceoverManager = this;
    }

    public void SetVoiceover(string voiceover)
    {
        audioClips.Clear();

        // A coroutine started by name can only be stopped by name, which is why PlayVoiceover is
        // started with a string.
        StopCoroutine("PlayVoiceover");
        audioSource.Stop();

        if (voiceover != null)
        {
            string[] clipNames = voiceover.Split(',');
            for (int i = 0; i < clipNames.Length; i++)
            {
                clipNames[i] = clipNames[i].Trim();
                audioClips.Enqueue(ResourceManager.LoadVoiceoverAudioClip(clipNames[i]));
            }
        }
        else
        {
            return;
        }

        if (audioClips.Count > 0)
        {
            StartCoroutine("PlayVoiceover");
        }
    }

    private IEnumerator PlayVoiceover()
    {
        while(audioClips.Count > 0)
        {
            // Each clip waits until no cutscene is shown and the previous clip has finished, then
            // 0.2 seconds more. With voices disabled the clip is still dequeued, so it is skipped
            // rather than held.
            while (CutScene.IsShown || audioSource.isPlaying)
            {
                yield return 0;
            }
            yield return new WaitForSeconds(0.2f);
            if (audioClips.Count > 0)
            {
                audioSource.clip = audioClips.Dequeue();
                audioSource.pitch = 1;
                audioSource.loop = false;
                if (GameContext.IsVoicesEnabled)
                {
                    audioSource.Play();
                }
            }
        }
    }
}
