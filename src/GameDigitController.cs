/*
 * Attaches a digit object to a given parent at a fixed side offset, or detaches it and returns it
 * to its starting world position.
 */
using System;
using UnityEngine;

[Serializable]
public class GameDigitController : MonoBehaviour
{
    public bool isLowDigit;

    private Transform itsTransform;

    private Vector3 itsBasePosition;

    private Vector3 itsOffset;

    public virtual void Awake()
    {
        itsTransform = transform;
        itsBasePosition = itsTransform.position;
        // A low digit sits 0.15 to the right of the parent's origin, and any other digit sits 0.15
        // to the left.
        itsOffset = Vector3.right * (!isLowDigit ? (-0.15f) : 0.15f);
    }

    public virtual void SetParent(Transform theValue)
    {
        itsTransform.parent = theValue;
        if (theValue) {
            itsTransform.localPosition = itsOffset;
        } else {
            // With no parent, the digit returns to the world position it had at Awake.
            itsTransform.position = itsBasePosition;
        }
    }

    public virtual void Main()
    {
    }
}
