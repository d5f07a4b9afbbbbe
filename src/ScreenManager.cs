using UnityEngine;

public class ScreenManager
{
  /// <summary>
  /// Maps the fixed 640x480 GUI layout onto the screen, times theScale, turned theAngle degrees and
  /// moved by theOffset.
  /// </summary>
  public static Matrix4x4 GetGuiMatrix(Vector2 theOffset, float theScale, float theAngle)
  {
    Vector3 theScreenScale = new Vector3(theScale * Screen.width / 640, theScale * Screen.height / 480, 1);

    return Matrix4x4.TRS(new Vector3(theOffset.x, theOffset.y, 0), Quaternion.Euler(0, 0, theAngle), theScreenScale);
  }
}
