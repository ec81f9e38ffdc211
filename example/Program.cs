// The host: loads the scene as Unity would, then plays the commands read from standard input,
// one a line, until the input ends or the game quits. Settings: SCREEN (e.g. 1080x1920),
// SYSTEM_LANGUAGE (a SystemLanguage name) and PLAYERPREFS_FILE (where progress is kept).
using System;
using UnityEngine;

string[] size = Environment.GetEnvironmentVariable("SCREEN")?.Split('x');
if (size != null)
{
    Screen.width = int.Parse(size[0]);
    Screen.height = int.Parse(size[1]);
}
if (Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), out SystemLanguage language))
{
    Application.systemLanguage = language;
}
Scene scene = Scene.Load();
string line;
while (Application.isPlaying && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    try { scene.Run(line); }
    catch (Exception e) { Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message); }
}
