/*
 * Plays short clips over a pool of AudioSource components added to this GameObject, growing the
 * pool up to maxAudioSouresCount. Each Play reuses the first idle source. Failing that, it adds a
 * source while under the limit, or else restarts the source at index 0 with the new clip and
 * rotates it to the back. Update records which sources are playing each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiChannelAudioSource : MonoBehaviour 
{
    /// <summary>
    /// Set in the Inspector; used as the list capacity and as the growth limit.
    /// </summary>
    public int maxAudioSouresCount;
    /// <summary>
    /// Per-call flag, set when an idle source was found and reset to false at the end of each Play
    /// that reaches the reuse path.
    /// </summary>
    private bool hasEmptySource;
    private List<AudioSource> audioSources = new List<AudioSource>();
    private List<AudioSource> playingAudioSources = new List<AudioSource>();

    private void Start()
    {
        // Replaces the initial list with an empty one sized to the limit; the capacity does not
        // cap Count.
        audioSources = new List<AudioSource>(maxAudioSouresCount);
    }

    public void Play(AudioClip clip)
    {
        // When the pool is empty, a source is created regardless of maxAudioSouresCount, so the
        // pool holds at least one source after the first call.
        if (audioSources.Count == 0)
        {
            var newSource = gameObject.AddComponent<AudioSource>();

            newSource.playOnAwake = false;
            newSource.clip = clip;
            newSource.Play();
            audioSources.Add(newSource);
        }
        else
        {
            foreach (var source in audioSources)
            {
                if (!source.isPlaying)
                {
                    source.clip = clip;
                    source.Play();
                    hasEmptySource = true;
                    break;
                }
            }

            if (!hasEmptySource)
            {
                if (audioSources.Count < maxAudioSouresCount)
                {
                    var newSource = gameObject.AddComponent<AudioSource>();

                    newSource.playOnAwake = false;
                    newSource.clip = clip;
                    newSource.Play();
                    audioSources.Add(newSource);
                }
                else if (audioSources.Count >= maxAudioSouresCount)
                {
                    audioSources[0].Stop();
                    audioSources[0].clip = clip;
                    audioSources[0].Play();

                    ResortAudioSources();
                }
            }

            hasEmptySource = false;  
        }
    }

    /// <summary>
    /// Uses the same selection as Play(clip), but also sets the volume on whichever source ends up
    /// playing.
    /// </summary>
    public void Play(AudioClip clip, float volume)
    {
        if (audioSources.Count == 0)
        {
            var newSource = gameObject.AddComponent<AudioSource>();
            newSource.volume = volume;
            newSource.playOnAwake = false;
            newSource.clip = clip;
            newSource.Play();
            audioSources.Add(newSource);
        }
        else
        {
            foreach (var source in audioSources)
            {
                if (!source.isPlaying)
                {
                    source.clip = clip;
                    source.volume = volume;
                    source.Play();
                    hasEmptySource = true;
                    break;
                }
            }

            if (!hasEmptySource)
            {
                if (audioSources.Count < maxAudioSouresCount)
                {
                    var newSource = gameObject.AddComponent<AudioSource>();

                    newSource.playOnAwake = false;
                    newSource.clip = clip;
                    newSource.volume = volume;
                    newSource.Play();
                    audioSources.Add(newSource);
                }
                else if (audioSources.Count >= maxAudioSouresCount)
                {
                    audioSources[0].Stop();
                    audioSources[0].clip = clip;
                    audioSources[0].volume = volume;
                    audioSources[0].Play();

                    ResortAudioSources();
                }
            }

            hasEmptySource = false;  
        }
    }

    /// <summary>
    /// Rotates the list left by one, so [A, B, C] becomes [B, C, A] and sources are stolen in
    /// round-robin order.
    /// </summary>
    private void ResortAudioSources()
    {
        var swapSource = audioSources[0];

        for (int i = 1; i < audioSources.Count; i++)
        {
            audioSources[i - 1] = audioSources[i];
        }

        audioSources[audioSources.Count - 1] = swapSource;
    }

    private void Update()
    {
        playingAudioSources.Clear();

        foreach (var audioSource in audioSources)
        {
            if (audioSource.isPlaying)
            {
                playingAudioSources.Add(audioSource);
            }
        }
    }
}
