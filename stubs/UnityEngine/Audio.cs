// A stand-in for Unity: audio sources remember the clips they started, so the host can show them.
using System.Collections.Generic;

namespace UnityEngine
{
  public class AudioSource : Component
  {
    public float volume = 1;
    public AudioClip clip;
    public bool isPlaying;

    public readonly List<AudioClip> started = new List<AudioClip>();

    public void Play()
    {
      isPlaying = true;
      started.Add(clip);
    }

    public void Stop()
    {
      isPlaying = false;
    }

    public void PlayOneShot(AudioClip theClip, float theVolume)
    {
      started.Add(theClip);
    }
  }


  public class AudioClip : Object
  {
    public AudioClip(string theName)
    {
      name = theName;
    }
  }


  public static class AudioListener
  {
    public static float volume = 1;
  }
}
