// Stand-in for UnityEngine's static services (not the real engine): Time, Input, Random, Debug,
// Gizmos, Screen, Application, Resources, QualitySettings, Physics, and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get { return Engine.deltaTime; } }
        public static float timeScale = 1;
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public class Input
    {
        public static float GetAxis(string name)
        {
            float v;
            return Engine.axes.TryGetValue(name, out v) ? v : 0;
        }

        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key) && !Engine.previousKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !Engine.keys.Contains(key) && Engine.previousKeys.Contains(key); }
        public static bool GetMouseButton(int button) { return Engine.mouseButtons.Contains(button); }
        public static bool anyKeyDown { get { return Engine.keys.Any(k => !Engine.previousKeys.Contains(k)); } }
    }

    public class Random
    {
        public static float Range(float min, float max) { return min + (float)Engine.random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : Engine.random.Next(min, max); }
        public static float value { get { return (float)Engine.random.NextDouble(); } }
    }

    public class Debug
    {
        public static void Log(object message) { Engine.AddLog(Convert.ToString(message)); }
        public static void LogError(object message) { Engine.AddLog("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    // A display with a few modes at 60 Hz; SetResolution makes the asked mode current.
    public class Screen
    {
        static readonly Resolution[] modes = { Mode(800, 600), Mode(1024, 768), Mode(1280, 720), Mode(1920, 1080) };
        static Resolution current = modes[2];

        static Resolution Mode(int width, int height) { return new Resolution { width = width, height = height, refreshRate = 60 }; }

        public static int width { get { return current.width; } }
        public static int height { get { return current.height; } }
        public static bool lockCursor;
        public static Resolution currentResolution { get { return current; } }
        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }
        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, current.refreshRate); }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // The fullscreen flag is ignored and the new size is current at once, while Unity
            // applies a resolution switch only after the current frame.
            current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
        }
    }

    public class Application
    {
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(Engine.PersistentDataPath); return Engine.PersistentDataPath; }
        }

        public static void LoadLevel(int index)
        {
            Engine.LoadedLevel = index;
            // The loader, if one is set, runs inside this call, whereas Unity replaces the level
            // only after the current frame.
            if (Engine.LevelLoader != null) Engine.LevelLoader(index);
        }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public class Resources
    {
        public static Object Load(string name) { return Load(name, typeof(Object)); }

        public static Object Load(string name, Type type)
        {
            // If type is not TextAsset or a base of it, null is returned, whereas Unity loads any
            // asset type from Resources.
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string folder in new[] { Engine.ResourcesFolder, Path.Combine(AppContext.BaseDirectory, "Resources") })
            {
                if (folder == null) continue;
                string dir = Path.Combine(folder, Path.GetDirectoryName(name) ?? "");
                if (!Directory.Exists(dir)) continue;
                string file = Directory.GetFiles(dir, Path.GetFileName(name) + ".*").OrderBy(f => f).FirstOrDefault();
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            return null;
        }
    }

    public class QualitySettings
    {
        public static QualityLevel currentLevel = QualityLevel.Good;
    }

    public class Physics
    {
        // No shapes and no physics step: a collider on an active object is hit when the object's
        // position lies within radius of the capsule point1-point2 swept along direction.
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.Objects())
                if (go.active && SweptDistance(go.transform.position, point1, point2, direction.normalized, distance) <= radius)
                    foreach (Collider c in go.GetComponents<Collider>())
                        hits.Add(new RaycastHit(c));
            return hits.ToArray();
        }

        // The distance from p to the segment a-b moved by 0..distance along dir. It is convex in
        // the move, so a ternary search finds its least value.
        static float SweptDistance(Vector3 p, Vector3 a, Vector3 b, Vector3 dir, float distance)
        {
            float lo = 0, hi = distance;
            for (int i = 0; i < 50; i++)
            {
                float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (SegmentDistance(p - dir * m1, a, b) < SegmentDistance(p - dir * m2, a, b)) hi = m2; else lo = m1;
            }
            return SegmentDistance(p - dir * lo, a, b);
        }

        static float SegmentDistance(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0;
            return (p - (a + ab * t)).magnitude;
        }
    }

    public struct RaycastHit
    {
        Collider hitCollider;
        internal RaycastHit(Collider collider) { hitCollider = collider; }
        public Collider collider { get { return hitCollider; } }
        public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
    }

    public class Collision
    {
        readonly GameObject other;
        internal Collision(GameObject other) { this.other = other; }
        public GameObject gameObject { get { return other; } }
    }

    public class HideInInspector : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
