using UnityEngine;

[System.Serializable]
public class UnitPlaneUtil : MonoBehaviour
{
  // The unit plane's vertices taken round the quad: bottom-left, bottom-right, top-right, top-left.
  private static readonly int[] itsTurnOrder = { 0, 1, 3, 2 };


  /// <summary>
  /// Shows theRect of the texture on the plane, turned by theTurn quarter turns (0 upright).
  /// </summary>
  public void SetUV(Rect theRect, int theTurn)
  {
    Vector2[] theCorners = { new Vector2(theRect.x, theRect.y), new Vector2(theRect.x + theRect.width, theRect.y),
                             new Vector2(theRect.x + theRect.width, theRect.y + theRect.height), new Vector2(theRect.x, theRect.y + theRect.height) };
    Vector2[] theUv = new Vector2[4];
    int theIndex;

    for (theIndex = 0; theIndex < 4; theIndex++) theUv[itsTurnOrder[theIndex]] = theCorners[(theIndex + theTurn) & 3];

    GetComponent<MeshFilter>().mesh.uv = theUv;
  }
}
