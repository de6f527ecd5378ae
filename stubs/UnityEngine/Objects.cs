// Stand-in for the Unity engine's objects, components and transforms.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public class Object
{
  public string name;

  /// <summary>
  /// Only null converts to false here; in Unity a destroyed object also does.
  /// </summary>
  public static implicit operator bool(Object o) => o is not null;

  // Clones the original's GameObject with its components' fields, and wakes the clone.
  public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
  {
    var source = ((Component)original).gameObject;
    var copy = new GameObject(source.name + "(Clone)");
    (copy.transform.position, copy.transform.rotation) = (position, rotation);
    // Only the original's own components are copied, not its child objects, whereas Unity's
    // Instantiate copies the whole hierarchy.
    foreach (var component in source.components.Skip(1))
    {
      var clone = (Component)component.MemberwiseClone();
      clone.gameObject = copy;
      copy.components.Add(clone);
    }
    Player.Wake(copy);
    return copy.components[source.components.IndexOf((Component)original)];
  }
}

public class GameObject : Object
{
  internal readonly List<Component> components = new();

  public GameObject(string name)
  {
    this.name = name;
    components.Add(transform = new Transform { gameObject = this });
    Player.Objects.Add(this);
  }

  public Transform transform { get; }
  public bool activeSelf { get; private set; } = true;
  internal bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

  public T AddComponent<T>() where T : Component, new()
  {
    var component = new T { gameObject = this };
    components.Add(component);
    Player.Wake(this);
    return component;
  }

  public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

  public void SetActive(bool value)
  {
    var was = activeInHierarchy;
    activeSelf = value;
    if (value)
    {
      // Reactivation awakes only scripts not awoken before and calls no OnEnable, which Unity
      // calls on each activation.
      Player.Wake(this);
    }
    else if (was)
    {
      Player.Disable(transform.GetComponentsInChildren<MonoBehaviour>());
    }
  }
}

public class Component : Object
{
  public GameObject gameObject { get; internal set; }
  public Transform transform => gameObject.transform;

  public T GetComponent<T>() => gameObject.GetComponent<T>();

  public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().Concat(transform.children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();
}

public class MonoBehaviour : Component
{
  public void StartCoroutine(IEnumerator routine) => Player.Run(this, routine);

  // Calls the script's own method, whatever its access, as Unity does.
  internal object Call(string name, params object[] args) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

// Pose relative to the parent; setting the parent keeps the world pose.
public class Transform : Component
{
  internal readonly List<Transform> children = new();
  internal Quaternion localRotation = Quaternion.identity;
  private Transform up;
  public Vector3 localPosition;

  public Vector3 position
  {
    get => up == null ? localPosition : up.position + up.rotation * localPosition;
    set => localPosition = up == null ? value : up.rotation.Inverse * (value - up.position);
  }

  public Quaternion rotation
  {
    get => up == null ? localRotation : up.rotation * localRotation;
    set => localRotation = up == null ? value : up.rotation.Inverse * value;
  }

  public Transform parent
  {
    get => up;
    set
    {
      var (p, r) = (position, rotation);
      up?.children.Remove(this);
      (up = value)?.children.Add(this);
      (position, rotation) = (p, r);
    }
  }
}
