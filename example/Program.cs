// The host's part of the MineSim scene: names the active scene, builds what the scene asset would hold (the
// scene context with the framework's and the product's installers, a terrain), spawns the user vehicle by id
// through the vehicle service, then plays one frame per line of standard input, the line naming the keys held.
using System;
using System.Collections.Generic;
using AGXUnity.Model;
using TellaDor;
using UnityEngine;
using VehicleDynamics;
using Zenject;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.LoadScene(args.Length > 0 ? args[0] : "test_scene");
        GameObject context = new GameObject("SceneContext");
        SceneContext sceneContext = context.AddComponent<SceneContext>();
        sceneContext.Installers.Add(context.AddComponent<JALTALORMonoInstaller>());
        sceneContext.Installers.Add(context.AddComponent<MineSimAGXProductInstaller>());
        new GameObject("Terrain").AddComponent<DeformableTerrain>();
        sceneContext.Run();
        sceneContext.Container.Resolve<IVehicleService>().SpawnMainVehicle(args.Length > 1 ? int.Parse(args[1]) : 0);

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
