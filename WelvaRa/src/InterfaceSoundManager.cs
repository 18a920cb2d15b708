/*
 * A Unity component that registers itself in GameContext on Awake and plays interface sounds
 * through its MultiChannelAudioSource. The Click clip is cached, and any other named clip is
 * loaded on each call.
 */
using UnityEngine;

public class InterfaceSoundManager : MonoBehaviour
{
    private AudioClip click;

    public MultiChannelAudioSource audioSource;

    public InterfaceSoundManager()
    {
    }

    private void Awake()
    {
        GameContext.InterfaceSoundManager = this;
        click = ResourceManager.LoadInterfaceSound("Click");
        audioSource = gameObject.GetComponent<MultiChannelAudioSource>();

    }

    public void PlaySound(string name)
    {
        AudioClip soundToPlay;
        if (name == "Click")
        {
            soundToPlay = click;
        }
        else
        {
            soundToPlay = ResourceManager.LoadInterfaceSound(name);
        }

        // Sounds play only while GameContext.IsVoicesEnabled is true.
        if (GameContext.IsVoicesEnabled)
        {
            audioSource.Play(soundToPlay);
        }


    }
}
