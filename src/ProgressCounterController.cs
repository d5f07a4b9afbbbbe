/*
 * Shows a value from 0 to 10 by shifting a UV offset, and for nonzero values blinks between two
 * neighbouring offsets until StopBlink is called.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ProgressCounterController : MonoBehaviour
{
  private UvOffset itsUvOffset;

  private int  itsValue;
  private bool itsBlinkFlag;

  private float[] itsOffsetTableA;
  private float[] itsOffsetTableB;


  public void Awake()
  {
    int theIndex;

    itsOffsetTableA = new float[11];
    itsOffsetTableB = new float[11];

    itsOffsetTableA[0] = 0;
	itsOffsetTableB[0] = 0;

    for (theIndex = 1; theIndex < 11; theIndex++)
    {
      // B[i] is A[i−1]: for value 3, A gives −0.09375 and B gives −0.0625, so the blink alternates
      // with the offset of value 2.
      itsOffsetTableA[theIndex] = -0.03125f * theIndex;
      itsOffsetTableB[theIndex] = itsOffsetTableA[theIndex-1];
    }

    itsUvOffset = GetComponent<UvOffset>();
    
    SetValue(0);
  }


  /// <summary>
  /// theValue indexes the 11-entry tables, so it must be 0–10.
  /// </summary>
  public void SetValue(int theValue)
  {
    itsValue = theValue;

    StopAllCoroutines();
    SetDisplay(false);

    // A new value first stops the running blink; a nonzero one starts a new one. StopBlink clears
    // the flag so the loop ends at its next check.
    if (0 < itsValue)
    {
      itsBlinkFlag = true;
      StartCoroutine(BlinkSequence());
    }
    else
    {
      itsBlinkFlag = false;
    }
  }


  public void StopBlink()
  {
    itsBlinkFlag = false;
  }


  /// <summary>
  /// Once the flag clears, the current cycle still finishes with SetDisplay(false), leaving table
  /// A's offset shown.
  /// </summary>
  private IEnumerator BlinkSequence()
  {
    while (itsBlinkFlag)
    {
      yield return new WaitForSeconds(0.125f);
      SetDisplay(true);
      yield return new WaitForSeconds(0.125f);
      SetDisplay(false);
    }
  }


  private void SetDisplay(bool theBlinkFlag)
  {
    itsUvOffset.OffsetUv(!theBlinkFlag ? itsOffsetTableA[itsValue] : itsOffsetTableB[itsValue], 0);
  }
}
