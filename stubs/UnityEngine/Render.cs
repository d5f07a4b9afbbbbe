// A stand-in for Unity: the renderer, its assets, the screen and the GUI, kept as plain values
// that the host reads back.
using System.Collections.Generic;

namespace UnityEngine
{
  public class Renderer : Component
  {
    public bool enabled = true;
    public Material material = new Material();
  }


  public class Material : Object
  {
    public Vector2 mainTextureOffset;
  }


  public class MeshFilter : Component
  {
    public Mesh mesh = new Mesh();
  }


  public class Mesh : Object
  {
    public Vector2[] uv = new Vector2[4];
  }


  public class Texture : Object
  {
  }


  public class Texture2D : Texture
  {
  }


  public class TextAsset : Object
  {
    public readonly string text;

    public TextAsset(string theText)
    {
      text = theText;
    }
  }


  public class GUIStyle
  {
  }


  public static class Screen
  {
    public static int width = 640;
    public static int height = 480;
  }


  // Remembers what was drawn on the last frame, in the layout's own coordinates.
  public static class GUI
  {
    public static Matrix4x4 matrix;

    public static readonly List<(Rect rect, object content)> drawn = new List<(Rect rect, object content)>();

    public static void Label(Rect thePosition, string theText, GUIStyle theStyle)
    {
      drawn.Add((thePosition, theText));
    }

    public static void DrawTexture(Rect thePosition, Texture theImage)
    {
      drawn.Add((thePosition, theImage));
    }
  }
}
