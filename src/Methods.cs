using System;

using UnityEngine;

public static partial class Methods
{
  /// <summary>
  /// t at or above 1 snaps to target; t at or below 0 leaves rotation unchanged.
  /// </summary>
  public static void SlerpRotation(this Transform transform, Quaternion target, float t)
  {
    if (t >= 1)
    {
      transform.rotation = target;
    }
    else if (t > 0)
    {
      transform.rotation = Quaternion.Slerp(transform.rotation, target, t);
    }
  }

  /// <summary>
  /// t at or above 1 gives to; t above 0 that part of the way; t at or below 0, or NaN, gives from.
  /// </summary>
  public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
  {
    if (t >= 1)
    {
      return to;
    }
    else if (t > 0)
    {
      return from + (to - from) * t;
    }
    return from;
  }

  /// <summary>
  /// Moves position toward target as Lerp does.
  /// </summary>
  public static void LerpPosition(this Transform transform, Vector3 target, float t)
  {
    transform.position = Lerp(transform.position, target, t);
  }
}

/// <summary>
/// One bit per axis; combined members are ORs, e.g. XZ = 1|4 = 5.
/// </summary>
[Flags]
public enum Vector3Mask
{
  None = 0,
  X = 1 << 0,
  Y = 1 << 1,
  XY = X | Y,
  Z = 1 << 2,
  XZ = X | Z,
  YZ = Y | Z,
  XYZ = X | Y | Z
}
