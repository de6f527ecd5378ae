/*
 * Once powered, slerps the transform toward the Euler rotation Angle each frame and lands on it
 * exactly after two seconds.
 */
using UnityEngine;

public class OnPoweredRotate : PowerPlugin
{
  public Vector3 Angle;

  private bool isRotated;

  private float t;

  protected void Update()
  {
    if (isRotated)
    {
      // t grows by 0.5 per second, and SlerpRotation snaps to the target once t reaches 1, which
      // takes two seconds.
      t += Time.deltaTime / 2;
      transform.SlerpRotation(Quaternion.Euler(Angle), t);
    }
  }

  public override void InputPowered()
  {
    isRotated = true;
  }
}
