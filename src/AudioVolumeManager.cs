/*
 * Holds a volume position clamped to 0–1000 and drives AudioListener.volume from it along an
 * exponential curve. Awake reads the position from PlayerPrefs when itsPrefsKey is non-empty and
 * from itsDefaultPosition otherwise, and SavePrefs writes it back under the same key.
 */
using UnityEngine;

[System.Serializable]
public class AudioVolumeManager : MonoBehaviour
{
  public string itsPrefsKey;
  public int    itsDefaultPosition;

  private int itsCurrentPosition;


  public void Awake()
  {
    if (0 < itsPrefsKey.Length)
      itsCurrentPosition = Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition), 0, 1000);
    else
      itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0, 1000);

    SetAudioVolume(itsCurrentPosition);
  }


  public void SetVolumePosition(int thePosition)
  {
    itsCurrentPosition = Mathf.Clamp(thePosition, 0, 1000);

    SetAudioVolume(itsCurrentPosition);
  }


  public int LinearToPosition(float theLinearPosition)
  {
    return Mathf.RoundToInt(Mathf.Log(theLinearPosition * 100 + 1, 101) * 1000);
  }


  public int RefVolumePosition()
  {
    return itsCurrentPosition;  
  }


  public void SavePrefs()
  {
    if (0 < itsPrefsKey.Length) PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
  }


  private void SetAudioVolume(int thePosition)
  {
    // Position 0 gives 0, 1000 gives 1 and 500 gives (√101−1)/100 ≈ 0.09, so low positions get
    // fine steps; LinearToPosition inverts this curve and does not clamp its result.
    AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101, thePosition * 0.001f) - 1) / 100);
  }
}
