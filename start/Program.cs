using System;
using UnityEngine;

/// <summary>
/// Does the host's part that Unity would: loads the named scene, then runs frames until
/// Application.Quit or the frame count given on the command line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0 || !Scenes.All.TryGetValue(args[0], out Action build))
        {
            Console.Error.WriteLine("usage: Start <scene> [frames]   scenes: " + string.Join(", ", Scenes.All.Keys));
            return 2;
        }
        int frames = args.Length > 1 ? int.Parse(args[1]) : int.MaxValue;
        build();
        for (int i = 0; i < frames && !StandIn.QuitRequested; i++)
        {
            StandIn.Frame();
        }
        return 0;
    }
}
