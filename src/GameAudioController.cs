/*
 * Shows an on-screen volume control while the VolUp or VolDn button is held and adjusts a stored
 * volume position. Awake caches sibling components, and the Start coroutine then runs for the
 * component's lifetime. It polls the buttons every 0.1 s while idle. On a press it shows the
 * renderers and starts the loop sound, moves the position and pointer each frame, and keeps the
 * control open until 0.8 s pass with no input. It then stops the sound, hides everything and saves
 * the preferences.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameAudioController : MonoBehaviour
{
    private Renderer itsRenderer;

    private AudioVolumeManager itsAudioVolumeManager;

    private LoopAudio itsLoopAudio;

    private Transform itsPointerTransform;

    private Renderer itsPointerRenderer;

    private float itsVolumePosition;

    public virtual void Awake()
    {
        itsRenderer = GetComponent<Renderer>();
        itsAudioVolumeManager = GetComponent<AudioVolumeManager>();
        itsLoopAudio = GetComponent<LoopAudio>();
    }

    public virtual IEnumerator Start()
    {
        int theButtonStatus;
        float theHoldTime;
        itsPointerTransform = transform.Find("ConsoleGuideP");
        itsPointerRenderer = itsPointerTransform.GetComponent<Renderer>();
        itsVolumePosition = itsAudioVolumeManager.RefVolumePosition();
        var theAngles = itsPointerTransform.localEulerAngles;
        // The position runs from 0 to 1000 and is mapped to the pointer's z angle: 0 gives 150
        // degrees, 500 gives 0, and 1000 gives -150.
        theAngles.z = 150 - (0.3f * itsVolumePosition);
        itsPointerTransform.localEulerAngles = theAngles;
        yield return new WaitForSeconds(1);
        while (true) {
            while (GetButtonStatus() == 0) {
                yield return new WaitForSeconds(0.1f);
            }
            itsRenderer.enabled = true;
            itsPointerRenderer.enabled = true;
            itsLoopAudio.PlayAudio(0.1f);
            // This first short window ends the session after 0.1 s if the press has already gone;
            // any held input pushes the end to 0.8 s past the latest frame.
            theHoldTime = Time.time + 0.1f;
            while (Time.time < theHoldTime) {
                theButtonStatus = GetButtonStatus();
                if (theButtonStatus != 0) {
                    // The position moves 200 units per second in the button's direction, so
                    // sweeping the whole 0 to 1000 range takes 5 s.
                    itsVolumePosition = Mathf.Clamp(itsVolumePosition + 200 * Time.deltaTime * theButtonStatus, 0, 1000);
                    itsAudioVolumeManager.SetVolumePosition(Mathf.RoundToInt(itsVolumePosition));
                    theAngles = itsPointerTransform.localEulerAngles;
                    theAngles.z = 150 - (0.3f * itsVolumePosition);
                    itsPointerTransform.localEulerAngles = theAngles;
                    theHoldTime = Time.time + 0.8f;
                }
                yield return null;
            }
            itsLoopAudio.StopAudio(0.3f);
            itsPointerRenderer.enabled = false;
            itsRenderer.enabled = false;
            itsAudioVolumeManager.SavePrefs();
        }
    }

    /// <summary>
    /// Returns +1 for VolUp, -1 for VolDn, and 0 for neither or both held together.
    /// </summary>
    private int GetButtonStatus()
    {
        int status;
        status = 0;
        if (Input.GetButton("VolUp")) {
            status++;
        }
        if (Input.GetButton("VolDn")) {
            status--;
        }
        return status;
    }

    public virtual void Main()
    {
    }
}
