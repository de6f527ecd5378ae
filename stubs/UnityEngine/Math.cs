// Stand-in for the Unity engine's math types; rotations are handed to System.Numerics.
using N = System.Numerics;

namespace UnityEngine;

/// <summary>
/// The record's == compares components exactly, whereas Unity's Vector3 == counts vectors within
/// about 1e-5 of each other as equal.
/// </summary>
public record struct Vector3(float x, float y, float z)
{
  public static Vector3 zero => new(0, 0, 0);
  public static Vector3 up => new(0, 1, 0);
  public static Vector3 right => new(1, 0, 0);
  public static Vector3 forward => new(0, 0, 1);
  public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

  internal float this[int i] => i == 0 ? x : i == 1 ? y : z;

  public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
  public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
  public static Vector3 operator -(Vector3 a) => a * -1;
  public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
  public static Vector3 operator /(Vector3 a, float f) => a * (1 / f);

  public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
  internal N.Quaternion q;
  private Quaternion(N.Quaternion q) => this.q = q;

  public static Quaternion identity => new(N.Quaternion.Identity);
  internal Quaternion Inverse => new(N.Quaternion.Inverse(q));

  public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

  // Unity's order: about z, then x, then y.
  public static Quaternion Euler(float x, float y, float z) => new(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));

  public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));

  public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);

  public static Vector3 operator *(Quaternion a, Vector3 v)
  {
    var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
    return new Vector3(r.X, r.Y, r.Z);
  }

  public override string ToString() => $"({q.X:F2}, {q.Y:F2}, {q.Z:F2}, {q.W:F2})";
}

public record struct Color(float r, float g, float b, float a);

public record struct Resolution(int width, int height);
