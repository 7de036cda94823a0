// Starts the game on the main menu and reads one command a line: "wait <seconds>" runs the clock,
// "<method> [<name>]" presses a button of the shown panel, "quit" or the end of input ends it.
// After each command one frame runs and the screen prints.
using System;
using System.Globalization;
using UnityEngine;

var controller = Scene.Build();
Engine.Frame(Scene.FrameTime);
Console.WriteLine(Scene.Screen(controller));
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        Scene.Wait(seconds);
    else if (words.Length <= 2)
        Scene.Press(controller, words[0], words.Length == 2 ? words[1] : null);
    else
        Console.WriteLine("one command a line: wait <seconds>, <method> [<name>] or quit");
    Engine.Frame(Scene.FrameTime);
    Console.WriteLine(Scene.Screen(controller));
}
