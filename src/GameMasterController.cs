/*
 * Runs a timed ten-round game around itsPhase, which Update reads to decide which buttons count
 * and which coroutine to start. In each attempt GameSequence shuffles two digit tables, places the
 * high and low digit objects for entries 0–8 on nine panels, and waits for a digit key. Only the
 * one low digit left off the panels wins the round. Elapsed time in tenths of a second becomes the
 * high score when lower. Help and abort return to READY, while ending leaves ENDED, which Update
 * ignores.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameMasterController : MonoBehaviour
{
  public Transform[] itsGamePanels;
  public GameDigitController[] itsGameDigitsH;
  public GameDigitController[] itsGameDigitsL;
  public ProgressCounterController itsProgressCounter;
  public GameCounterController itsGameCounter;
  public GameCounterController itsGameHighScore;

  public Renderer itsGuide1;
  public Renderer itsGuide2;

  public AudioClip itsHitSoundClip;
  public float itsHitSoundVolume;
  public AudioClip itsOutSoundClip;
  public float itsOutSoundVolume;
  public AudioClip itsEndSoundClip;
  public float itsEndSoundVolume;
  public AudioClip itsAbortSoundClip;
  public float itsAbortSoundVolume;


  private AudioSource itsAudioSource;
  private GuiDisplay itsGuiDisplay;

  /// <summary>
  /// Entries 0–8 map panels to digit objects, so itsGameDigitsH needs entries for values 1–9 and
  /// itsGameDigitsL for 0–9; the low table's tenth entry is the digit left off the board.
  /// </summary>
  private int[] itsHighDigitTable;
  private int[] itsLowDigitTable;

  private int itsHighScore;
  
  private enumGamePhase itsPhase;


  public void Awake()
  {
    itsPhase = enumGamePhase.OPENING;

    itsAudioSource = GetComponent<AudioSource>();
    itsGuiDisplay = GetComponent<GuiDisplay>();
    // Lower is better, so a missing score defaults to 9999, the same value the timer shows while
    // idle.
    itsHighScore = PlayerPrefs.GetInt("UserPrefs_HighScore", 9999);
  }


  public IEnumerator Start()
  {
    int theIndex;

    itsHighDigitTable = new int[9];
    for (theIndex = 0; theIndex < 9; theIndex++) itsHighDigitTable[theIndex] = theIndex+1;
    itsLowDigitTable = new int[10];
    for (theIndex = 0; theIndex < 10; theIndex++) itsLowDigitTable[theIndex] = theIndex;

    itsGameCounter.SetValue(9999);
    itsGameHighScore.SetValue(itsHighScore);

    // One frame passes in OPENING, when Update ignores all input, before Start is accepted.
    yield return null;

    itsPhase = enumGamePhase.READY;
    itsGuide1.enabled = true;
  }


  public void Update()
  {
    // A Void press in the same frame cancels every other button press of that frame.
    if (!Input.GetButtonDown("Void"))
    {
   	  switch (itsPhase)
	  { 
	    case enumGamePhase.READY:
        if (Input.GetButtonDown("Stop"))
        {
          itsPhase = enumGamePhase.ENDING;
	       
          StartCoroutine(EndingSequence());
        }
        else if (Input.GetButtonDown("Start"))
        {
          itsPhase = enumGamePhase.START;
	       
          StartCoroutine(GameSequence());
        }
        else if (Input.GetButtonDown("Help"))
        {
          itsPhase = enumGamePhase.HELP;
	       
          StartCoroutine(HelpSequence());
        }
	    	break;
	  
	    case enumGamePhase.RUN:
        // Digit keys are read inside GameSequence, so in RUN Update only watches Stop;
        // StopAllCoroutines ends GameSequence before the abort coroutine starts.
        if (Input.GetButtonDown("Stop"))
        {
          StopAllCoroutines();
          itsPhase = enumGamePhase.ABORT;

          StartCoroutine(AbortSequence());
        }
        break;
	
		default:
	      break;
	  }
	}
  }


  public IEnumerator GameSequence()
  {
    int theGameCounter;
    float theLapseTime;
    int theDigitKey;
    int theKeyIndex;
    bool theHitFlag;
	float theWaitTime;

    itsGuide1.enabled = false;
    itsGuide2.enabled = true;

    theGameCounter = 0;
    theLapseTime = 0;
	itsProgressCounter.SetValue(theGameCounter);
    itsGameCounter.SetValue((int)theLapseTime);

    // The phase stays START for this second, so Stop cannot abort during the lead-in.
    yield return new WaitForSeconds(1);

    itsPhase = enumGamePhase.RUN;

    for (theGameCounter = 1; theGameCounter <= 10; theGameCounter++)
    {
      itsProgressCounter.SetValue(theGameCounter);

      theHitFlag = false;

      while (!theHitFlag)
      {
        ShuffleDigits();
        PlaceDigits();

        theDigitKey = -1;

        while (theDigitKey < 0)
        {
          yield return null;

          // Adding deltaTime × 10 counts tenths of a second; the shown value is truncated, so 2.37
          // s shows as 23.
          theLapseTime += Time.deltaTime * 10;
          itsGameCounter.SetValue((int)theLapseTime);

          if (!Input.GetButtonDown("Void"))
          {
            if (Input.GetButtonDown("Digit0")) theDigitKey = 0;
            if (Input.GetButtonDown("Digit1")) theDigitKey = 1;
            if (Input.GetButtonDown("Digit2")) theDigitKey = 2;
            if (Input.GetButtonDown("Digit3")) theDigitKey = 3;
            if (Input.GetButtonDown("Digit4")) theDigitKey = 4;
            if (Input.GetButtonDown("Digit5")) theDigitKey = 5;
            if (Input.GetButtonDown("Digit6")) theDigitKey = 6;
            if (Input.GetButtonDown("Digit7")) theDigitKey = 7;
            if (Input.GetButtonDown("Digit8")) theDigitKey = 8;
            if (Input.GetButtonDown("Digit9")) theDigitKey = 9;
          }
        }

        // Finds where the pressed digit sits in the low table: indices 0–8 are on panels and 9 is
        // the hidden one. ClearDigits then leaves only that panel, or clears all nine when the
        // index is 9.
        for (theKeyIndex = 0; theKeyIndex < 10; theKeyIndex++)
        {
          if (itsLowDigitTable[theKeyIndex] == theDigitKey) break;
        }
        
        ClearDigits(theKeyIndex);
        
        if (8 < theKeyIndex)
        {
          itsAudioSource.PlayOneShot(itsHitSoundClip, itsHitSoundVolume);
          theHitFlag = true;
        }
        else
        {
          // A miss costs one more second on the running timer before that panel is cleared and the
          // board reshuffled.
          itsAudioSource.PlayOneShot(itsOutSoundClip, itsOutSoundVolume);
          
		  theWaitTime = Time.time + 1;
          while (Time.time < theWaitTime)
          {
            yield return null;

            theLapseTime += Time.deltaTime * 10;
            itsGameCounter.SetValue((int)theLapseTime);
          }
          
          ClearDigit(theKeyIndex);
        }
      }

	  itsProgressCounter.StopBlink();

      yield return new WaitForSeconds(0.5f);
    }

    yield return new WaitForSeconds(0.5f);

    itsAudioSource.PlayOneShot(itsEndSoundClip, itsEndSoundVolume);

    itsPhase = enumGamePhase.STOP;

    // The untruncated time is compared: against a stored 123, 123.5 fails while 122.9 wins and is
    // stored as 122.
    if (theLapseTime < itsHighScore)
    {
      itsHighScore = (int)theLapseTime;
      itsGameHighScore.SetValue(itsHighScore);
      PlayerPrefs.SetInt("UserPrefs_HighScore", itsHighScore);
    }

    yield return new WaitForSeconds(0.5f);

    itsGuide2.enabled = false;
    itsGuide1.enabled = true;

    itsPhase = enumGamePhase.READY;
  }


  public IEnumerator AbortSequence()
  {
    yield return null;

    itsAudioSource.PlayOneShot(itsAbortSoundClip, itsAbortSoundVolume);
    
	// No panel has index 9, so this clears all nine panels.
	ClearDigits(9);
    itsGameCounter.SetValue(9999);

    yield return new WaitForSeconds(0.1f);

    itsGuide2.enabled = false;
    itsGuide1.enabled = true;

    itsPhase = enumGamePhase.READY;
  }


  public IEnumerator HelpSequence()
  {
	yield return StartCoroutine(itsGuiDisplay.HelpDisplaySequence());

    itsPhase = enumGamePhase.READY;
  }


  public IEnumerator EndingSequence()
  {
    itsGuide1.enabled = false;

    yield return new WaitForSeconds(0.1f);

    // In the editor the closing screen is shown and ENDED leaves Update ignoring input; outside it
    // the application quits.
    if (Application.isEditor)
    {
      itsGuiDisplay.EndedDisplay();
      itsPhase = enumGamePhase.ENDED;
    }
    else
    {
      Application.Quit();
    }
  }


  private void ShuffleDigits()
  {
    int theRandom;
    int theSwap;
    int theIndex;

    for (theIndex = 0; theIndex < 9; theIndex++)
    {
      // Range(0, 8) gives 0–7, and bumping values at or above theIndex yields 0–8 without
      // theIndex, so each entry swaps with a different one; for index 3, a draw of 3 becomes 4 and
      // 2 stays 2.
      theRandom = Random.Range(0, 8);
      if (theIndex <= theRandom) theRandom++;
      theSwap = itsHighDigitTable[theIndex];
      itsHighDigitTable[theIndex] = itsHighDigitTable[theRandom];
      itsHighDigitTable[theRandom] = theSwap;
    }

    for (theIndex = 0; theIndex < 10; theIndex++)
    {
      // The same scheme over ten entries turns 0–8 into 0–9 without theIndex.
      theRandom = Random.Range(0, 9);
      if (theIndex <= theRandom) theRandom++;
      theSwap = itsLowDigitTable[theIndex];
      itsLowDigitTable[theIndex] = itsLowDigitTable[theRandom];
      itsLowDigitTable[theRandom] = theSwap;
    }
  }

  private void PlaceDigits()
  {
    int theIndex;

    // Only entries 0–8 are placed, so the low table's entry 9 stays off the board.
    for (theIndex = 0; theIndex < 9; theIndex++)
    {
      itsGameDigitsH[itsHighDigitTable[theIndex]].SetParent(itsGamePanels[theIndex]);
      itsGameDigitsL[itsLowDigitTable[theIndex]].SetParent(itsGamePanels[theIndex]);
    }
  }

  /// <summary>
  /// Detaches both digit objects of every panel except theRemainIndex.
  /// </summary>
  private void ClearDigits(int theRemainIndex)
  {
    int theIndex;

    for (theIndex = 0; theIndex < 9; theIndex++)
    {
      if (theIndex != theRemainIndex)
      {
        itsGameDigitsH[itsHighDigitTable[theIndex]].SetParent(null);
        itsGameDigitsL[itsLowDigitTable[theIndex]].SetParent(null);
      }
    }
  }

  private void ClearDigit(int theIndex)
  {
    itsGameDigitsH[itsHighDigitTable[theIndex]].SetParent(null);
    itsGameDigitsL[itsLowDigitTable[theIndex]].SetParent(null);
  }
}
