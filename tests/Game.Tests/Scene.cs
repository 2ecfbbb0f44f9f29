using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

// The scripts share the engine's scene and the game's statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The Unity player's part for a test: a fresh scene, fresh game statics and data folder, objects and frames.</summary>
public static class Scene
{
    public static string Fresh()
    {
        Engine.ClearScene();
        Engine.Log.Clear();
        Engine.LevelLoader = null;
        Engine.LoadedLevel = -1;
        Engine.QuitRequested = false;
        Engine.ResourcesFolder = null;
        Engine.Seed(1);
        GUI.enabled = true;
        Screen.SetResolution(1280, 720, true);
        Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        foreach (Type t in new[] { typeof(Settings), typeof(TextManager) })
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // TypeInitializer.Invoke does not run an initializer that has already run, so it is called from IL.
        foreach (Type t in new[] { typeof(GameGlobals), typeof(MainMenu), typeof(CreateMissionText) })
        {
            if (t.TypeInitializer == null) continue;
            DynamicMethod init = new DynamicMethod("init", null, null, t.Module, true);
            ILGenerator il = init.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            init.Invoke(null, null);
        }
        return Application.persistentDataPath;
    }

    /// <summary>An object at a path of names ("a/b/c"), made where missing, with the given components.</summary>
    public static GameObject Make(string path, params Type[] components)
    {
        Transform parent = null;
        foreach (string part in path.Split('/'))
        {
            Transform t = parent == null ? GameObject.Find(part)?.transform : parent.Find(part);
            if (t == null)
            {
                t = new GameObject(part).transform;
                t.parent = parent;
            }
            parent = t;
        }
        foreach (Type c in components)
            typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(c).Invoke(parent.gameObject, null);
        return parent.gameObject;
    }

    public static void Run(int frames, float dt = 0.02f)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(dt);
    }

    /// <summary>The index of the first element of the last frame's GUI with this text.</summary>
    public static int Element(string text) { return Engine.Gui.FindIndex(e => e.Text == text); }
}
