// A stand-in for Unity: objects, components, behaviours and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    public string name;

    public static implicit operator bool(Object theObject)
    {
      return theObject != null;
    }
  }


  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform
    {
      get { return gameObject.transform; }
    }

    public T GetComponent<T>()
    {
      return gameObject.GetComponent<T>();
    }
  }


  public class Behaviour : Component
  {
    public bool enabled = true;
  }


  public class MonoBehaviour : Behaviour
  {
    // Runs the routine at once up to its first yield; the engine resumes it from then on.
    public Coroutine StartCoroutine(IEnumerator theRoutine)
    {
      Coroutine theCoroutine = new Coroutine(this, theRoutine);

      theCoroutine.Step();
      if (!theCoroutine.isDone) Engine.itsCoroutines.Add(theCoroutine);
      return theCoroutine;
    }

    public void StopAllCoroutines()
    {
      foreach (Coroutine theCoroutine in Engine.itsCoroutines)
      {
        if (theCoroutine.itsOwner == this) theCoroutine.isDone = true;
      }
    }
  }


  public class GameObject : Object
  {
    internal readonly List<Component> itsComponents = new List<Component>();

    public readonly Transform transform;

    public GameObject(string theName)
    {
      name = theName;
      transform = AddComponent<Transform>();
    }

    // Behaviours added here wait for the engine to load them, as those of a scene do.
    public T AddComponent<T>() where T : Component, new()
    {
      T theComponent = new T();

      theComponent.gameObject = this;
      itsComponents.Add(theComponent);
      if (theComponent is MonoBehaviour theBehaviour) Engine.itsAdded.Add(theBehaviour);
      return theComponent;
    }

    public T GetComponent<T>()
    {
      return itsComponents.OfType<T>().FirstOrDefault();
    }
  }


  // Positions add up along the parents; rotation and scale of the parents are left out.
  public class Transform : Component
  {
    private Transform itsParent;
    private readonly List<Transform> itsChildren = new List<Transform>();

    public Vector3 localPosition;
    public Vector3 localEulerAngles;

    public Vector3 position
    {
      get { return itsParent ? itsParent.position + localPosition : localPosition; }
      set { localPosition = itsParent ? value - itsParent.position : value; }
    }

    // A new parent keeps the world position, as Unity's parent setter does.
    public Transform parent
    {
      get { return itsParent; }
      set
      {
        Vector3 thePosition = position;

        if (itsParent) itsParent.itsChildren.Remove(this);
        itsParent = value;
        if (itsParent) itsParent.itsChildren.Add(this);
        position = thePosition;
      }
    }

    public Transform Find(string theName)
    {
      return itsChildren.Find(theChild => theChild.gameObject.name == theName);
    }
  }
}
