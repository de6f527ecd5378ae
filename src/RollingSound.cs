using UnityEngine;

public class RollingSound : MonoBehaviour
{
  private const float K = 0.5f; // Pitch.

  private const float C = 1f; // Volume.

  private AudioSource audio;

  private Rigidbody rigidbody;

  protected void Start()
  {
    audio = GetComponent<AudioSource>();
    rigidbody = GetComponent<Rigidbody>();
  }

  protected void Update()
  {
    // At 2 units per second pitch is 1; a still ball is silent.
    audio.pitch = rigidbody.velocity.magnitude * K;
    audio.volume = rigidbody.velocity.magnitude * C;
  }
}
