/*
 * Draws one immediate-mode GUI screen chosen by itsGuiType: the version label by default, paged
 * help text while HelpDisplaySequence runs, or a closing message after EndedDisplay. All drawing
 * uses itsGuiMatrix, set in Start and replaceable through ChangeGuiMatrix. The help coroutine
 * turns the backdrop on and turns it off again when it exits.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GuiDisplay : MonoBehaviour
{
  public Renderer itsBackdrop;
  public TextAsset itsVersionText;
  public GUIStyle itsVersionStyle;

  public TextAsset[] itsHelpTexts;
  public Texture2D itsHelpSamplePicture;
  public GUIStyle itsHelpTextStyle;
  public GUIStyle itsHelpGuideLtStyle;
  public GUIStyle itsHelpGuideRtStyle;

  public GUIStyle itsEndedStyle;

  private Transform itsTransform;

  private string itsVersionString;
  
  private string[] itsHelpStrings;
  private int itsHelpPage;
  private int itsHelpSize;

  private enumGuiType itsGuiType;

  private Matrix4x4 itsGuiMatrix;


  public void Awake()
  {
    itsTransform = transform;

    itsVersionString = itsVersionText.text;

    // −1 marks the help strings as not yet copied from the assets; after the first visit the last
    // page viewed is kept for the next one.
    itsHelpPage = -1;
    itsHelpSize = itsHelpTexts.Length;

    itsGuiType = enumGuiType.NONE;
  }


  public void Start()
  {
    itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
  }


  public void OnGUI()
  {
    GUI.matrix = itsGuiMatrix;

    switch (itsGuiType)
    {
      case enumGuiType.HELP:
        GUI.Label(new Rect(20,20,600,400), itsHelpStrings[itsHelpPage], itsHelpTextStyle);
        if (itsHelpPage == 0)
        {
          GUI.DrawTexture(new Rect(100,160,480,240), itsHelpSamplePicture);
        }
        GUI.Label(new Rect(20,451,140,20), "キーボードで操作", itsHelpGuideLtStyle);
        GUI.Label(new Rect(165,450,480,20), "[1]→目的 [2]→操作 [3]→解説 [4]→情報 [esc]→閉じる", itsHelpGuideLtStyle);
        GUI.Label(new Rect(558,449,120,20), "page ", itsHelpGuideLtStyle);
        GUI.Label(new Rect(20,449,600,20), string.Concat((itsHelpPage+1).ToString(),"/4"), itsHelpGuideRtStyle);
        break;
      
      case enumGuiType.ENDED:
        GUI.Label(new Rect(100,100,440,280), "終了しました。\nウインドウを閉じてください。", itsEndedStyle);
        break;

      default:
        // The label follows the object's x position at 156.25 GUI units per world unit: x = 0
        // draws at 300 and x = −1 at 143.75.
        GUI.Label(new Rect((itsTransform.position.x * 156.25f) + 300,110,40,20), itsVersionString, itsVersionStyle);
        break;
    }
  }


  public IEnumerator HelpDisplaySequence()
  {
    bool theHoldFlag;
    int theIndex;

    itsBackdrop.enabled = true;

	if (itsHelpPage < 0)
	{
      itsHelpStrings = new string[itsHelpSize];
      for (theIndex = 0; theIndex < itsHelpSize; theIndex++) itsHelpStrings[theIndex] = itsHelpTexts[theIndex].text;

      itsHelpPage = 0;
	}

    itsGuiType = enumGuiType.HELP;

    theHoldFlag = true;

    while (theHoldFlag)
    {
      yield return null;

      // Keys 1–4 pick pages 0–3, so at least four help texts are needed; Stop leaves the loop and
      // restores the default screen.
      if (!Input.GetButtonDown("Void"))
      {
        if (Input.GetButtonDown("Digit1")) itsHelpPage = 0;
        if (Input.GetButtonDown("Digit2")) itsHelpPage = 1;
        if (Input.GetButtonDown("Digit3")) itsHelpPage = 2;
        if (Input.GetButtonDown("Digit4")) itsHelpPage = 3;
        if (Input.GetButtonDown("Stop"))   theHoldFlag = false;
      }
    }

    itsGuiType = enumGuiType.NONE;

    itsBackdrop.enabled = false;
  }


  public void EndedDisplay()
  {
    itsBackdrop.enabled = true;

    itsGuiType = enumGuiType.ENDED;
  }


  public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
  {
    itsGuiMatrix = theGuiMatrix;
  }
}
