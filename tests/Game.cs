using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Soomla.Store;
using TapsellSDK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does and drives it with the example's commands.
/// </summary>
public static class Game
{
    public static StringBuilder Log = new StringBuilder();

    public static string NewSaveFolder()
    {
        return Path.Combine(Path.GetTempPath(), "abnabat-test-" + Guid.NewGuid().ToString("N"));
    }

    public static void Start(string saveFolder = null, string scene = "Loading", float seconds = 1.5f, string installed = null)
    {
        foreach (var field in typeof(StoreEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            field.SetValue(null, null);
        }
        Tapsell.SetAdAvailable(Scenes.InMenuAdZone, true);
        Tapsell.SetAdAvailable(Scenes.InGameAdZone, true);
        Engine.InstalledPackages.Clear();
        if (installed != null)
        {
            Engine.InstalledPackages.Add(installed);
        }
        Engine.QuitRequested = false;
        Application.persistentDataPath = saveFolder ?? NewSaveFolder();
        Log.Clear();
        Engine.Print = line => Log.AppendLine(line);
        Scenes.Register();
        Engine.LoadScene(scene);
        Engine.Run(seconds);
    }

    /// <summary>
    /// A returning player who has completed the first levels.
    /// </summary>
    public static string Player(int levelsCompleted)
    {
        var folder = NewSaveFolder();
        Start(folder);
        for (int i = 1; i <= levelsCompleted; i++)
        {
            Manager.Instance.LevelCompleted(i);
        }
        Start(folder);
        return folder;
    }

    public static int Candies
    {
        get { return Manager.Instance.ShowCoinsCount(); }
    }

    public static List<string> Words
    {
        get { return Get<Player>("GameCamera").Words; }
    }

    /// <summary>
    /// Drags over every word left in the grid.
    /// </summary>
    public static void Solve()
    {
        foreach (var word in Words.ToList())
        {
            Do("drag " + Cells(word));
        }
    }

    /// <summary>
    /// A seed for Random.InitState whose first Random.Range(0, 10) meets the rule.
    /// </summary>
    public static int Seed(Func<int, bool> rule)
    {
        int seed = 0;
        while (!rule(new System.Random(seed).Next(10)))
        {
            seed++;
        }
        return seed;
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public static string Do(params string[] commands)
    {
        int from = Log.Length;
        foreach (var command in commands)
        {
            Host.Command(command);
        }
        return Log.ToString(from, Log.Length - from);
    }

    public static string Show()
    {
        return Host.Show();
    }

    /// <summary>
    /// Runs the commands and returns what the screen shows then.
    /// </summary>
    public static string Screen(params string[] commands)
    {
        Do(commands);
        return Host.Show();
    }

    public static T Get<T>(string name) where T : Component
    {
        return Engine.Objects.First(g => g.name == name).GetComponent<T>();
    }

    /// <summary>
    /// The first and last cell of word in the active grid, read along one of the eight directions.
    /// </summary>
    public static string Cells(string word)
    {
        var match = Matches(word).FirstOrDefault();
        return match == null ? null : match[0] + "," + match[1] + " " + match[2] + "," + match[3];
    }

    /// <summary>
    /// Each place word stands in the active grid, as first and last cell: x1, y1, x2, y2.
    /// </summary>
    public static IEnumerable<int[]> Matches(string word)
    {
        var cells = Engine.Objects.Where(g => g.activeInHierarchy && g.transform.parent != null && g.transform.parent.name == "NodeHolder").ToDictionary(g => g.name, g => g.GetComponent<tk2dTextMesh>().text);
        int side = (int)Math.Round(Math.Sqrt(cells.Count));
        for (int x = 0; x < side; x++)
            for (int y = 0; y < side; y++)
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        int i = 0;
                        while (i < word.Length && cells.ContainsKey((x + dx * i) + "," + (y + dy * i)) && cells[(x + dx * i) + "," + (y + dy * i)] == word[i].ToString() && (dx != 0 || dy != 0))
                            i++;
                        if (i == word.Length)
                            yield return new[] { x, y, x + dx * (i - 1), y + dy * (i - 1) };
                    }
    }
}
