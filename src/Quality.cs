/*
 * Handles settings hotkeys and on-screen messages. Start restores fullscreen, quality level, vsync
 * and resolution from saved prefs. Update applies each key's change, saves it under the same key
 * and posts a message. Each message object is shared between a countdown coroutine, which removes
 * it when its time runs out, and OnGUI, which draws every current message using its remaining time
 * as alpha.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class Quality : MonoBehaviour
{
  public List<Message> Messages;

  private bool showHelp;

  protected void Start()
  {
    // Messages must exist before NewMessage inserts into it, and this replaces whatever list the
    // inspector held.
    Messages = new List<Message>();
    NewMessage("H = toggle help\nWASD = move\nSPACE = jump\nLMB = interact when mouse visible\nK/L = decrease/increase quality\nN/M = cycle resolutions\nF = toggle fullscreen\nV = cycle vsync\nR = retry\nBACKSPACE = new game", 5f);

    Screen.fullScreen = "Fullscreen".Load(true);

    QualitySettings.SetQualityLevel("QualitySettings".Load(6));
    QualitySettings.vSyncCount = "VSync".Load(1);
    // Resolution is only applied if one was saved. The modulo keeps a stored index in range if the
    // list of available resolutions has become shorter.
    if (PlayerPrefs.HasKey("Resolution"))
    {
      var resolution = Screen.resolutions["Resolution".Load(Screen.resolutions.Length - 1) % Screen.resolutions.Length];
      Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }
  }

  protected void Update()
  {
    if (Input.GetKeyDown(KeyCode.F))
    {
      Screen.fullScreen = !Screen.fullScreen;
      Screen.fullScreen.Save("Fullscreen");
      NewMessage("FullScreen: " + Screen.fullScreen, 2f);
    }
    if (Input.GetKeyDown(KeyCode.K))
    {
      QualitySettings.DecreaseLevel(true);
      QualitySettings.GetQualityLevel().Save("QualitySettings");
      // Each quality level carries its own vSyncCount, so the saved vsync choice is reapplied
      // after every level change.
      QualitySettings.vSyncCount = "VSync".Load(1);
      NewMessage("Quality: " + QualitySettings.GetQualityLevel(), 2f);
    }
    if (Input.GetKeyDown(KeyCode.L))
    {
      QualitySettings.IncreaseLevel(true);
      QualitySettings.GetQualityLevel().Save("QualitySettings");
      QualitySettings.vSyncCount = "VSync".Load(1);
      NewMessage("Quality: " + QualitySettings.GetQualityLevel(), 2f);
    }
    if (Input.GetKeyDown(KeyCode.V))
    {
      // Cycles 0, 1, 2, 0. The message labels 1 as "60" and 2 as "30".
      QualitySettings.vSyncCount = (QualitySettings.vSyncCount + 1) % 3;
      QualitySettings.vSyncCount.Save("VSync");
      NewMessage("VSync: " + (QualitySettings.vSyncCount == 0 ? "No" : QualitySettings.vSyncCount == 1 ? "60" : "30"), 2f);
    }
    if (Input.GetKeyDown(KeyCode.N))
    {
      // Steps down with wraparound. Length is added before the modulo because C# % keeps the sign,
      // e.g. with 5 resolutions and 0 saved: (0 - 1 + 5) % 5 = 4.
      var resolution = ("Resolution".Load(Screen.resolutions.Length - 1) - 1 + Screen.resolutions.Length) % Screen.resolutions.Length;
      resolution.Save("Resolution");
      // We need to do this due to web player not supporting fullscreen resolution switching.
      var r = Screen.resolutions[resolution];
      Screen.SetResolution(r.width, r.height, Screen.fullScreen);
      NewMessage("Resolution: " + r.width + "x" + r.height, 2f);
    }
    if (Input.GetKeyDown(KeyCode.M))
    {
      // An unsaved index defaults to the last resolution, so with 5 resolutions the first M press
      // gives (4 + 1) % 5 = 0.
      var resolution = ("Resolution".Load(Screen.resolutions.Length - 1) + 1) % Screen.resolutions.Length;
      resolution.Save("Resolution");
      // We need to do this due to web player not supporting fullscreen resolution switching.
      var r = Screen.resolutions[resolution];
      Screen.SetResolution(r.width, r.height, Screen.fullScreen);
      NewMessage("Resolution: " + r.width + "x" + r.height, 2f);
    }
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      Application.Quit();
    }
    if (Input.GetKeyDown(KeyCode.R))
    {
      Application.LoadLevel(Application.loadedLevel);
    }

    if (Input.GetKeyDown(KeyCode.H))
    {
      showHelp = !showHelp;

      // If the help message is still listed, only the flag is toggled; its running coroutine keeps
      // it alive while showHelp is true and lets it fade once false.
      if (Messages.Where(message => message.Text.StartsWith("H")).Any())
      {
        return;
      }

      NewMessage("H = toggle help\nWASD = move\nSPACE = jump\nLMB = interact when mouse visible\nK/L = decrease/increase quality\nN/M = cycle resolutions\nF = toggle fullscreen\nV = cycle vsync\nR = retry\nBACKSPACE = new game", 5f);
    }

    if (Input.GetKeyDown(KeyCode.Backspace))
    {
      // Backspace clears only the checkpoint keys and keeps settings, while Delete below wipes all
      // prefs before reloading the scene.
      Prefs.Delete("CheckpointPosition");
      Prefs.Delete("CheckpointRotation");
      Application.LoadLevel(Application.loadedLevel);
    }
    if (Input.GetKeyDown(KeyCode.Delete))
    {
      Prefs.DeleteAll();
      Application.LoadLevel(Application.loadedLevel);
    }
  }

  private void NewMessage(string text, float time = 2)
  {
    // Newest messages go first, so OnGUI draws them at the top.
    Messages.Insert(0, new Message { Text = text, Time = time });
    StartCoroutine(MessageEnumerator(Messages[0]));
  }

  private IEnumerator MessageEnumerator(Message message)
  {
    while (message.Time > 0f)
    {
      // Time also drives alpha in OnGUI, so a message fades out over its last second.
      message.Time -= Time.smoothDeltaTime;
      if (showHelp && message.Text.StartsWith("H"))
      {
        // Holding Time at 1 keeps the help text fully visible for as long as help is toggled on.
        message.Time = 1f;
      }
      yield return null;
    }
    Messages.Remove(message);
  }

  protected void OnGUI()
  {
    foreach (var message in Messages)
    {
      GUI.color = new Color(1, 1, 1, message.Time);
      GUILayout.Label(message.Text);
    }
  }

  /// <summary>
  /// A class rather than a struct, so the coroutine's countdown changes the same object that OnGUI
  /// draws.
  /// </summary>
  public class Message
  {
    public string Text = string.Empty;

    public float Time = 2f;
  }
}
