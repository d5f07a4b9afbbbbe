/*
 * Drives the game only through Scene and the engine, checking the text that Show, Pairs, Counter
 * and Progress read back. Each test builds its own Scene, then calls Engine.Load and one Frame.
 * Engine, Input, GUI, Screen, Application.isEditor and AudioListener.volume are static and shared
 * by all tests, so test parallelization is turned off below. Restart checks call Load again on the
 * same prefs file to see what was saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scene of examples/Play on the stand-in engine, with a PlayerPrefs file of its
/// own, and reads what a player sees.
/// </summary>
public class GameTests
{
  public GameTests()
  {
    // xUnit creates a new instance for each test, so every test gets a fresh, empty prefs file
    // under a new Guid name.
    PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
  }


  // Loads the scene and runs its first frame, after which the game is READY.
  private static Scene Load()
  {
    // The Scene must exist before Engine.Load, which takes up only the behaviours added since the
    // last load.
    Scene theScene = new Scene();

    Engine.Load();
    Engine.Frame();
    return theScene;
  }

  private static string Missing(Scene theScene)
  {
    // The nine panels show nine distinct ones digits, so Except leaves the one digit not shown;
    // for example, if 4 is absent this gives "Digit4". Single throws unless exactly one digit is
    // missing.
    return "Digit" + "0123456789".Except(theScene.Pairs().Select(thePair => thePair[1])).Single();
  }

  // Plays the ten rounds after Start, pressing each missing digit after theThinkTime, to READY.
  private static void PlayRounds(Scene theScene, float theThinkTime, Action<int> theRoundCheck = null)
  {
    // 64 frames pass before the first round's pairs are checked.
    Scene.Run(1);
    for (int theRound = 1; theRound <= 10; theRound++)
    {
      theRoundCheck?.Invoke(theRound);
      Scene.Run(theThinkTime);
      Scene.Press(Missing(theScene));
      // Pressing the missing digit plays only the hit sound and clears every panel at once.
      Assert.Contains("sounds: hit\n", theScene.Show());
      Assert.All(theScene.Pairs(), thePair => Assert.Equal("--", thePair));
      Scene.Run(0.5f);
    }
    Scene.Run(1);
    Assert.Contains("sounds: end\n", theScene.Show());
  }


  [Fact]
  public void PlayAGame()
  {
    Scene theScene = Load();

    Scene.Press("Start");
    Assert.Contains("shown: Guide2\n", theScene.Show());
    Assert.Equal("  00", Scene.Counter(theScene.itsGameCounter));
    Assert.Equal(0, theScene.Progress());

    PlayRounds(theScene, 0.5f, theRound =>
    {
      string[] thePairs = theScene.Pairs();
      Assert.Equal("123456789", string.Concat(thePairs.Select(thePair => thePair[0]).OrderBy(theDigit => theDigit)));
      Assert.Equal(9, thePairs.Select(thePair => thePair[1]).Distinct().Count());

      // The progress number blinks between this round's number and the one before.
      int[] theSeen = Enumerable.Range(0, 16).Select(theFrame => { Engine.Frame(); return theScene.Progress(); }).Distinct().OrderBy(theValue => theValue).ToArray();
      // Over 16 frames, exactly two values appear: the previous round's number and this round's.
      Assert.Equal(new[] { theRound - 1, theRound }, theSeen);
    });

    // Ten rounds of 50 frames each (1 after the pairs show, 16, 32, the press) at 1/64 s, in tenths.
    Assert.Equal("  78", Scene.Counter(theScene.itsGameCounter));
    Assert.Contains("shown: Guide1\n", theScene.Show());

    // A new number while one blinks restarts the blink: the old one does not run beside it.
    ProgressCounterController theProgress = theScene.itsProgress.GetComponent<ProgressCounterController>();
    // The number is set to 1, 4 frames run (0.0625 s), then it is set to 2; all 7 following frames
    // must read 2.
    theProgress.SetValue(1);
    Scene.Run(0.0625f);
    theProgress.SetValue(2);
    Assert.All(Enumerable.Range(0, 7), theFrame => { Engine.Frame(); Assert.Equal(2, theScene.Progress()); });

    Scene.Press("Start");
    Assert.Contains("shown: Guide2\n", theScene.Show());
  }


  [Fact]
  public void BestTimeIsKeptAcrossRestarts()
  {
    Scene theScene = Load();
    // With nothing saved, the best shows 9999, the same as the cap CounterBlanksLeadingZeroes
    // checks.
    Assert.Equal("9999", Scene.Counter(theScene.itsHighScore));

    Scene.Press("Start");
    PlayRounds(theScene, 0.1f);
    string theBest = Scene.Counter(theScene.itsGameCounter);
    Assert.Equal(theBest, Scene.Counter(theScene.itsHighScore));

    // Reloading keeps the same prefs file, so the best read here comes from what the first game
    // saved.
    theScene = Load();
    Assert.Equal(theBest, Scene.Counter(theScene.itsHighScore));

    // A slower game leaves it.
    Scene.Press("Start");
    // Thinking 0.2 s instead of 0.1 s each round gives a higher count, which must not replace the
    // best.
    PlayRounds(theScene, 0.2f);
    Assert.Equal(theBest, Scene.Counter(theScene.itsHighScore));
  }


  [Fact]
  public void StopAbortsAGame()
  {
    Scene theScene = Load();

    Scene.Press("Start");
    // 1.2 s is past the one-second lead-in, so the pairs are on the panels when Stop is pressed.
    Scene.Run(1.2f);
    Scene.Press("Stop");
    string theScreen = theScene.Show();
    Assert.Contains("sounds: abort\n", theScreen);
    // An abort empties every panel and puts 9999 on the game counter.
    Assert.StartsWith("panels: -- -- -- -- -- -- -- -- --\ncounter \"9999\"", theScreen);

    // Within 0.2 s the game is back at Guide1, and Start begins a game again.
    Scene.Run(0.2f);
    Assert.Contains("shown: Guide1\n", theScene.Show());
    Scene.Press("Start");
    Assert.Contains("shown: Guide2\n", theScene.Show());
  }


  [Fact]
  public void HelpTurnsPagesAndReopensOnTheLastOne()
  {
    Scene theScene = Load();

    Scene.Press("Help");
    string theScreen = theScene.Show();
    Assert.Contains("shown: Guide1 Backdrop\n", theScreen);
    // Page 1: a title at x 20, the picture at x 100, the key guide at x 165 and the page number at
    // x 20.
    Assert.Contains("gui x 20: 目的\n", theScreen);
    Assert.Contains("gui x 100: [picture]\n", theScreen);
    Assert.Contains("gui x 165: [1]→目的 [2]→操作 [3]→解説 [4]→情報 [esc]→閉じる\n", theScreen);
    Assert.Contains("gui x 20: 1/4\n", theScreen);

    Scene.Press("Digit3");
    theScreen = theScene.Show();
    Assert.Contains("gui x 20: 解説\n", theScreen);
    Assert.Contains("gui x 20: 3/4\n", theScreen);
    // Page 3 has no picture.
    Assert.DoesNotContain("[picture]", theScreen);

    Scene.Press("Stop");
    // Stop closes help; only the version label at x 500 is still drawn.
    Assert.Contains("shown: Guide1\npointer -90.0  console x 1.28  panel x -0.64\ngui x 500: v1.00\nsounds", theScene.Show());

    Scene.Press("Help");
    // Opening help again shows page 3, the last one viewed.
    Assert.Contains("gui x 20: 3/4\n", theScene.Show());
  }


  [Fact]
  public void StopInReadyEndsAsTheEditorOrAPlayerBuildDoes()
  {
    // isEditor is static, so this test sets it for each half.
    Application.isEditor = true;
    Scene theScene = Load();
    Scene.Press("Stop");
    // Right after Stop nothing is shown; 0.1 s later the backdrop and the ended text appear.
    Assert.Contains("shown: \n", theScene.Show());
    Scene.Run(0.1f);
    Assert.Contains("shown: Backdrop\npointer -90.0  console x 1.28  panel x -0.64\ngui x 100: 終了しました。\nウインドウを閉じてください。\nsounds", theScene.Show());

    Application.isEditor = false;
    Load();
    Scene.Press("Stop");
    // As a player build, Stop quits, and Run returns false.
    Assert.False(Scene.Run(0.1f));
  }


  [Fact]
  public void VersionLabelFollowsTheConsole()
  {
    Scene theScene = Load();
    // Moving the console from 1.28 to -0.64 (1.92 units) moves the label from 500 to 200 (300
    // layout pixels).
    Assert.Equal(500, GUI.drawn.Single().rect.x, 3);

    theScene.itsConsole.position = new Vector3(-0.64f, 0, 0);
    Engine.Frame();
    Assert.Equal(200, GUI.drawn.Single().rect.x, 3);
  }


  [Fact]
  public void VolumeDialTurnsSavesAndIsRestored()
  {
    Scene theScene = Load();
    // 64 frames run before VolDn is held.
    Scene.Run(1);

    Scene.Run(1, "VolDn");
    string theScreen = theScene.Show();
    Assert.Contains("shown: Guide1 ConsoleGuide ConsoleGuideP\n", theScreen);
    Assert.Contains("sounds: loop\n", theScreen);
    // The pointer angle is 150 - 0.3 * level, so the default level 800 gives -90 and this line
    // inverts that formula.
    int theLevel = (int)Math.Round((150 - theScene.itsPointer.localEulerAngles.z) / 0.3f);
    // One second of VolDn lowers the level from 800 to between 600 and 620.
    Assert.InRange(theLevel, 600, 620);
    // The listener volume is (101^(level/1000) - 1) / 100: level 0 gives 0 and level 1000 gives 1.
    Assert.Equal((Math.Pow(101, theLevel / 1000.0) - 1) / 100, AudioListener.volume, 3);
    // LinearToPosition maps that volume back to the same level.
    Assert.Equal(theLevel, theScene.itsDial.GetComponent<AudioVolumeManager>().LinearToPosition(AudioListener.volume));

    // The dial is still shown 0.7 s after release and gone 0.2 s later, when the level is found
    // saved.
    Scene.Run(0.7f);
    Assert.Contains("ConsoleGuide", theScene.Show());
    Scene.Run(0.2f);
    Assert.Contains("shown: Guide1\n", theScene.Show());
    Assert.Equal(theLevel, PlayerPrefs.GetInt("UserPrefs_AudioVolume", -1));

    float theVolume = AudioListener.volume;
    theScene = Load();
    // A reload restores both the listener volume and the pointer angle from the saved level.
    Assert.Equal(theVolume, AudioListener.volume, 5);
    Assert.Equal(150 - 0.3f * theLevel, theScene.itsPointer.localEulerAngles.z, 3);
  }


  [Fact]
  public void ConsoleSlidesAndOnlyAHeldMoveIsSaved()
  {
    Scene theScene = Load();

    // Partway through a held MoveConsole, the dim plane shows and the console is between its two
    // ends.
    Scene.Run(0.7f, "MoveConsole");
    Assert.Contains("DimPlane", theScene.Show());
    Assert.InRange(theScene.itsConsole.position.x, -1.27f, 1.27f);
    Scene.Run(0.7f, "MoveConsole");
    Scene.Run(0.3f);
    string theScreen = theScene.Show();
    Assert.Contains("shown: Guide1\n", theScreen);
    // After the full slide, console and panel sit at -1.28 and 0.64.
    Assert.Contains("console x -1.28  panel x 0.64\n", theScreen);

    theScene = Load();
    // A held move is saved, so a reload starts the console at -1.28.
    Assert.Equal(-1.28f, theScene.itsConsole.position.x, 5);

    // A tap slides back but is not saved.
    Scene.Press("MoveConsole");
    Scene.Run(1.5f);
    Assert.Equal(1.28f, theScene.itsConsole.position.x, 5);
    theScene = Load();
    Assert.Equal(-1.28f, theScene.itsConsole.position.x, 5);
  }


  [Fact]
  public void GuiLayoutIsScaledOntoTheScreen()
  {
    // The doubled screen size only has to last through Load's frame, which sets GUI.matrix;
    // restoring it right after keeps other tests at 640x480.
    Screen.width = 1280;
    Screen.height = 960;
    Load();
    Screen.width = 640;
    Screen.height = 480;

    // The scale is 1280 / 640 = 2 on x and 960 / 480 = 2 on y, with no turn (m01 0) and no offset
    // (m03 0).
    Assert.Equal(2, GUI.matrix.m00, 5);
    Assert.Equal(2, GUI.matrix.m11, 5);
    Assert.Equal(0, GUI.matrix.m01, 5);
    Assert.Equal(0, GUI.matrix.m03, 5);
  }


  [Fact]
  public void CounterBlanksLeadingZeroes()
  {
    Scene theScene = Load();

    // Leading zeroes blank down to two cells: 5 reads "  05", 1005 keeps all four cells, and 12345
    // is capped at 9999.
    theScene.itsGameCounter.SetValue(5);
    Assert.Equal("  05", Scene.Counter(theScene.itsGameCounter));
    theScene.itsGameCounter.SetValue(1005);
    Assert.Equal("1005", Scene.Counter(theScene.itsGameCounter));
    theScene.itsGameCounter.SetValue(12345);
    Assert.Equal("9999", Scene.Counter(theScene.itsGameCounter));
  }


  [Fact]
  public void AMissLeavesThePressedPairForASecondThatCounts()
  {
    Scene theScene = Load();
    Scene.Press("Start");
    Scene.Run(1.2f);
    // The ones digit of a shown pair is never the missing one, so pressing it is a miss.
    string thePair = theScene.Pairs()[8];

    Scene.Press("Digit" + thePair[1]);
    Assert.Contains("sounds: out\n", theScene.Show());
    int theCount = int.Parse(Scene.Counter(theScene.itsGameCounter));
    // The pressed pair alone stays for 0.9 s; at 1 s the panels are full again and the counter has
    // risen by 10 tenths.
    Scene.Run(0.9f);
    Assert.Equal(new[] { thePair }, theScene.Pairs().Where(theShown => theShown != "--"));

    Scene.Run(0.1f);
    Assert.DoesNotContain("--", theScene.Pairs());
    Assert.Equal(theCount + 10, int.Parse(Scene.Counter(theScene.itsGameCounter)));
  }


  [Fact]
  public void StopDuringTheLeadInDoesNothing()
  {
    Scene theScene = Load();
    Scene.Press("Start");
    Scene.Run(0.5f);

    // Stop pressed 0.5 s into the lead-in plays no abort, and the pairs still appear.
    Scene.Press("Stop");
    Scene.Run(0.6f);
    Assert.DoesNotContain("abort", theScene.Show());
    Assert.DoesNotContain("--", theScene.Pairs());
  }


  [Fact]
  public void APressWhileVoidGoesDownIsIgnored()
  {
    Scene theScene = Load();

    // Each button pressed together with Void is ignored, whether it is Start, MoveConsole, Stop or
    // a digit.
    Scene.Press("Void", "Start");
    Scene.Press("Void", "MoveConsole");
    Scene.Run(1.5f);
    Assert.Contains("shown: Guide1\n", theScene.Show());
    Assert.Equal(1.28f, theScene.itsConsole.position.x, 5);

    Scene.Press("Help");
    Scene.Press("Void", "Stop");
    Assert.Contains("Backdrop", theScene.Show());
    Scene.Press("Stop");

    Scene.Press("Start");
    Scene.Run(1);
    Scene.Press("Void", Missing(theScene));
    // The correct digit pressed with Void plays nothing and leaves every panel full.
    Assert.Contains("sounds: \n", theScene.Show());
    Assert.DoesNotContain("--", theScene.Pairs());
  }


  [Fact]
  public void LoopSoundFadesInAndOutAndRestartsFromAFadeOut()
  {
    Scene theScene = Load();
    Scene.Run(1);

    while (!theScene.itsLoopSound.isPlaying) Engine.Frame("VolUp");
    Assert.InRange(theScene.itsLoopSound.volume, 0.01f, 0.49f);
    Scene.Run(0.1f, "VolUp");
    Assert.Equal(0.5f, theScene.itsLoopSound.volume);

    // 0.9 s after release the loop is fading. Holding VolUp again brings it back to 0.5 and
    // reports loop as started again.
    Scene.Run(0.9f);
    float theFading = theScene.itsLoopSound.volume;
    Assert.InRange(theFading, 0.01f, 0.49f);
    Engine.Frame("VolUp");
    Scene.Run(0.1f, "VolUp");
    Assert.Equal(0.5f, theScene.itsLoopSound.volume);
    Assert.Contains("sounds: loop\n", theScene.Show());

    Scene.Run(1.2f);
    // 1.2 s without input lets the loop fade out and stop.
    Assert.Contains("loop off", theScene.Show());
  }
}
