/*
 * Each frame, sets the sound's pitch and volume from the body's speed.
 */
using UnityEngine;

public class RollingSound : MonoBehaviour
{
  private const float PitchPerSpeed = 0.5f;

  private const float VolumePerSpeed = 1f;

  private AudioSource audio;

  private Rigidbody rigidbody;

  protected void Start()
  {
    audio = GetComponent<AudioSource>();
    rigidbody = GetComponent<Rigidbody>();
  }

  protected void Update()
  {
    // Both scale linearly with speed, e.g. at 2 units per second pitch is 1 and volume is 2, which
    // AudioSource caps at 1.
    audio.pitch = rigidbody.velocity.magnitude * PitchPerSpeed;
    audio.volume = rigidbody.velocity.magnitude * VolumePerSpeed;
  }
}
