// A stand-in for Unity: the engine's loop, coroutines, time, input and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  // Runs a scene as Unity does, on simulated time: Awake and Start on load, then each frame Update,
  // the coroutines and OnGUI.
  public static class Engine
  {
    // 1/64 s is exact in a float, so the same input always gives the same run.
    public const float step = 1 / 64f;

    public static bool isQuit;

    internal static List<MonoBehaviour> itsAdded = new List<MonoBehaviour>();
    internal static List<Coroutine> itsCoroutines = new List<Coroutine>();
    internal static int itsFrame;

    private static List<MonoBehaviour> itsBehaviours = new List<MonoBehaviour>();

    // Loads the behaviours added since the last load as a new scene, in place of the one before.
    public static void Load()
    {
      itsBehaviours = itsAdded;
      itsAdded = new List<MonoBehaviour>();
      itsCoroutines.Clear();
      itsFrame = 0;
      Time.time = 0;
      Time.deltaTime = step;
      Input.itsHeld.Clear();
      Input.itsLastHeld.Clear();
      GUI.drawn.Clear();
      isQuit = false;

      foreach (MonoBehaviour theBehaviour in itsBehaviours) Call(theBehaviour, "Awake");
      foreach (MonoBehaviour theBehaviour in itsBehaviours)
      {
        if (Call(theBehaviour, "Start") is IEnumerator theRoutine) theBehaviour.StartCoroutine(theRoutine);
      }
    }

    // Runs one frame with these buttons held.
    public static void Frame(params string[] theButtons)
    {
      itsFrame++;
      Time.time = itsFrame * step;
      Input.itsLastHeld = Input.itsHeld;
      Input.itsHeld = new HashSet<string>(theButtons);

      foreach (MonoBehaviour theBehaviour in itsBehaviours)
      {
        if (theBehaviour.enabled) Call(theBehaviour, "Update");
      }

      foreach (Coroutine theCoroutine in itsCoroutines.ToArray())
      {
        if (theCoroutine.IsReady()) theCoroutine.Step();
      }
      itsCoroutines.RemoveAll(theCoroutine => theCoroutine.isDone);

      GUI.drawn.Clear();
      foreach (MonoBehaviour theBehaviour in itsBehaviours)
      {
        if (theBehaviour.enabled) Call(theBehaviour, "OnGUI");
      }
    }

    private static object Call(MonoBehaviour theBehaviour, string theName)
    {
      MethodInfo theMethod = theBehaviour.GetType().GetMethod(theName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);

      return theMethod == null ? null : theMethod.Invoke(theBehaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
  }


  public class Coroutine
  {
    internal readonly MonoBehaviour itsOwner;
    internal bool isDone;

    private readonly IEnumerator itsRoutine;
    private int itsFrame;
    private float itsResumeTime;
    private Coroutine itsAwaited;

    internal Coroutine(MonoBehaviour theOwner, IEnumerator theRoutine)
    {
      itsOwner = theOwner;
      itsRoutine = theRoutine;
    }

    // Nothing resumes on the frame it yielded; then null waits no more, WaitForSeconds until its
    // time has passed, and a coroutine until it ends.
    internal bool IsReady()
    {
      if (isDone || itsFrame == Engine.itsFrame) return false;
      return itsAwaited == null ? itsResumeTime <= Time.time : itsAwaited.isDone;
    }

    internal void Step()
    {
      if (!itsRoutine.MoveNext())
      {
        isDone = true;
        return;
      }
      itsFrame = Engine.itsFrame;
      itsAwaited = itsRoutine.Current as Coroutine;
      itsResumeTime = itsRoutine.Current is WaitForSeconds theWait ? Time.time + theWait.itsSeconds : 0;
    }
  }


  public class WaitForSeconds
  {
    internal readonly float itsSeconds;

    public WaitForSeconds(float theSeconds)
    {
      itsSeconds = theSeconds;
    }
  }


  public static class Time
  {
    public static float time;
    public static float deltaTime;
  }


  // The buttons the host holds on this frame; a button is down only on the frame it goes down.
  public static class Input
  {
    internal static HashSet<string> itsHeld = new HashSet<string>();
    internal static HashSet<string> itsLastHeld = new HashSet<string>();

    public static bool GetButton(string theName)
    {
      return itsHeld.Contains(theName);
    }

    public static bool GetButtonDown(string theName)
    {
      return itsHeld.Contains(theName) && !itsLastHeld.Contains(theName);
    }
  }


  public static class Application
  {
    // Set by the host: true runs as the editor does, false as a player build.
    public static bool isEditor;

    public static void Quit()
    {
      Engine.isQuit = true;
    }
  }
}
