// The start: a stand-in for the Unity player (not the real player). It loads level 0 (the intro),
// runs the frame loop, follows Application.LoadLevel, and shows each changed GUI as numbered text
// lines. Commands from standard input: N clicks element N, "N value" sets a slider, toolbar or
// text field, "key NAME" holds a key for one frame, an empty line runs frames on, "quit" ends.
// Level 2's scene (the airport) is not part of this repository, so the host ends there.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
    const float FrameTime = 1f / 30f;
    static int? levelToLoad = 0;
    static string shown = "";

    static int Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        if (data >= 0 && data + 1 < args.Length) Engine.PersistentDataPath = args[data + 1];
        Engine.LevelLoader = n => levelToLoad = n;
        while (true)
        {
            if (!RunUntilSettled()) return 0;
            string line = Console.ReadLine();
            if (line == null || line.Trim() == "quit") return 0;
            Command(line.Trim());
        }
    }

    // Runs frames until the GUI has stayed the same for two seconds; false once the game ends.
    static bool RunUntilSettled()
    {
        for (int still = 0; still < 60; still++)
        {
            if (levelToLoad.HasValue && !Load(levelToLoad.Value)) return false;
            Engine.Frame(FrameTime);
            if (Engine.QuitRequested) return false;
            string gui = string.Join("\n", Engine.Gui.Select((e, i) => "[" + i + "] " + e + (e.Enabled ? "" : " (disabled)")));
            if (gui != shown) { Console.WriteLine("--\n" + gui); shown = gui; still = 0; }
        }
        return true;
    }

    static void Command(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2);
        int n;
        if (parts[0] == "key" && parts.Length == 2)
        {
            Engine.SetKeys((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
            Engine.Frame(FrameTime);
            Engine.SetKeys();
        }
        else if (int.TryParse(parts[0], out n) && n >= 0 && n < Engine.Gui.Count)
        {
            string kind = Engine.Gui[n].Kind;
            if (parts.Length == 1) Engine.Click(n);
            else if (kind == "slider") Engine.SetValue(n, float.Parse(parts[1], CultureInfo.InvariantCulture));
            else if (kind == "toolbar") Engine.SetValue(n, int.Parse(parts[1]));
            else Engine.SetValue(n, parts[1]);
        }
        else if (line != "") Console.WriteLine("? " + line);
    }

    static bool Load(int level)
    {
        levelToLoad = null;
        Engine.ClearScene();
        shown = "";
        if (level == 0)
        {
            new GameObject("VideoPlane").AddComponent<Renderer>();
            GameObject main = new GameObject("Main");
            main.active = false;
            main.AddComponent<AudioSource>();
            main.AddComponent<Intro>().introTexture = Engine.Movie(10);
            main.active = true;
        }
        else if (level == 1)
        {
            GameObject camera = new GameObject("Main Camera");
            camera.active = false;
            camera.AddComponent<Camera>();
            MainMenu menu = camera.AddComponent<MainMenu>();
            menu.guiSkin = new GUISkin();
            menu.textureBgMainDE = menu.textureBgMainEN = menu.textureBgOptions = menu.textureBgCredits = new Texture2D();
            menu.textureBgDayChanged = menu.textureBgLoading = new Texture2D();
            menu.music = menu.sfxButton = new AudioClip();
            camera.active = true;
        }
        else
        {
            Console.WriteLine("Level " + level + ", the airport: its scene is not part of this repository, so the host ends here.");
            return false;
        }
        Console.WriteLine("== Level " + level);
        return true;
    }
}
