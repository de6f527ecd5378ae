/*
 * Loops the Sound clip while powered and pauses it when power drops.
 */
using UnityEngine;

public class OnPoweredAudio : PowerPlugin
{
    public AudioClip Sound;

    private AudioSource audio;

    protected void Awake()
    {
        // Reuses an existing AudioSource or adds one, then overwrites its clip and turns on
        // looping.
        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }

        audio = GetComponent<AudioSource>();
        audio.clip = Sound;
        audio.loop = true;
    }

    public override void InputPowered()
    {
        audio.Play();
    }

    public override void InputUnpowered()
    {
        audio.Pause();
    }
}
