/*
 * Slides the console and a game panel between their scene x positions and the mirrored x positions
 * (sign flipped about world x = 0) when MoveConsole is pressed. A dimming plane is shown for the
 * length of each slide. The side is stored in the "UserPrefs_ConsolePosition" preference: 0 means
 * the starting right side and any other value means mirrored left. Start applies that preference.
 * Update starts a slide coroutine only from a resting phase. The coroutine sets the resting phase
 * for the new side when it finishes. It updates the preference only if the button was held for the
 * whole slide without Void.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class GameConsoleMotor : MonoBehaviour
{
    public Transform itsGamePanel;

    public Renderer itsDimmPlane;

    private Transform itsTransform;

    private float itsConsoleBasePosition;

    private float itsPanelBasePosition;

    /// <summary>
    /// GOLEFT and GORIGHT mark a slide in progress, and Update ignores presses in those phases, so
    /// two slides never overlap.
    /// </summary>
    private enumMovePhase itsPhase;

    public virtual void Awake()
    {
        itsTransform = transform;
        // These base positions are captured before Start may mirror them, so they always hold the
        // right-side x values.
        itsConsoleBasePosition = itsTransform.position.x;
        itsPanelBasePosition = itsGamePanel.position.x;
        itsPhase = enumMovePhase.NOP;
    }

    public virtual void Start()
    {
        // With the default of 0 the objects stay where the scene placed them; otherwise they jump
        // straight to the mirrored positions with no animation.
        if (0 == PlayerPrefs.GetInt("UserPrefs_ConsolePosition", 0)) {
            itsPhase = enumMovePhase.RIGHT;
        } else {
            var theConsolePosition = itsTransform.position;
            theConsolePosition.x = -itsConsoleBasePosition;
            itsTransform.position = theConsolePosition;
            var thePanelPosition = itsGamePanel.position;
            thePanelPosition.x = -itsPanelBasePosition;
            itsGamePanel.position = thePanelPosition;
            itsPhase = enumMovePhase.LEFT;
        }
    }

    public virtual void Update()
    {
        // A press in the same frame as Void is ignored.
        if (Input.GetButtonDown("MoveConsole") && !Input.GetButtonDown("Void")) {
            if (enumMovePhase.RIGHT == itsPhase) {
                itsPhase = enumMovePhase.GOLEFT;
                StartCoroutine(GoLeftSequence());
            } else if (enumMovePhase.LEFT == itsPhase) {
                itsPhase = enumMovePhase.GORIGHT;
                StartCoroutine(GoRightSequence());
            }
        }
    }

    public virtual IEnumerator GoLeftSequence()
    {
        float theStartTime;
        float theLapseTime;
        bool theHoldFlag;
        yield return new WaitForSeconds(0.1f);
        itsDimmPlane.enabled = true;
        yield return new WaitForSeconds(0.1f);
        // Stays true only if MoveConsole is held and Void is not pressed on every frame of the
        // slide; releasing early still completes the move but leaves the preference unchanged.
        theHoldFlag = true;
        theStartTime = Time.time;
        while (true) {
            theLapseTime = Time.time - theStartTime;
            if (theLapseTime < 1) {
                var theConsolePosition = itsTransform.position;
                // The lapse time in seconds is used directly as the lerp factor, so the slide
                // takes 1 s; for a base x of 2, at 0.25 s the x is 1.5.
                theConsolePosition.x = Mathf.Lerp(itsConsoleBasePosition, -itsConsoleBasePosition, theLapseTime);
                itsTransform.position = theConsolePosition;
                var thePanelPosition = itsGamePanel.position;
                thePanelPosition.x = Mathf.Lerp(itsPanelBasePosition, -itsPanelBasePosition, theLapseTime);
                itsGamePanel.position = thePanelPosition;
            } else {
                // Snapping to the exact end positions covers the last frame, where the lerp factor
                // would have passed 1.
                var theConsolePosition = itsTransform.position;
                theConsolePosition.x = -itsConsoleBasePosition;
                itsTransform.position = theConsolePosition;
                var thePanelPosition = itsGamePanel.position;
                thePanelPosition.x = -itsPanelBasePosition;
                itsGamePanel.position = thePanelPosition;
                break;
            }
            if (!Input.GetButton("MoveConsole")) {
                theHoldFlag = false;
            }
            if (Input.GetButton("Void")) {
                theHoldFlag = false;
            }
            yield return null;
        }
        if (theHoldFlag) {
            PlayerPrefs.SetInt("UserPrefs_ConsolePosition", 1);
        }
        yield return new WaitForSeconds(0.1f);
        itsDimmPlane.enabled = false;
        yield return new WaitForSeconds(0.1f);
        // Set only after the dim plane is hidden, so a new press is ignored until the whole
        // sequence has ended.
        itsPhase = enumMovePhase.LEFT;
    }

    /// <summary>
    /// Mirror of GoLeftSequence: it lerps from the negated base positions back to the base, stores
    /// 0, and ends in RIGHT.
    /// </summary>
    public virtual IEnumerator GoRightSequence()
    {
        float theStartTime;
        float theLapseTime;
        bool theHoldFlag;
        yield return new WaitForSeconds(0.1f);
        itsDimmPlane.enabled = true;
        yield return new WaitForSeconds(0.1f);
        theHoldFlag = true;
        theStartTime = Time.time;
        while (true) {
            theLapseTime = Time.time - theStartTime;
            if (theLapseTime < 1) {
                var theConsolePosition = itsTransform.position;
                theConsolePosition.x = Mathf.Lerp(-itsConsoleBasePosition, itsConsoleBasePosition, theLapseTime);
                itsTransform.position = theConsolePosition;
                var thePanelPosition = itsGamePanel.position;
                thePanelPosition.x = Mathf.Lerp(-itsPanelBasePosition, itsPanelBasePosition, theLapseTime);
                itsGamePanel.position = thePanelPosition;
            } else {
                var theConsolePosition = itsTransform.position;
                theConsolePosition.x = itsConsoleBasePosition;
                itsTransform.position = theConsolePosition;
                var thePanelPosition = itsGamePanel.position;
                thePanelPosition.x = itsPanelBasePosition;
                itsGamePanel.position = thePanelPosition;
                break;
            }
            if (!Input.GetButton("MoveConsole")) {
                theHoldFlag = false;
            }
            if (Input.GetButton("Void")) {
                theHoldFlag = false;
            }
            yield return null;
        }
        if (theHoldFlag) {
            PlayerPrefs.SetInt("UserPrefs_ConsolePosition", 0);
        }
        yield return new WaitForSeconds(0.1f);
        itsDimmPlane.enabled = false;
        yield return new WaitForSeconds(0.1f);
        itsPhase = enumMovePhase.RIGHT;
    }

    public virtual void Main()
    {
    }
}
