using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the game's scripts. It registers the scenes, loads the
/// first one and turns typed lines into input, one command a line; Debug.Log lines print as they come.
/// An optional first argument seeds Random.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length > 0)
        {
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        PlayerPrefs.filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        Scenes.Register();
        EngineLoop.LoadScene(0);
        EngineLoop.Step();
        Console.WriteLine(Commands.Help);
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line, Console.Out))
        {
        }
    }
}
