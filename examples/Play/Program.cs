using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The host: loads the scene on the stand-in engine and plays it from typed lines, printing what the
// screen shows after each. --editor runs it as the editor does; without it, as a player build.
Application.isEditor = args.Contains("--editor");

Scene theScene = new Scene();
Engine.Load();
Engine.Frame();
Console.WriteLine(theScene.Show());

string theLine;
while (!Engine.isQuit && (theLine = Console.ReadLine()) != null)
{
  string[] theWords = theLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);

  if (theWords.Length == 0) continue;
  if (theWords[0] == "wait") Scene.Run(float.Parse(theWords[1], CultureInfo.InvariantCulture));
  else if (theWords[0] == "hold") Scene.Run(float.Parse(theWords[2], CultureInfo.InvariantCulture), theWords[1]);
  else Scene.Press(theWords);

  Console.WriteLine("> " + theLine);
  Console.WriteLine(Engine.isQuit ? "quit" : theScene.Show());
}
