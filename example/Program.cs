using System;
using System.IO;
using System.Runtime.CompilerServices;
using StandIn;

// The start: plays the engine's part for the game's scripts. It loads the intro scene, runs a stretch of
// simulated time and prints the log (as it goes) and the scenes it passed through. Prefs are kept in
// example/prefs; delete that folder to start as a fresh install.
public static class Program
{
    static string Here([CallerFilePath] string path = "") { return Path.GetDirectoryName(path); }

    public static void Main()
    {
        Host.Reset(Path.Combine(Here(), "prefs"));
        GameScenes.Register();
        Host.Start(GameScenes.Intro);
        Host.Run(30f);
        Host.Quit();
        Console.WriteLine("Scenes: " + string.Join(" -> ", Host.Scenes));
    }
}
