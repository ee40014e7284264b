// Starts the game in the text player: loads Menu, or the scene named by the first argument, then
// reads one command a line from standard input and prints the screen after each.
using System;
using UnityEngine;

var player = new Player(args.Length > 0 ? args[0] : "Menu");
Console.Write(Engine.Render());
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    if (string.IsNullOrWhiteSpace(line))
    {
        continue;
    }

    if (Console.IsInputRedirected)
    {
        Console.WriteLine("> " + line);
    }

    player.Do(line);
}
