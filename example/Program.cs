using System;
using UnityEngine;

/// <summary>
/// Starts the farm: builds it, lets the scene start (one frame), then runs the typed commands of
/// standard input until it ends or the game quits.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Host.Log = s => Console.WriteLine("log: " + s);
        Farm.Build();
        Host.Frame();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            Farm.Command(line);
        }
        if (Host.QuitRequested) Console.WriteLine("the game quit");
        return 0;
    }
}
