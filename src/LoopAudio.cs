/*
 * Fades a looping AudioSource in and out around the volume it had at Start, with itsPhase as a
 * four-state machine. PlayAudio and StopAudio only set the phase, rate and speed. The single
 * PlaySequence coroutine, started only from STOP, applies them each frame and stops playback once
 * a fade-out reaches zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoopAudio : MonoBehaviour
{
  private AudioSource itsAudioSource;

  private float itsBaseVolume;
  private float itsVolumeRate;
  private float itsVolumeSpeed;

  private int itsPhase; // 0->STOP 1->FADE_IN 2->PLAY 3->FADE_OUT

  private bool isActive;


  public void Start()
  {
    itsAudioSource = GetComponent<AudioSource>();
    itsBaseVolume = itsAudioSource.volume;

    itsPhase = 0;
  }


  public void PlayAudio(float theDelay)
  {
    switch (itsPhase)
    {
      case 0:
        if (0 < theDelay)
        {
          itsPhase = 1;
          itsVolumeRate = 0;
          // theDelay is the time for a full 0-to-1 ramp, so a delay of 2 adds 0.5 per second.
          itsVolumeSpeed = 1 / theDelay;
        }
        else
        {
          itsPhase = 2;
          itsVolumeRate = 1;
        }
        itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
        StartCoroutine(PlaySequence());
        break;

      // During a fade-out PlaySequence is still running, so the fade is reversed from the current
      // rate instead of being restarted.
      case 3:
        if (0 < theDelay)
        {
          itsPhase = 1;
          itsVolumeSpeed = 1 / theDelay;
        }
        else
        {
          itsPhase = 2;
          itsVolumeRate = 1;
          itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
        }
        break;
    }
  }


  public void StopAudio(float theDelay)
  {
    switch (itsPhase)
    {
      case 1:
      case 2:
        itsPhase = 3;
        if (0 < theDelay)
        {
          itsVolumeSpeed = 1 / theDelay;
        }
        else
        {
          // With no delay the rate drops to 0 at once, and the coroutine's next step ends
          // playback.
          itsVolumeRate = 0;
          itsVolumeSpeed = 1;
        }
        break;
    }
  }


  private IEnumerator PlaySequence()
  {
    itsAudioSource.Play();

    isActive = true;

    while (isActive)
    {
      switch (itsPhase)
      {
        case 1:
          itsVolumeRate += itsVolumeSpeed * Time.deltaTime;
          if (1 < itsVolumeRate)
          {
            itsVolumeRate = 1;
            itsPhase = 2;
          }
          itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
          break;

        case 3:
          itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;
          if (itsVolumeRate < 0)
          {
            itsVolumeRate = 0;
            isActive = false;
          }
          itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
          break;
      }
      
      // Skipping the yield lets Stop and the return to STOP happen in the frame the fade reaches
      // zero.
      if (isActive) yield return null;
    }

    itsAudioSource.Stop();

    itsPhase = 0;
  }
}
