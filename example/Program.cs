// The start: does Unity's part for the game. It loads HomeScreen, then reads commands from standard
// input, one a line, and prints what happens. An optional argument seeds Random (default 1).
using System;
using Stubs;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Start(args.Length > 0 ? int.Parse(args[0]) : 1);
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            if (Commands.Uncomment(line).Trim().Length > 0) Console.WriteLine("> " + line);
            Commands.Run(line);
        }
        // The end of the input closes the game as quitting does, so the prefs are kept.
        if (!Host.quit) Application.Quit();
    }
}
