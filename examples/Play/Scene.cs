/*
 * Builds the game's objects on the engine in examples order: Make places each object under its
 * parent, Hidden adds a disabled renderer, and the constructor adds the game's behaviours and
 * fills their public fields. Each behaviour added waits in the engine until Engine.Load runs its
 * Awake and Start, so a Scene must be built before Load is called. The static Run and Press drive
 * frames with buttons held. The instance readers turn state back into text: Pairs reads digit
 * parents, Counter reads mesh uvs, and Progress reads a texture offset. Show also reads enabled
 * flags, GUI.drawn and the audio sources' started lists, which it empties.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the objects of the game's scene with their components and wires every
/// public field as the scene would, then reads back what the screen shows. Sounds and the help
/// sample picture are blank placeholders.
/// </summary>
public class Scene
{
  public readonly Transform itsConsole;
  public readonly Transform itsGamePanel;
  /// <summary>
  /// Nine panels under GamePanel; On places a digit by comparing its parent with these.
  /// </summary>
  public readonly Transform[] itsPanels = new Transform[9];
  /// <summary>
  /// Indexed by digit value, which On turns back into the digit shown; slot 0 of the tens array
  /// stays null because only tens digits 1 to 9 are built.
  /// </summary>
  public readonly GameDigitController[] itsDigitsH = new GameDigitController[10];
  public readonly GameDigitController[] itsDigitsL = new GameDigitController[10];
  public readonly GameCounterController itsGameCounter;
  public readonly GameCounterController itsHighScore;
  public readonly Renderer itsProgress;
  public readonly Renderer itsGuide1;
  public readonly Renderer itsGuide2;
  public readonly Renderer itsBackdrop;
  public readonly Renderer itsDimmPlane;
  public readonly Renderer itsDial;
  public readonly Transform itsPointer;
  public readonly AudioSource itsSound;
  public readonly AudioSource itsLoopSound;


  public Scene()
  {
    int theIndex;

    // Console starts at x 1.28 and GamePanel at -0.64, the values Show prints as console x and
    // panel x before anything moves.
    itsConsole = Make("Console", null, 1.28f, 0).transform;
    itsGamePanel = Make("GamePanel", null, -0.64f, 0).transform;
    for (theIndex = 0; theIndex < 9; theIndex++)
    {
      // Row-major 3x3 grid half a unit apart, top row first, relative to GamePanel: panel 0 at
      // (-0.5, 0.5), panel 4 at (0, 0), panel 8 at (0.5, -0.5).
      itsPanels[theIndex] = Make("Panel" + theIndex, itsGamePanel, (theIndex % 3 - 1) * 0.5f, (1 - theIndex / 3) * 0.5f).transform;
    }
    itsDimmPlane = Hidden(Make("DimPlane", null, 0, 0));
    GameConsoleMotor theMotor = itsConsole.gameObject.AddComponent<GameConsoleMotor>();
    theMotor.itsGamePanel = itsGamePanel;
    theMotor.itsDimmPlane = itsDimmPlane;

    for (theIndex = 0; theIndex < 10; theIndex++)
    {
      // Digits start with no parent, in two rows below the panels (tens at y -3, ones at -3.5), at
      // x = value * 0.3 - 1.5, so 0 sits at -1.5 and 9 at 1.2.
      if (0 < theIndex) itsDigitsH[theIndex] = Digit("DigitH" + theIndex, theIndex, -3, false);
      itsDigitsL[theIndex] = Digit("DigitL" + theIndex, theIndex, -3.5f, true);
    }

    itsGameCounter = MakeCounter("GameCounter", 1.2f);
    itsHighScore = MakeCounter("HighScore", 0.9f);

    // The UvOffset that writes this renderer's texture offset shares the object with the progress
    // controller, and Progress() reads that offset back.
    GameObject theProgress = Make("Progress", itsConsole, 0, 0.6f);
    itsProgress = theProgress.AddComponent<Renderer>();
    theProgress.AddComponent<UvOffset>();
    ProgressCounterController theProgressCounter = theProgress.AddComponent<ProgressCounterController>();

    itsGuide1 = Hidden(Make("Guide1", itsConsole, 0, 0.3f));
    itsGuide2 = Hidden(Make("Guide2", itsConsole, 0, 0.3f));
    itsBackdrop = Hidden(Make("Backdrop", null, 0, 0));

    GameObject theDial = Make("ConsoleGuide", itsConsole, 0, -0.6f);
    itsDial = Hidden(theDial);
    // The dial object carries the loop source, the looping and volume behaviours and the audio
    // controller. The pointer angle -90 that the tests see at first equals 150 - 0.3 * 800,
    // matching the default position given here.
    itsLoopSound = theDial.AddComponent<AudioSource>();
    itsLoopSound.clip = new AudioClip("loop");
    itsLoopSound.volume = 0.5f;
    theDial.AddComponent<LoopAudio>();
    AudioVolumeManager theVolume = theDial.AddComponent<AudioVolumeManager>();
    theVolume.itsPrefsKey = "UserPrefs_AudioVolume";
    theVolume.itsDefaultPosition = 800;
    theDial.AddComponent<GameAudioController>();
    GameObject thePointer = Make("ConsoleGuideP", itsDial.transform, 0, 0);
    itsPointer = thePointer.transform;
    // The renderer is not kept; Show finds it again with GetComponent on the pointer.
    Hidden(thePointer);

    GameObject theMaster = Make("GameMaster", itsConsole, 0, 0);
    itsSound = theMaster.AddComponent<AudioSource>();
    GuiDisplay theGui = theMaster.AddComponent<GuiDisplay>();
    theGui.itsBackdrop = itsBackdrop;
    // Texts come from Texts/<name>.txt beside the binaries; ReadAllText throws when a file is
    // absent, so building a Scene then fails.
    theGui.itsVersionText = Text("Version");
    theGui.itsHelpTexts = new[] { Text("Help1"), Text("Help2"), Text("Help3"), Text("Help4") };
    theGui.itsHelpSamplePicture = new Texture2D { name = "HelpSample" };
    theGui.itsVersionStyle = new GUIStyle();
    theGui.itsHelpTextStyle = new GUIStyle();
    theGui.itsHelpGuideLtStyle = new GUIStyle();
    theGui.itsHelpGuideRtStyle = new GUIStyle();
    theGui.itsEndedStyle = new GUIStyle();

    GameMasterController theGame = theMaster.AddComponent<GameMasterController>();
    theGame.itsGamePanels = itsPanels;
    theGame.itsGameDigitsH = itsDigitsH;
    theGame.itsGameDigitsL = itsDigitsL;
    theGame.itsProgressCounter = theProgressCounter;
    theGame.itsGameCounter = itsGameCounter;
    theGame.itsGameHighScore = itsHighScore;
    theGame.itsGuide1 = itsGuide1;
    theGame.itsGuide2 = itsGuide2;
    theGame.itsHitSoundClip = new AudioClip("hit");
    theGame.itsHitSoundVolume = 1;
    theGame.itsOutSoundClip = new AudioClip("out");
    theGame.itsOutSoundVolume = 1;
    theGame.itsEndSoundClip = new AudioClip("end");
    theGame.itsEndSoundVolume = 1;
    theGame.itsAbortSoundClip = new AudioClip("abort");
    theGame.itsAbortSoundVolume = 1;
  }


  /// <summary>
  /// Runs frames for theSeconds with theButtons held; false once the game has quit.
  /// </summary>
  public static bool Run(float theSeconds, params string[] theButtons)
  {
    // The frame count is theSeconds / step rounded: 1 s gives 64 frames, 0.1 s gives 6.4, so 6,
    // and 0.0625 s gives 4. The loop stops as soon as a frame quits.
    for (int theFrame = (int)Math.Round(theSeconds / Engine.step); 0 < theFrame && !Engine.isQuit; theFrame--) Engine.Frame(theButtons);
    return !Engine.isQuit;
  }


  /// <summary>
  /// Presses theButtons together on one frame and releases them on the next.
  /// </summary>
  public static void Press(params string[] theButtons)
  {
    Engine.Frame(theButtons);
    // The empty frame releases the buttons, so the next Press of the same button counts as going
    // down again; it is skipped once the game has quit.
    if (!Engine.isQuit) Engine.Frame();
  }


  /// <summary>
  /// The tens and ones digit standing on each panel, '-' where none stands.
  /// </summary>
  public string[] Pairs()
  {
    // A panel holding tens 3 and ones 7 reads "37"; an empty panel reads "--".
    return Enumerable.Range(0, 9).Select(thePanel => string.Concat(On(itsDigitsH, thePanel), On(itsDigitsL, thePanel))).ToArray();
  }


  /// <summary>
  /// A counter's four cells, read back from the uv of its planes; blank cells are spaces.
  /// </summary>
  public static string Counter(GameCounterController theCounter)
  {
    // itsDigits[0] is the rightmost plane (x 0.3), so Reverse reads the cells left to right.
    return string.Concat(theCounter.itsDigits.Reverse().Select(theDigit =>
    {
      // uv[0] receives the rect's bottom-left corner when SetUV is called with turn 0; another
      // turn puts a different corner here.
      Vector2 theCorner = theDigit.GetComponent<MeshFilter>().mesh.uv[0];
      int theColumn = (int)Math.Round(theCorner.x / 0.125f);
      // Columns are 0.125 wide and rows 0.25 high. Column 5 reads as a blank; any other cell reads
      // as column + 5 * row, so a corner at (0.25, 0.25) reads 7.
      return theColumn == 5 ? " " : (theColumn + 5 * (int)Math.Round(theCorner.y / 0.25f)).ToString();
    }));
  }


  /// <summary>
  /// The progress number, read back from its texture offset.
  /// </summary>
  public int Progress()
  {
    // Each step moves the offset 1/32 to the left, so an offset x of -0.09375 reads 3.
    return (int)Math.Round(-itsProgress.material.mainTextureOffset.x / 0.03125f);
  }


  /// <summary>
  /// What the screen shows and what sounded since the last call.
  /// </summary>
  public string Show()
  {
    // Only these six renderers are listed, in this order, and each only while enabled.
    Renderer[] theShown = { itsGuide1, itsGuide2, itsBackdrop, itsDimmPlane, itsDial, itsPointer.GetComponent<Renderer>() };
    string theText = string.Format("panels: {0}\ncounter \"{1}\"  best \"{2}\"  progress {3}\nshown: {4}\npointer {5:0.0}  console x {6:0.00}  panel x {7:0.00}\n",
      string.Join(" ", Pairs()), Counter(itsGameCounter), Counter(itsHighScore), Progress(),
      string.Join(" ", theShown.Where(theRenderer => theRenderer.enabled).Select(theRenderer => theRenderer.gameObject.name)),
      itsPointer.localEulerAngles.z, itsConsole.position.x, itsGamePanel.position.x);

    // GUI.drawn holds only the last frame's OnGUI calls, because Frame clears it before calling
    // them; text is printed as is, any other content as [picture].
    foreach ((Rect, object) theDrawn in GUI.drawn) theText += string.Format("gui x {0}: {1}\n", theDrawn.Item1.x, theDrawn.Item2 is string ? theDrawn.Item2 : "[picture]");

    // The loop's volume is printed only while the loop source plays; otherwise the line shows off.
    theText += string.Format("sounds: {0}\nloop {1}  listener {2:0.000}",
      string.Join(" ", itsSound.started.Concat(itsLoopSound.started).Select(theClip => theClip.name)),
      itsLoopSound.isPlaying ? itsLoopSound.volume.ToString("0.00") : "off", AudioListener.volume);
    // Emptying both lists makes each started clip appear in one Show only.
    itsSound.started.Clear();
    itsLoopSound.started.Clear();
    return theText;
  }


  private static GameObject Make(string theName, Transform theParent, float theX, float theY)
  {
    GameObject theObject = new GameObject(theName);

    // The parent is set while the object is still at the origin, and the parent setter keeps world
    // position, so the localPosition set next is relative to the parent. In the other order, the
    // setter would turn theX and theY into world coordinates.
    theObject.transform.parent = theParent;
    theObject.transform.localPosition = new Vector3(theX, theY, 0);
    return theObject;
  }

  private static Renderer Hidden(GameObject theObject)
  {
    Renderer theRenderer = theObject.AddComponent<Renderer>();

    theRenderer.enabled = false;
    return theRenderer;
  }

  private static GameDigitController Digit(string theName, int theValue, float theY, bool theLowFlag)
  {
    // No parent is given here, so On finds the digit on a panel only after something reparents it.
    GameObject theObject = Make(theName, null, theValue * 0.3f - 1.5f, theY);
    theObject.AddComponent<Renderer>();
    GameDigitController theDigit = theObject.AddComponent<GameDigitController>();

    theDigit.isLowDigit = theLowFlag;
    return theDigit;
  }

  private GameCounterController MakeCounter(string theName, float theY)
  {
    GameObject theObject = Make(theName, itsConsole, 0, theY);
    GameCounterController theCounter = theObject.AddComponent<GameCounterController>();
    int theIndex;

    theCounter.itsDigits = new GameCounterDigitAction[4];
    for (theIndex = 0; theIndex < 4; theIndex++)
    {
      // Planes step 0.2 to the left from x 0.3: index 0 sits at 0.3 and index 3 at -0.3.
      GameObject thePlane = Make(theName + "Digit" + theIndex, theObject.transform, 0.3f - theIndex * 0.2f, 0);
      thePlane.AddComponent<Renderer>();
      thePlane.AddComponent<MeshFilter>();
      thePlane.AddComponent<UnitPlaneUtil>();
      theCounter.itsDigits[theIndex] = thePlane.AddComponent<GameCounterDigitAction>();
    }
    theCounter.itsDot = Make(theName + "Dot", theObject.transform, 0.2f, 0).AddComponent<Renderer>();
    return theCounter;
  }

  private string On(GameDigitController[] theDigits, int thePanel)
  {
    // The implicit bool skips the null slot 0 of the tens array. The first matching index is the
    // digit's value; -1 means no digit of this array is on the panel.
    int theValue = Array.FindIndex(theDigits, theDigit => theDigit && theDigit.transform.parent == itsPanels[thePanel]);
    return theValue < 0 ? "-" : theValue.ToString();
  }

  private static TextAsset Text(string theName)
  {
    return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Texts", theName + ".txt")));
  }
}
