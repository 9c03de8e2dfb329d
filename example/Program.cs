/*
 * Runs the game from the console. It registers Build under the scene's name, launches with a prefs
 * file, loads the scene and runs one frame. It then reads commands line by line until input ends
 * or quit is typed, echoing each one before acting on it.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The host's part: starts the game in its main scene, runs the frames and passes typed commands in.
string prefs = args.Length > 0 ? args[0]
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".twolane-jump", "playerprefs.json");
Player.AddScene(MainScene.Name, MainScene.Build);
Player.Launch(prefs);
Player.LoadScene(MainScene.Name);
Player.Frame();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    Console.WriteLine("> " + line.Trim());
    string arg = words.Length > 1 ? words[1] : "";
    bool done = true;
    switch (words[0])
    {
        case "click": done = Player.Click(arg); break;
        case "press": done = Player.Press(arg); break;
        case "drag":
            // drag needs a name and a distance, with frames defaulting to 10; with fewer words
            // done is false and the message is printed.
            done = words.Length > 2 && Player.Drag(arg, float.Parse(words[2], CultureInfo.InvariantCulture),
                words.Length > 3 ? int.Parse(words[3]) : 10);
            break;
        case "key": done = Enum.TryParse(arg, true, out KeyCode key); Player.Key(key); Player.Frame(); break;
        case "wait": Player.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
        case "look": Console.Write(Player.Look()); break;
        case "quit": return;
        default:
            Console.WriteLine("commands: click NAME | press NAME | drag NAME DX [FRAMES] | key KEY | wait SECONDS | look | quit");
            break;
    }
    // done stays true for wait, look and the usage text, so this message follows only a click,
    // press, drag or key that failed.
    if (!done) Console.WriteLine("nothing active by that name: " + arg);
}
