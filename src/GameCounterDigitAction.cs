/*
 * Selects one cell of a digit texture for a single counter digit by setting the UVs on its plane.
 */
using System;
using UnityEngine;

[Serializable]
public class GameCounterDigitAction : MonoBehaviour
{
    private UnitPlaneUtil itsUnitPlaneUtil;

    [NonSerialized]
    private static Vector2[] itsUvTable;

    public virtual void Awake()
    {
        // The static table is shared by every digit and built once by the first instance to wake.
        if (null == itsUvTable) {
            itsUvTable = new Vector2[] { new Vector2(0, 0), new Vector2(0.125f, 0), new Vector2(0.25f, 0), new Vector2(0.375f, 0), new Vector2(0.5f, 0), new Vector2(0, 0.25f), new Vector2(0.125f, 0.25f), new Vector2(0.25f, 0.25f), new Vector2(0.375f, 0.25f), new Vector2(0.5f, 0.25f), new Vector2(0.625f, 0) };
        }
        itsUnitPlaneUtil = GetComponent<UnitPlaneUtil>();
    }

    public virtual void SetValue(int theValue)
    {
        Vector2 uv;
        // Valid values are 0 to 10, with 10 being the blank cell the counter passes; each cell is
        // 0.125 wide and 0.25 tall.
        uv = itsUvTable[theValue];
        itsUnitPlaneUtil.SetUV(new Rect(uv.x, uv.y, 0.125f, 0.25f), 0);
    }

    public virtual void Main()
    {
    }
}
