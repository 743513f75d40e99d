// The start: does the host's part of Unity's player (frames, keys, menu buttons) for typed commands.
using System;
using UnityEngine;

Engine.build = Scenes.Build;
Engine.Load(0);
Console.WriteLine(Scenes.Status());
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (words[0] == "click")
        Scenes.Click(words[1]);
    else
    {
        string[] keys = words[0] == "wait" ? new string[0] : words[0].Split('+');
        for (int frames = words.Length > 1 ? int.Parse(words[1]) : 1; frames > 0 && !Engine.quit; frames--)
            Engine.Frame(keys);
        Engine.Release();
    }
    Console.WriteLine(Scenes.Status());
}
