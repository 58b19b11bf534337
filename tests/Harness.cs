// Drives the game as the host does: the layouts handed to the engine stand-in, a fresh PlayerPrefs store in
// memory, the scene started, then host commands; results are read from the game's objects and PlayerPrefs.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
    static bool registered;

    /// <summary>Debug.Log lines and scene loads of the current run, as the host prints them.</summary>
    public static readonly List<string> Logs = new List<string>();

    /// <summary>A new run in memory; prefs are (key, int, float or string) pairs set before the scene loads.</summary>
    public static void Start(string scene = "Scenes/StartScene", params (string key, object value)[] prefs)
    {
        if (!registered) { Layouts.Register(); registered = true; }
        PlayerPrefs.FilePath = null;
        foreach (var (key, value) in prefs)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else if (value is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetString(key, (string)value);
        }
        // The game's statics outlive a scene, as in a running app; a new run starts them anew.
        typeof(GameController).GetField("IsRetain", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        ReCTimer_script.IsStartRevert = false;
        ReCTimer_script.ReCTimer = 0;
        EngineHost.Errors.Clear();
        Logs.Clear();
        EngineHost.Log = Logs.Add;
        EngineHost.Start(scene);
    }

    /// <summary>Host commands, one a line.</summary>
    public static void Run(params string[] commands) => Program.Run(new StringReader(string.Join("\n", commands)));

    public static GameObject Find(string path) => Program.Paths().TryGetValue(path, out GameObject g) ? g : null;

    public static T Get<T>(string path) => Find(path).GetComponent<T>();
}
