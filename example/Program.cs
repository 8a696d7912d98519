// The host's part of the MineSim scene: names the active scene, builds what the scene asset would hold,
// then plays one frame per line of standard input, the line naming the keys held in that frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.LoadScene(args.Length > 0 ? args[0] : "test_scene");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            List<KeyCode> held = new List<KeyCode>();
            foreach (string key in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                held.Add(Enum.Parse<KeyCode>(key, true));
            Host.Frame(held.ToArray());
        }
        return 0;
    }
}
