/*
 * Plays the renderer's movie texture with the cursor locked and hidden, then loads scene 1 after
 * 115 seconds or as soon as Space is pressed.
 */
using System.Collections;

using UnityEngine;

public class VideoPlayback : MonoBehaviour
{
  private IEnumerator Start()
  {
    Cursor.lockState = CursorLockMode.Locked;
    Cursor.visible = false;

    (GetComponent<Renderer>().material.mainTexture as MovieTexture).Play();
    yield return new WaitForSeconds(115f);
    Application.LoadLevel(1);
  }

  private void Update()
  {
    if (Input.GetKeyDown(KeyCode.Space))
    {
      Application.LoadLevel(1);
    }
  }
}
