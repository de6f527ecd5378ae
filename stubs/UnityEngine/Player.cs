// Stand-in for the Unity player: it builds the scenes, runs the scripts each frame, and holds what
// the screen shows.
using System.Collections;

namespace UnityEngine;

public static class Player
{
  // The builders of scenes 0, 1, ...
  public static List<Action> Scenes = new();
  public static readonly List<GameObject> Objects = new();
  // What OnGUI drew in the last frame.
  public static readonly List<(string text, float alpha)> Labels = new();
  public static bool HasQuit;

  internal static int? next;
  internal static HashSet<KeyCode> down = new(), pressed = new();
  private static readonly HashSet<MonoBehaviour> awoken = new(), started = new();
  private static readonly List<(MonoBehaviour owner, IEnumerator steps)> routines = new();
  private static bool building;
  private static int frames;

  // The key is down in the next frame.
  public static void Press(KeyCode key) => pressed.Add(key);

  public static void Frame()
  {
    (down, pressed) = (pressed, new());
    foreach (var script in All<MonoBehaviour>().Where(started.Add))
    {
      if (script.Call("Start") is IEnumerator routine)
      {
        script.StartCoroutine(routine);
      }
    }
    Each("FixedUpdate");
    Physics.Step();
    Each("Update");
    foreach (var routine in routines.ToList())
    {
      // A coroutine ends with its object; one that waits is passed over until its time.
      if (!routine.owner.gameObject.activeInHierarchy || !(routine.steps.Current is WaitForSeconds wait && wait.until > Time.time) && !routine.steps.MoveNext())
      {
        routines.Remove(routine);
      }
    }
    Labels.Clear();
    Each("OnGUI");
    Time.time = ++frames / 60f;
    if (next is int level)
    {
      next = null;
      Load(level);
    }
  }

  internal static List<T> All<T>() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

  private static void Each(string message) => All<MonoBehaviour>().ForEach(script => script.Call(message));

  private static void Load(int level)
  {
    Disable(All<MonoBehaviour>());
    Objects.Clear();
    routines.Clear();
    awoken.Clear();
    started.Clear();
    Physics.contacts.Clear();
    Application.loadedLevel = level;
    building = true;
    Scenes[level]();
    building = false;
    Objects.ToList().ForEach(Wake);
  }

  // Awakes each script once, when its object is active and the scene is built.
  internal static void Wake(GameObject gameObject)
  {
    if (!building)
    {
      gameObject.transform.GetComponentsInChildren<MonoBehaviour>().Where(s => s.gameObject.activeInHierarchy && awoken.Add(s)).ToList().ForEach(s => s.Call("Awake"));
    }
  }

  internal static void Disable(IEnumerable<MonoBehaviour> scripts) => scripts.Where(awoken.Contains).ToList().ForEach(s => s.Call("OnDisable"));

  // Runs the routine to its first yield, then after Update in later frames.
  internal static void Run(MonoBehaviour owner, IEnumerator steps)
  {
    if (steps.MoveNext())
    {
      routines.Add((owner, steps));
    }
  }
}
