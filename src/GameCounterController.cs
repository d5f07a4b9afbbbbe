/*
 * Shows a number from 0 to 9999 on four digit elements, with index 3 the thousands and index 0 the
 * units. Leading zeros in the upper two places are blanked.
 */
using System;
using UnityEngine;

[Serializable]
public class GameCounterController : MonoBehaviour
{
    public GameCounterDigitAction[] itsDigits;

    public Renderer itsDot;

    private int itsValue;

    private bool itsZeroFlag;

    public virtual void Awake()
    {
        // -1 can never equal a clamped value, so the first SetValue call always redraws.
        itsValue = -1;
    }

    public virtual void SetValue(int theValue)
    {
        int clampValue;
        int theNextValue;
        int theDigit;
        clampValue = Mathf.Clamp(theValue, 0, 9999);
        if (clampValue != itsValue) {
            itsValue = clampValue;
            theDigit = itsValue / 1000;
            // Only the thousands and hundreds places are blanked: 42 gives blank, blank, 4, 2, and
            // 305 gives blank, 3, 0, 5.
            itsZeroFlag = 0 == theDigit;
            itsDigits[3].SetValue(!itsZeroFlag ? theDigit : 10);
            theNextValue = itsValue % 1000;
            theDigit = theNextValue / 100;
            itsZeroFlag = 0 == theDigit && itsZeroFlag;
            itsDigits[2].SetValue(!itsZeroFlag ? theDigit : 10);
            theNextValue %= 100;
            itsDigits[1].SetValue(theNextValue / 10);
            theDigit = theNextValue % 10;
            itsDigits[0].SetValue(theDigit);
        }
    }

    public virtual void Main()
    {
    }
}
