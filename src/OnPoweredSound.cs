/*
 * Plays the Sound clip once each time power arrives. Awake first adds an AudioSource if the object
 * has none.
 */
using UnityEngine;

public class OnPoweredSound : PowerPlugin
{
  public AudioClip Sound;

  private AudioSource audio;

  protected void Awake()
  {
    if (GetComponent<AudioSource>() == null)
    {
      gameObject.AddComponent<AudioSource>();
    }
    audio = GetComponent<AudioSource>();
  }

  public override void InputPowered()
  {
    audio.PlayOneShot(Sound);
  }
}
