// A stand-in for Unity: the maths types and functions that the game calls.
using System;

namespace UnityEngine
{
  public static class Mathf
  {
    /// <summary>
    /// Both Clamp overloads call Math.Clamp, which throws ArgumentException when theMin is greater
    /// than theMax. Unity's Mathf.Clamp does not throw in that case.
    /// </summary>
    public static int Clamp(int theValue, int theMin, int theMax)
    {
      return Math.Clamp(theValue, theMin, theMax);
    }

    public static float Clamp(float theValue, float theMin, float theMax)
    {
      return Math.Clamp(theValue, theMin, theMax);
    }

    public static float Clamp01(float theValue)
    {
      return Math.Clamp(theValue, 0f, 1f);
    }

    public static float Lerp(float theFrom, float theTo, float theRate)
    {
      return theFrom + (theTo - theFrom) * Clamp01(theRate);
    }

    public static float Log(float theValue, float theBase)
    {
      return (float)Math.Log(theValue, theBase);
    }

    public static float Pow(float theValue, float thePower)
    {
      return (float)Math.Pow(theValue, thePower);
    }

    public static int RoundToInt(float theValue)
    {
      return (int)Math.Round(theValue);
    }
  }


  public static class Random
  {
    private static readonly System.Random itsRandom = new System.Random();

    // The maximum is excluded.
    public static int Range(int theMin, int theMax)
    {
      return itsRandom.Next(theMin, theMax);
    }
  }


  public struct Vector2
  {
    public float x, y;

    public static readonly Vector2 zero = new Vector2(0, 0);

    public Vector2(float theX, float theY)
    {
      x = theX;
      y = theY;
    }
  }


  public struct Vector3
  {
    public float x, y, z;

    public static readonly Vector3 right = new Vector3(1, 0, 0);

    public Vector3(float theX, float theY, float theZ)
    {
      x = theX;
      y = theY;
      z = theZ;
    }

    public static Vector3 operator +(Vector3 theLeft, Vector3 theRight)
    {
      return new Vector3(theLeft.x + theRight.x, theLeft.y + theRight.y, theLeft.z + theRight.z);
    }

    public static Vector3 operator -(Vector3 theLeft, Vector3 theRight)
    {
      return new Vector3(theLeft.x - theRight.x, theLeft.y - theRight.y, theLeft.z - theRight.z);
    }

    public static Vector3 operator *(Vector3 theVector, float theScale)
    {
      return new Vector3(theVector.x * theScale, theVector.y * theScale, theVector.z * theScale);
    }
  }


  public struct Rect
  {
    public float x, y, width, height;

    public Rect(float theX, float theY, float theWidth, float theHeight)
    {
      x = theX;
      y = theY;
      width = theWidth;
      height = theHeight;
    }
  }


  public struct Quaternion
  {
    public float x, y, z, w;

    // Turns about z first, then x, then y, as Unity does.
    public static Quaternion Euler(float theX, float theY, float theZ)
    {
      double theHalf = Math.PI / 360;
      double cx = Math.Cos(theX * theHalf), sx = Math.Sin(theX * theHalf);
      double cy = Math.Cos(theY * theHalf), sy = Math.Sin(theY * theHalf);
      double cz = Math.Cos(theZ * theHalf), sz = Math.Sin(theZ * theHalf);

      return new Quaternion
      {
        x = (float)(cy * sx * cz + sy * cx * sz),
        y = (float)(sy * cx * cz - cy * sx * sz),
        z = (float)(cy * cx * sz - sy * sx * cz),
        w = (float)(cy * cx * cz + sy * sx * sz)
      };
    }
  }


  public struct Matrix4x4
  {
    public float m00, m01, m02, m03;
    public float m10, m11, m12, m13;
    public float m20, m21, m22, m23;
    public float m30, m31, m32, m33;

    // Scales, then turns, then moves.
    public static Matrix4x4 TRS(Vector3 thePosition, Quaternion theRotation, Vector3 theScale)
    {
      float x = theRotation.x, y = theRotation.y, z = theRotation.z, w = theRotation.w;

      return new Matrix4x4
      {
        m00 = (1 - 2 * (y * y + z * z)) * theScale.x, m01 = 2 * (x * y - w * z) * theScale.y, m02 = 2 * (x * z + w * y) * theScale.z, m03 = thePosition.x,
        m10 = 2 * (x * y + w * z) * theScale.x, m11 = (1 - 2 * (x * x + z * z)) * theScale.y, m12 = 2 * (y * z - w * x) * theScale.z, m13 = thePosition.y,
        m20 = 2 * (x * z - w * y) * theScale.x, m21 = 2 * (y * z + w * x) * theScale.y, m22 = (1 - 2 * (x * x + y * y)) * theScale.z, m23 = thePosition.z,
        m33 = 1
      };
    }
  }
}
