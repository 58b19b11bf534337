// Stand-in for the Unity player: loads the start scene, runs frames and passes a person's touches to the game.
// Commands, one a line, from standard input or from the file named as the first argument:
// show | click PATH | tap PATH | wait SECONDS | focus on|off | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main does the setup once, then hands over to Run; Run keeps the same scene state between
/// commands, so each command sees what the earlier ones left.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Saved preferences go to playerprefs.txt in the current working directory, so progress
        // carries over between runs started from the same folder.
        PlayerPrefs.FilePath = Path.GetFullPath("playerprefs.txt");
        // Scene and prefab builders must be registered before Start, because Start builds
        // "Scenes/StartScene" from that registration.
        Layouts.Register();
        EngineHost.Start("Scenes/StartScene");
        // A file named as the first argument replaces standard input; the same Run loop reads
        // both.
        Run(args.Length > 0 ? new StreamReader(args[0]) : Console.In);
    }

    public static void Run(TextReader input)
    {
        string line;
        // QuitRequested is checked before each read, so a quit raised during a frame stops the
        // loop without reading another line.
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            // Splitting at the first space only keeps paths with spaces whole: "tap Main Camera"
            // gives the command "tap" and the argument "Main Camera".
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "": break;
                case "show": Show(); break;
                case "click":
                case "tap":
                    GameObject go;
                    // Paths are rebuilt for every command, so a path printed by an earlier "show"
                    // fails once its object is hidden or gone, and a repeated path needs its #n
                    // suffix.
                    if (!Paths().TryGetValue(arg, out go)) { Console.WriteLine("no active object at " + arg); break; }
                    // "tap" hands the object to EngineHost.Touch, while "click" needs a Button and
                    // invokes its onClick listeners directly; a failed lookup or click breaks out
                    // before Step, so no frame runs.
                    if (parts[0] == "tap") EngineHost.Touch(go);
                    else if (go.GetComponent<Button>() != null) go.GetComponent<Button>().onClick.Invoke();
                    else { Console.WriteLine("no button at " + arg); break; }
                    Step();
                    break;
                case "wait":
                    float s;
                    // Invariant culture makes "0.5" parse the same whatever the system locale;
                    // "wait" advances time through EngineHost.Wait and does not call Step.
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) EngineHost.Wait(s);
                    else Console.WriteLine("wait takes seconds: " + arg);
                    break;
                case "focus":
                    if (arg != "on" && arg != "off") { Console.WriteLine("focus on or focus off"); break; }
                    EngineHost.Focus(arg == "on");
                    Step();
                    break;
                // Returning ends Run at once, so lines after "quit" are never read.
                case "quit": return;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
        }
    }

    // One frame after a touch; while a frame loads a scene, one more, so that the new scene has started.
    static void Step()
    {
        int loads;
        do
        {
            // SceneLoads is sampled before each frame, so a frame that loads a scene leads to one
            // more frame. Tapping a start button: frame 1 loads a scene (count 0 to 1) and
            // repeats; frame 2 loads nothing (1 to 1) and ends.
            loads = EngineHost.SceneLoads;
            // Each frame advances 1/60 s, so one Step moves game time by 1/60 s for every frame
            // the loop runs.
            EngineHost.Frame(1f / 60);
        } while (EngineHost.SceneLoads != loads);
    }

    /// <summary>Every active object by its path; a repeated path gets #2, #3, ...</summary>
    public static Dictionary<string, GameObject> Paths()
    {
        var paths = new Dictionary<string, GameObject>();
        foreach (GameObject g in EngineHost.SceneObjects.Where(g => g.activeInHierarchy))
        {
            string p = g.name;
            // Parent names are prepended up to the root, so a "Text" under "Start_btn" under
            // "MainCanvas" becomes "MainCanvas/Start_btn/Text".
            for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
            string key = p;
            // The first object with a path keeps it and later ones get "#2", "#3" in SceneObjects
            // order, so the suffixes depend on that order.
            for (int n = 2; paths.ContainsKey(key); n++) key = p + "#" + n;
            paths[key] = g;
        }
        return paths;
    }

    static void Show()
    {
        Console.WriteLine("--- " + EngineHost.ActiveScene);
        foreach (var kv in Paths())
        {
            GameObject g = kv.Value;
            string line = kv.Key;
            Text text = g.GetComponent<Text>();
            // A disabled Text is skipped, so only text actually shown is printed.
            if (text != null && text.enabled) line += " \"" + text.text + "\"";
            if (g.GetComponent<Button>() != null) line += " [button]";
            Image image = g.GetComponent<Image>();
            if (image != null && image.sprite != null) line += " sprite=" + image.sprite.name;
            AudioSource audio = g.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying && audio.clip != null) line += " playing " + audio.clip.name;
            // Only objects with a Collider2D get a position; the cast to Vector2 drops z.
            if (g.GetComponent<Collider2D>() != null) line += " at " + (Vector2)g.transform.position;
            Console.WriteLine(line);
        }
        // Invariant culture prints the scale with a dot as the decimal separator.
        Console.WriteLine("timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
    }
}
