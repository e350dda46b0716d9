using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The console player: it does the engine's part. It builds the game's two scenes, loads Loading,
/// and runs frames in real time while it reads commands from standard input, one a line:
/// wait SECONDS, click PATH, drag PATH PATH, show [PATH]. It ends at the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string save = Path.Combine(Environment.CurrentDirectory, "save");
        bool online = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save") save = args[++i];
            if (args[i] == "--online") online = true;
        }
        Start(save, online);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.Length == 0 ? "" : words[0])
                {
                    case "wait": Engine.Wait(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "click": if (!Engine.Click(words[1])) Console.WriteLine("nothing to click at " + words[1]); break;
                    case "drag": if (!Engine.Drag(words[1], words[2])) Console.WriteLine("nothing to drag at " + words[1]); break;
                    case "show": Console.Write(Engine.Show(words.Length > 1 ? words[1] : null)); break;
                    case "": break;
                    default: Console.WriteLine("unknown command: " + line); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>Sets the save folder and reachability, builds the scenes and loads Loading.</summary>
    public static void Start(string save, bool online)
    {
        Engine.Reset();
        Application.persistentDataPath = save;
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Engine.Scenes["Loading"] = () =>
        {
            GameObject loading = Spawn("Loading");
            loading.GetComponent<Loading>().loadingSlider = loading.transform.GetChild(0).GetComponent<UnityEngine.UI.Slider>();
        };
        Engine.Scenes["SampleScene"] = () =>
        {
            GameObject manager = new GameObject("GameManager");
            manager.AddComponent<AudioManager>();
            manager.AddComponent<Singleton>();
            manager.AddComponent<GameManager>();
            Spawn("UpCanvas");
            Spawn("AdTest");
            new GameObject("Canvas");
        };
        Engine.LoadScene("Loading");
    }

    /// <summary>A scene object from its layout.</summary>
    static GameObject Spawn(string name)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name));
        go.name = name;
        return go;
    }
}
