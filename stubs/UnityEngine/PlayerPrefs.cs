// A stand-in for Unity: PlayerPrefs kept in a plain key=value file, so values survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public static class PlayerPrefs
  {
    public static string path = "PlayerPrefs.txt";

    public static int GetInt(string theKey, int theDefaultValue)
    {
      return Read().TryGetValue(theKey, out int theValue) ? theValue : theDefaultValue;
    }

    /// <summary>
    /// Rewrites the file on each call; Unity writes to disk only on Save or quit.
    /// </summary>
    public static void SetInt(string theKey, int theValue)
    {
      Dictionary<string, int> thePrefs = Read();

      thePrefs[theKey] = theValue;
      File.WriteAllLines(path, thePrefs.Select(thePair => thePair.Key + "=" + thePair.Value));
    }

    private static Dictionary<string, int> Read()
    {
      if (!File.Exists(path)) return new Dictionary<string, int>();
      return File.ReadAllLines(path).Select(theLine => theLine.Split('=')).ToDictionary(thePair => thePair[0], thePair => int.Parse(thePair[1]));
    }
  }
}
