using UnityEngine;
using Xunit;

public class RuleTests
{
  [Fact]
  public void CounterBlanksLeadingZeroes()
  {
    GameObject theObject = new GameObject("Counter");
    GameCounterController theCounter = theObject.AddComponent<GameCounterController>();
    theCounter.itsDigits = new GameCounterDigitAction[4];
    for (int theIndex = 0; theIndex < 4; theIndex++)
    {
      GameObject thePlane = new GameObject("Digit" + theIndex);
      thePlane.AddComponent<MeshFilter>();
      thePlane.AddComponent<UnitPlaneUtil>();
      theCounter.itsDigits[theIndex] = thePlane.AddComponent<GameCounterDigitAction>();
    }
    Engine.Load();

    string Read(int theValue)
    {
      theCounter.SetValue(theValue);
      string theText = "";
      foreach (GameCounterDigitAction theDigit in theCounter.itsDigits)
      {
        Vector2 theCorner = theDigit.GetComponent<MeshFilter>().mesh.uv[0];
        int theColumn = (int)System.Math.Round(theCorner.x / 0.125f);
        theText = (theColumn == 5 ? " " : (theColumn + 5 * (int)System.Math.Round(theCorner.y / 0.25f)).ToString()) + theText;
      }
      return theText;
    }

    Assert.Equal("  05", Read(5));
    Assert.Equal("1005", Read(1005));
    Assert.Equal("9999", Read(9999));
    Assert.Equal("9999", Read(12345));
  }

  [Fact]
  public void GuiMatrixMapsTheLayoutOntoTheScreen()
  {
    Screen.width = 1280;
    Screen.height = 960;
    Matrix4x4 theMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
    Screen.width = 640;
    Screen.height = 480;

    Assert.Equal(2, theMatrix.m00, 5);
    Assert.Equal(2, theMatrix.m11, 5);
    Assert.Equal(0, theMatrix.m01, 5);
    Assert.Equal(0, theMatrix.m03, 5);
  }
}
