// Stand-in for the Unity engine's physics: boxes, falling bodies, rays and triggers; no collisions.

namespace UnityEngine;

// An axis-aligned box centred on its transform.
public class Collider : Component
{
  public Vector3 size = new(1, 1, 1);
  public bool isTrigger;

  /// <summary>
  /// The box ignores the transform's rotation and scale, unlike Unity's box colliders.
  /// </summary>
  internal Vector3 min => transform.position - size / 2;
  internal Vector3 max => transform.position + size / 2;

  internal bool Overlaps(Vector3 min, Vector3 max) => Enumerable.Range(0, 3).All(i => this.min[i] <= max[i] && min[i] <= this.max[i]);
}

public class Rigidbody : Component
{
  public Vector3 velocity;
  public bool isKinematic, useGravity = true;

  public Vector3 position { get => transform.position; set => transform.position = value; }
  public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

  /// <summary>
  /// The force goes straight into velocity; Unity's default force mode scales it by the time step
  /// and divides it by the mass.
  /// </summary>
  public void AddForce(Vector3 force) => velocity += force;
}

public static class Physics
{
  internal static readonly HashSet<(Collider, Collider)> contacts = new();

  // A collider that holds the origin is not counted.
  public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
  {
    direction /= direction.magnitude;
    return Player.All<Collider>().Any(collider =>
    {
      float near = 0, far = maxDistance;
      for (var i = 0; i < 3; i++)
      {
        float a = (collider.min[i] - origin[i]) / direction[i], b = (collider.max[i] - origin[i]) / direction[i];
        (near, far) = (Math.Max(near, Math.Min(a, b)), Math.Min(far, Math.Max(a, b)));
      }
      return near <= far && !collider.Overlaps(origin, origin);
    });
  }

  // Bodies fall and move, then triggers hear of bodies that start or stop overlapping them.
  internal static void Step()
  {
    foreach (var body in Player.All<Rigidbody>().Where(b => !b.isKinematic))
    {
      body.velocity += new Vector3(0, body.useGravity ? -9.81f : 0, 0) * Time.deltaTime;
      body.position += body.velocity * Time.deltaTime;
    }
    var colliders = Player.All<Collider>();
    foreach (var trigger in colliders.Where(c => c.isTrigger))
    {
      foreach (var other in colliders.Where(c => c != trigger && c.GetComponent<Rigidbody>() != null))
      {
        var inside = trigger.Overlaps(other.min, other.max);
        if (inside ? contacts.Add((trigger, other)) : contacts.Remove((trigger, other)))
        {
          trigger.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Call(inside ? "OnTriggerEnter" : "OnTriggerExit", other));
        }
      }
    }
  }
}
