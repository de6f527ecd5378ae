// The host's part: builds the scenes, runs typed commands and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

// Scene indices follow list order: the intro is level 0 and the game level 1.
Player.Scenes = new List<Action> { Scenes.Intro, Scenes.Game };
// LoadLevel only records the index, and the intro is built at the end of the Frame below. Draw
// then shows its state, and its scripts get Start in the following frame.
Application.LoadLevel(0);
Player.Frame();
Draw();
// Runs until a script quits or input ends, when ReadLine gives null; Draw runs after every
// command, recognised or not.
for (string line; !Player.HasQuit && (line = Console.ReadLine()) != null; Draw())
{
  // The appended empty word lets words[1] be read for one-word lines. For example, 'space' becomes
  // ["space", ""], which is two words and parses case-insensitively as KeyCode.Space, while 'wait
  // 2' has three words and is not a key. A blank line gives just [""] and falls through to the
  // usage message.
  var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
  if (words.Length == 2 && Enum.TryParse(words[0], true, out KeyCode key))
  {
    // Press only queues the key; it counts as down in the next Frame, so one frame is run to
    // deliver it.
    Player.Press(key);
    Player.Frame();
  }
  else if (words[0] == "wait" && float.TryParse(words[1], out var seconds))
  {
    // Time advances 1/60 s per frame, so 'wait 2' runs 120 frames. A fraction rounds up to a whole
    // frame, and zero or a negative value runs none.
    for (var i = 0; i < seconds * 60; i++)
    {
      Player.Frame();
    }
  }
  else if (words[0] == "power" || words[0] == "unpower")
  {
    // Every object of that name is reached, inactive ones included, since Player.Objects holds
    // them all. Where(p => p) uses Object's bool conversion to drop objects without a PowerPlugin,
    // so an unknown name does nothing.
    foreach (var plugin in Player.Objects.Where(o => o.name == words[1]).Select(o => o.GetComponent<PowerPlugin>()).Where(p => p))
    {
      (words[0] == "power" ? (Action)plugin.InputPowered : plugin.InputUnpowered)();
    }
  }
  else if (words[0] == "show")
  {
    foreach (var o in Player.Objects)
    {
      // Either component may be missing; its null then tests false below and its part of the line
      // is left out.
      var (audio, body) = (o.GetComponent<AudioSource>(), o.GetComponent<Rigidbody>());
      Console.WriteLine($"{o.name} active={o.activeSelf} position={o.transform.position} rotation={o.transform.rotation}"
        + (audio ? $" audio={audio.clip?.name} playing={audio.isPlaying} loop={audio.loop} pitch={audio.pitch:F2} volume={audio.volume:F2}" : "")
        + (body ? $" kinematic={body.isKinematic}" : ""));
    }
  }
  else
  {
    Console.WriteLine($"'{line}' is no command; commands: a key ({string.Join(", ", Enum.GetNames<KeyCode>())}), wait S, power NAME, unpower NAME, show");
  }
}

static void Draw()
{
  // Labels holds what OnGUI drew in the last Frame; line breaks become ' | ' so each label stays
  // on one console line.
  Player.Labels.ForEach(label => Console.WriteLine($"label alpha={label.alpha:F2}: {label.text.Replace("\n", " | ")}"));
  Console.WriteLine($"scene {Application.loadedLevel}, display {Screen.width}x{Screen.height} fullscreen={Screen.fullScreen} quality={QualitySettings.GetQualityLevel()} vsync={QualitySettings.vSyncCount} cursor={Cursor.lockState} visible={Cursor.visible}");
}

// The scenes as the engine's editor would lay them out; art is a blank placeholder.
public static class Scenes
{
  public static void Intro()
  {
    var screen = Make("Screen", 0);
    screen.AddComponent<Renderer>().material = new Material { mainTexture = new MovieTexture { name = "intro" } };
    screen.AddComponent<VideoPlayback>();
  }

  public static void Game()
  {
    Make("Quality", 0).AddComponent<Quality>();

    // Tiles of 2x2x2, 2 units apart in an L; the wall prefab has no collider and stands aside.
    var maze = Make("Tunnel", 0);
    maze.AddComponent<Tunneling>().Prefab = Make("Wall", 0, -100).AddComponent<Renderer>().transform;
    // The Tunnel object is itself the tile at the origin, and the other three are its children at
    // (2,0,0), (0,0,2) and (0,0,4).
    foreach (var tile in new[] { maze, Make("Tile", 2, 0, 0, maze), Make("Tile", 0, 0, 2, maze), Make("Tile", 0, 0, 4, maze) })
    {
      tile.AddComponent<Collider>().size = new Vector3(2, 2, 2);
    }

    // With gravity off, Physics.Step leaves the velocity as set, so the ball moves 0.5 units per
    // second along x, which is 0.5/60 per frame.
    var ball = Make("Ball", 0, 0, -10);
    var body = ball.AddComponent<Rigidbody>();
    (body.useGravity, body.velocity) = (false, new Vector3(0.5f, 0, 0));
    ball.AddComponent<Collider>();
    ball.AddComponent<AudioSource>().clip = new AudioClip { name = "rolling" };
    ball.AddComponent<RigidbodyRolling>();
    ball.AddComponent<RollingSound>();

    Make("Hum", 10).AddComponent<OnPoweredAudio>().Sound = new AudioClip { name = "hum" };
    Make("Bell", 12).AddComponent<OnPoweredSound>().Sound = new AudioClip { name = "bell" };
    var door = Make("Door", 14).AddComponent<OnPoweredDoor>();
    (door.Left, door.Right) = (Make("Left", 14, 0, 0, door.gameObject).transform, Make("Right", 14, 0, 0, door.gameObject).transform);
    Make("Bridge", 16).AddComponent<OnPoweredEnable>().Default = false;
    var lift = Make("Lift", 18).AddComponent<OnPoweredMove>();
    (lift.Offset, lift.Duration) = (new Vector3(0, 3, 0), 1);
    var crate = Make("Crate", 20, 5);
    // Physics.Step skips kinematic bodies, so the crate hangs at y=5 while this flag stays set.
    crate.AddComponent<Rigidbody>().isKinematic = true;
    crate.AddComponent<OnPoweredRigidbody>();
    Make("Gate", 22).AddComponent<OnPoweredRotate>().Angle = new Vector3(0, 90, 0);
  }

  private static GameObject Make(string name, float x, float y = 0, float z = 0, GameObject parent = null)
  {
    var o = new GameObject(name);
    (o.transform.parent, o.transform.position) = (parent?.transform, new Vector3(x, y, z));
    return o;
  }
}
