/*
 * Drives the example's scenes through the stub Player at 60 frames per second, pressing keys,
 * powering plug-ins and advancing time. It then checks display and quality settings, saved values,
 * transforms, labels and console output. The constructor clears saved values and loads the game,
 * so each test begins as a first run. Player, Screen, Cursor and PlayerPrefs are static and
 * shared, which is why the assembly turns off parallel tests. Load queues scenes and runs two
 * frames, one to build and awake the scene and one to start its scripts; Press delivers a key in
 * one frame, and Run advances whole frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the example's scenes as the player runs them.
public class GameTests
{
  public GameTests()
  {
    Prefs.DeleteAll();
    Load(Scenes.Game);
  }

  private static Quality Quality => Find<Quality>("Quality");

  /// <summary>
  /// Index 0 is read as the newest message, as the assertions after each key press expect.
  /// </summary>
  private static string Message => Quality.Messages[0].Text;

  private static (bool, int, int) Display => (Screen.fullScreen, QualitySettings.GetQualityLevel(), QualitySettings.vSyncCount);

  [Theory]
  [InlineData(true)]
  [InlineData(false)]
  public void IntroPlaysThenLoadsTheGameOnSpaceOrAfter115Seconds(bool space)
  {
    // Cursor settings are static and may have been hidden by an earlier test; setting visible
    // first lets the next assertion show that the intro hides it.
    Cursor.visible = true;
    Load(Scenes.Intro, Scenes.Game);
    Assert.Equal((CursorLockMode.Locked, false, true), (Cursor.lockState, Cursor.visible, (Find<Renderer>("Screen").material.mainTexture as MovieTexture).isPlaying));
    // With Space, the game loads at the end of the press frame. With None, the intro plays on: it
    // is still level 0 after the 114.8 s run and becomes level 1 once 0.2 s more pass the 115 s
    // mark.
    Press(space ? KeyCode.Space : KeyCode.None);
    Run(space ? 0 : 114.8f);
    Assert.Equal(space ? 1 : 0, Application.loadedLevel);
    Run(0.2f);
    Assert.Equal(1, Application.loadedLevel);
  }

  [Fact]
  public void FirstRunAppliesDefaultsAndShowsHelpFor5Seconds()
  {
    Screen.SetResolution(1280, 720, false);
    Load(Scenes.Game);
    // A first run sets fullscreen, quality level 6 and vsync 1 but keeps the current width of
    // 1280.
    Assert.Equal(((true, 6, 1), 1280), (Display, Screen.width));
    Assert.StartsWith("H = toggle help", Assert.Single(Quality.Messages).Text);
    // Help lasts 5 s: after 4.9 s its message is still there, and 0.2 s later it is gone.
    Run(4.9f);
    Assert.Single(Quality.Messages);
    Run(0.2f);
    Assert.Empty(Quality.Messages);
  }

  [Fact]
  public void SavedDisplaySettingsAreApplied()
  {
    false.Save("Fullscreen");
    2.Save("QualitySettings");
    0.Save("VSync");
    // Resolution is saved as an index into Screen.resolutions; 0 is 800x600, hence the width of
    // 800.
    0.Save("Resolution");
    Load(Scenes.Game);
    Assert.Equal(((false, 2, 0), 800), (Display, Screen.width));
  }

  [Fact]
  public void DisplayKeysApplyAndSaveTheirValues()
  {
    Press(KeyCode.F);
    Assert.Equal((false, false, "FullScreen: False"), (Screen.fullScreen, "Fullscreen".Load(true), Message));

    // A change of level resets vsync: K and L put the saved one back, or the first run's 1.
    Press(KeyCode.K);
    Assert.Equal(((false, 5, 1), 5, "Quality: 5"), (Display, "QualitySettings".Load(0), Message));
    Press(KeyCode.V);
    // V cycles the saved vsync from the first run's 1 to 2 ('30'), then 0 ('No'), then back to 1
    // ('60').
    Assert.Equal((2, "VSync: 30"), ("VSync".Load(0), Message));
    Press(KeyCode.V);
    Assert.Equal("VSync: No", Message);
    Press(KeyCode.V);
    Assert.Equal((1, "VSync: 60"), ("VSync".Load(0), Message));
    Press(KeyCode.L);
    Assert.Equal(((false, 6, 1), 6), (Display, "QualitySettings".Load(0)));

    0.Save("Resolution");
    Press(KeyCode.N);
    // From the saved index 0, N moves to index 2 (1920x1080) and M back to 0 (800x600), one step
    // each way round the three resolutions.
    Assert.Equal((1920, 2, "Resolution: 1920x1080"), (Screen.width, "Resolution".Load(0), Message));
    Press(KeyCode.M);
    Assert.Equal((800, 0), (Screen.width, "Resolution".Load(2)));
  }

  [Fact]
  public void LevelKeysReloadQuitAndDeleteTheirKeys()
  {
    // Objects[0] is the first object the scene built; a reload clears Objects, so a different
    // instance there shows the scene was rebuilt.
    var scene = Player.Objects[0];
    Press(KeyCode.R);
    // Arguments are evaluated left to right, so the old object is compared with the new one, and
    // scene then holds the new one for the next check.
    Assert.NotSame(scene, scene = Player.Objects[0]);
    1.Save("CheckpointPosition");
    1.Save("CheckpointRotation");
    1.Save("VSync");
    Press(KeyCode.Backspace);
    // Backspace removes both checkpoint keys but keeps VSync, while Delete below removes VSync as
    // well; both reload the scene.
    Assert.Equal((false, false, true), (PlayerPrefs.HasKey("CheckpointPosition"), PlayerPrefs.HasKey("CheckpointRotation"), PlayerPrefs.HasKey("VSync")));
    Assert.NotSame(scene, scene = Player.Objects[0]);
    Press(KeyCode.Delete);
    Assert.False(PlayerPrefs.HasKey("VSync"));
    Assert.NotSame(scene, Player.Objects[0]);
    // HasQuit is static and may have been set by an earlier test.
    Player.HasQuit = false;
    Press(KeyCode.Escape);
    Assert.True(Player.HasQuit);
  }

  [Fact]
  public void HelpStaysOpaqueWhileOnAndMessagesFadeNewestFirst()
  {
    Press(KeyCode.H);
    Run(10);
    // After 10 s the first-run message has gone, so the one label left is the help, still fully
    // opaque.
    Assert.Equal(1f, Assert.Single(Player.Labels).alpha);
    Press(KeyCode.F);
    // A new message takes index 0 and the help moves to index 1, still at alpha 1.
    Assert.Equal(("FullScreen: False", 1f), (Player.Labels[0].text, Player.Labels[1].alpha));
    Run(1);
    Assert.InRange(Player.Labels[0].alpha, 0.9f, 1f);
    Run(1);
    Press(KeyCode.H);
    Run(1.1f);
    // With help off, the remaining messages fade out, and none is left 1.1 s later.
    Assert.Empty(Quality.Messages);
    Press(KeyCode.H);
    Press(KeyCode.H);
    Assert.Single(Quality.Messages);
  }

  [Fact]
  public void SavedValuesComeBackWithTheirTypeOrTheFallback()
  {
    new List<int> { 3 }.Save("class");
    // A saved list comes back as List<int>, a missing key gives the fallback 5, and a raw round
    // trip of 4 gives 4.
    Assert.Equal((3, 5, 4), ("class".Load<List<int>>()[0], "never".Load(5), 4.SaveRaw().LoadRaw(0)));
  }

  [Fact]
  public void PoweredAudioLoopsPausesAndResumes()
  {
    var plug = Find<OnPoweredAudio>("Hum");
    var audio = Assert.Single(plug.GetComponentsInChildren<AudioSource>());
    Assert.Equal((plug.Sound, true), (audio.clip, audio.loop));
    plug.InputPowered();
    plug.InputUnpowered();
    Assert.False(audio.isPlaying);
    plug.InputPowered();
    Assert.True(audio.isPlaying);
    // Deactivation makes Player.Disable call OnDisable, which PowerPlugin turns into
    // InputUnpowered, so the sound stops.
    plug.gameObject.SetActive(false);
    Assert.False(audio.isPlaying);
  }

  [Fact]
  public void PoweredDoorOpensAndStaysOpen()
  {
    var door = Find<OnPoweredDoor>("Door");
    Run(1);
    Assert.Equal(0, door.Left.localPosition.x);
    door.InputPowered();
    // Power is dropped at once, yet five seconds later both leaves are 1.25 out, so the door stays
    // open.
    door.InputUnpowered();
    Run(5);
    Assert.Equal(1.25, door.Left.localPosition.x, 3);
    Assert.Equal(-1.25, door.Right.localPosition.x, 3);
  }

  [Fact]
  public void PoweredEnableStartsHiddenAndShowsOnPower()
  {
    var plug = Find<OnPoweredEnable>("Bridge");
    Assert.False(plug.gameObject.activeSelf);
    plug.InputPowered();
    Run(1);
    Assert.True(plug.gameObject.activeSelf);
  }

  [Fact]
  public void PoweredMoveEasesToOffsetAndBack()
  {
    var plug = Find<OnPoweredMove>("Lift");
    plug.InputPowered();
    Run(plug.Duration);
    // After one Duration the lift is only part way to its 3-unit offset; ten more seconds settle
    // it there.
    Assert.InRange(plug.transform.position.y, 1.5f, 2.5f);
    Run(10);
    Assert.Equal(plug.Offset.y, plug.transform.position.y, 3);
    plug.InputUnpowered();
    Run(10);
    Assert.Equal(0, plug.transform.position.y, 3);
  }

  [Fact]
  public void PoweredRigidbodyFalls()
  {
    var plug = Find<OnPoweredRigidbody>("Crate");
    plug.InputPowered();
    Run(1);
    // From y=5, a free fall in Physics.Step's order (speed first, then position) gives y = 5 −
    // 9.81/3600 × (1 + 2 + … + 60), which is about 0.01 after 60 frames and inside 0 to 1.
    Assert.InRange(plug.transform.position.y, 0, 1);
  }

  [Fact]
  public void PoweredRotateReachesItsAngleAfter2Seconds()
  {
    var plug = Find<OnPoweredRotate>("Gate");
    Run(1);
    Assert.Equal(Quaternion.identity, plug.transform.rotation);
    plug.InputPowered();
    Run(2);
    Assert.Equal(Quaternion.Euler(plug.Angle), plug.transform.rotation);
  }

  [Fact]
  public void PoweredSoundPlaysOncePerPower()
  {
    var (console, output) = (Console.Out, new StringWriter());
    Console.SetOut(output);
    Find<OnPoweredSound>("Bell").InputPowered();
    Find<OnPoweredSound>("Bell").InputPowered();
    Console.SetOut(console);
    // Each InputPowered writes one 'plays once' line through the stub AudioSource; the output is
    // captured and the console restored before the check.
    Assert.Equal("Bell plays once bell\nBell plays once bell\n", output.ToString());
  }

  [Fact]
  public void RollingBallTurnsWithItsPositionAndSoundsWithItsSpeed()
  {
    var (ball, audio) = (Find<Rigidbody>("Ball"), Find<AudioSource>("Ball"));
    // At the scene's speed of 0.5 the sound reads pitch 0.25 and volume 0.5; one frame at rest
    // brings both to 0.
    Assert.Equal((0.25f, 0.5f), (audio.pitch, audio.volume));
    var position = ball.position;
    ball.velocity = Vector3.zero;
    Player.Frame();
    // The expected turn is 180 degrees per unit: z turns about the x axis, and x, negated, turns
    // about z.
    Assert.Equal((Quaternion.Euler(position.z * 180, 0, -position.x * 180), 0f, 0f), (ball.rotation, audio.pitch, audio.volume));
  }

  [Fact]
  public void TriggerTicksEachBodyOncePerStepUntilItLeaves()
  {
    var trigger = new GameObject("Trigger").AddComponent<Counter>();
    trigger.gameObject.AddComponent<Collider>().isTrigger = true;
    var body = Find<Rigidbody>("Ball");
    trigger.transform.position = body.position;
    Run(1);
    // Counter reports each entry twice, yet the count grows once per physics step, reaching 59
    // over the 60 frames of Run(1).
    Assert.Equal(59, trigger.Ticks[body]);
    // Moving the body to y=50 takes it out of the trigger; after that frame's exit the count must
    // stay still.
    body.position = Vector3.up * 50;
    Player.Frame();
    var ticks = trigger.Ticks[body];
    Run(1);
    Assert.Equal(ticks, trigger.Ticks[body]);
  }

  [Fact]
  public void TunnelingWallsEveryFaceWithoutANeighbour()
  {
    var tiles = Find<Transform>("Tunnel").GetComponentsInChildren<Transform>().Select(t => t.position).ToList();
    // Skip(1) drops the Maze's own transform, leaving only its walls.
    var walls = Find<Transform>("Maze").GetComponentsInChildren<Transform>().Skip(1).ToList();
    var faces = new[] { Vector3.forward, -Vector3.forward, Vector3.right, -Vector3.right, Vector3.up, -Vector3.up };
    // A face point is open when only its own tile lies within 1.5. Tiles 2 apart share their
    // midpoint, so of the 4 × 6 = 24 points, the 3 touching pairs remove 6, leaving 18.
    var open = tiles.SelectMany(t => faces.Select(f => t + f)).Where(p => tiles.Count(t => (t - p).magnitude < 1.5f) == 1).ToList();
    Assert.Equal((18, 18), (open.Count, walls.Count));
    Assert.All(open, p => Assert.Contains(walls, w => (w.position - p).magnitude < 1e-3f));
  }

  [Fact]
  public void EasingGivesTheTargetPartOfTheWayOrNoChange()
  {
    Vector3 from = Vector3.zero, to = new Vector3(4, 0, 0);
    // With from at 0 and to at 4 on x, t=1.5 gives the target, 0.25 gives 1, and 0 or NaN leave
    // the start.
    Assert.Equal((to, new Vector3(1, 0, 0), from, from), (Methods.Lerp(from, to, 1.5f), Methods.Lerp(from, to, 0.25f), Methods.Lerp(from, to, 0), Methods.Lerp(from, to, float.NaN)));
    var transform = new GameObject("Eased").transform;
    transform.LerpPosition(to, 0.5f);
    // Half the way from the origin to (4,0,0) is (2,0,0).
    Assert.Equal(new Vector3(2, 0, 0), transform.position);
    var target = Quaternion.Euler(0, 90, 0);
    transform.SlerpRotation(target, 0);
    Assert.Equal(Quaternion.identity, transform.rotation);
    transform.SlerpRotation(target, 1);
    Assert.Equal(target, transform.rotation);
  }

  private static void Load(params Action[] scenes)
  {
    Player.Scenes = new List<Action>(scenes);
    Application.LoadLevel(0);
    // The first frame builds and awakes the queued scene at its end; the second runs Start on its
    // scripts.
    Player.Frame();
    Player.Frame();
  }

  private static T Find<T>(string name) => Player.Objects.First(o => o.name == name).GetComponent<T>();

  private static void Run(float seconds)
  {
    // At 60 frames per second, Run(1) runs 60 frames and Run(0) none, and a fraction rounds up to
    // a whole frame.
    for (var i = 0; i < seconds * 60; i++)
    {
      Player.Frame();
    }
  }

  private static void Press(KeyCode key)
  {
    // The key is down only in the frame run right after it is pressed.
    Player.Press(key);
    Player.Frame();
  }

  // Counts the ticks of each body, and hears of each entry twice.
  public class Counter : TriggerBehaviour
  {
    public readonly Dictionary<Rigidbody, int> Ticks = new();

    protected override void OnTriggerEnter(Collider collider)
    {
      base.OnTriggerEnter(collider);
      // The second call checks that a repeated entry does not count twice.
      base.OnTriggerEnter(collider);
    }

    protected override void PhysicsTick(Rigidbody body)
    {
      Ticks[body] = Ticks.GetValueOrDefault(body) + 1;
    }
  }
}
