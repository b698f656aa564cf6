// Starts the game in the stand-in engine and plays the actions in the file named on the command line.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        EngineHost.Reset();
        Scenes.Register();
        EngineHost.Start();
        foreach (string raw in File.ReadAllLines(args[0]))
        {
            string line = raw.Split('#')[0].Trim();
            if (line.Length > 0)
                Console.WriteLine("> " + line + "\n  " + Player.Do(line));
        }
    }
}
