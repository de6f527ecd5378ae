// Stand-in for the Unity engine's devices and settings. Sound and video can't be heard or seen
// here: they write a line to the console.
using System.Text.Json;

namespace UnityEngine;

public class AudioClip : Object { }

public class Texture : Object { }

public class Material : Object { public Texture mainTexture; }

public class Renderer : Component { public Material material; }

public class MovieTexture : Texture
{
  public bool isPlaying { get; private set; }

  public void Play()
  {
    isPlaying = true;
    Console.WriteLine("movie " + name + " plays");
  }
}

public class AudioSource : Component
{
  public AudioClip clip;
  public bool loop;
  public float pitch = 1, volume = 1;

  public bool isPlaying { get; private set; }

  public void Play()
  {
    isPlaying = true;
    Log("plays", clip);
  }

  public void Pause()
  {
    isPlaying = false;
    Log("pauses", clip);
  }

  public void PlayOneShot(AudioClip clip) => Log("plays once", clip);

  private void Log(string what, AudioClip clip) => Console.WriteLine(gameObject.name + " " + what + " " + clip?.name);
}

public enum KeyCode { None, Space, Backspace, Delete, Escape, F, H, K, L, M, N, R, V }

public static class Input
{
  public static bool GetKeyDown(KeyCode key) => Player.down.Contains(key);
}

public static class Time
{
  /// <summary>
  /// Every frame lasts exactly 1/60 s here, and smoothDeltaTime equals it; Unity measures deltaTime
  /// from the real frame time.
  /// </summary>
  public static float deltaTime => 1f / 60;
  public static float smoothDeltaTime => deltaTime;
  internal static float time;
}

public static class Application
{
  public static bool isPlaying => true;
  public static int loadedLevel { get; internal set; }

  // Takes effect at the end of the frame.
  public static void LoadLevel(int index) => Player.next = index;

  public static void Quit() => Player.HasQuit = true;
}

public static class Screen
{
  /// <summary>
  /// This is a fixed list of three, whereas Unity lists the modes the monitor supports.
  /// </summary>
  public static readonly Resolution[] resolutions = { new(800, 600), new(1280, 720), new(1920, 1080) };
  public static bool fullScreen;
  public static int width = 1920, height = 1080;

  public static void SetResolution(int width, int height, bool fullscreen) => (Screen.width, Screen.height, fullScreen) = (width, height, fullscreen);
}

// Levels 0 to 6; each level carries its own vsync, so a change of level sets it to 0.
public static class QualitySettings
{
  private static int level = 6;
  public static int vSyncCount;

  public static int GetQualityLevel() => level;
  public static void SetQualityLevel(int index) => (level, vSyncCount) = (Math.Clamp(index, 0, 6), 0);
  /// <summary>
  /// applyExpensiveChanges is ignored here, as in DecreaseLevel; Unity uses it to decide whether
  /// costly changes such as anti-aliasing apply at once.
  /// </summary>
  public static void IncreaseLevel(bool applyExpensiveChanges) => SetQualityLevel(level + 1);
  public static void DecreaseLevel(bool applyExpensiveChanges) => SetQualityLevel(level - 1);
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
  public static CursorLockMode lockState;
  public static bool visible = true;
}

public static class GUI { public static Color color; }

public static class GUILayout
{
  public static void Label(string text) => Player.Labels.Add((text, GUI.color.a));
}

public class WaitForSeconds
{
  internal readonly float until;

  public WaitForSeconds(float seconds) => until = Time.time + seconds;
}

// Kept in a JSON file of the program's own in the user's application-data folder.
public static class PlayerPrefs
{
  private static readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppDomain.CurrentDomain.FriendlyName, "PlayerPrefs.json");
  private static readonly Dictionary<string, string> keys = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new();

  public static string GetString(string key) => keys.GetValueOrDefault(key, "");
  public static bool HasKey(string key) => keys.ContainsKey(key);
  /// <summary>
  /// Each change is written to the file at once, whereas Unity keeps changes in memory until
  /// PlayerPrefs.Save or the application quits.
  /// </summary>
  public static void SetString(string key, string value) => Write(() => keys[key] = value);
  public static void DeleteKey(string key) => Write(() => keys.Remove(key));
  public static void DeleteAll() => Write(keys.Clear);

  private static void Write(Action change)
  {
    change();
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    File.WriteAllText(path, JsonSerializer.Serialize(keys));
  }
}
