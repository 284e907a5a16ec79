// The start: does Unity's part so the game runs here under Mono. Usage:
//   Example.exe [Loading | LoadTest ID... | Table [difficulty]]
// Settings from the environment: ABNABAT_DATA (the save folder), ABNABAT_DEVICE_ID and
// ABNABAT_DEVICE_MODEL (the stand-in phone), ABNABAT_VERSION (the game's version).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Application.persistentDataPath = Environment.GetEnvironmentVariable("ABNABAT_DATA") ?? Application.persistentDataPath;
        SystemInfo.deviceUniqueIdentifier = Environment.GetEnvironmentVariable("ABNABAT_DEVICE_ID") ?? SystemInfo.deviceUniqueIdentifier;
        SystemInfo.deviceModel = Environment.GetEnvironmentVariable("ABNABAT_DEVICE_MODEL") ?? SystemInfo.deviceModel;
        Application.version = Environment.GetEnvironmentVariable("ABNABAT_VERSION") ?? Application.version;
        if (File.Exists(Host.InstalledApps))
        {
            Engine.InstalledPackages.UnionWith(File.ReadAllLines(Host.InstalledApps));
        }
        string scene = args.Length > 0 ? args[0] : "Loading";
        Scenes.LoadTestIds = args.Skip(1).Select(int.Parse).ToArray();
        Scenes.TableDifficulty = scene == "Table" && args.Length > 1 ? int.Parse(args[1]) : 1;
        Scenes.Register();

        Engine.LoadScene(scene);
        Engine.Frame();
        Engine.Print(Host.Show());
        Engine.Run(1f);
        Engine.Print(Host.Show());
        Engine.Print(Host.Usage);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Engine.Print("> " + line);
            }
            try
            {
                Host.Command(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Engine.Print(e.Message);
            }
        }
    }
}
