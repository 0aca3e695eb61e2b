// Stand-in for the Unity engine: device, assets, time, input, GUI, sound and rendering
// components. Nothing is drawn or played; values are kept as they are set. What the engine would
// read from the device is set by the host (public fields here, and Host's input calls).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android }
    public enum KeyCode { None, Escape }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName = "";
        public static string dataPath, streamingAssetsPath, persistentDataPath;
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        public static Vector3 acceleration;
        /// <summary>No axis device here: always 0.</summary>
        public static float GetAxis(string axisName) { return 0; }
        public static bool GetKey(KeyCode key) { return Host.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.prefabs.TryGetValue(path, out GameObject go) ? go : null; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void Save() { }
    }

    /// <summary>Reads a local file ("file://" or a plain path); done at once.</summary>
    public class WWW
    {
        public readonly string text;
        public bool isDone { get { return true; } }
        public WWW(string url) { text = File.ReadAllText(url.StartsWith("file://") ? url.Substring(7) : url); }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>Linear between the keys, held beyond the ends, 0 with none.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class Material { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool loop;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class GUISkin { public GUIStyle button = new GUIStyle(); }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static GUISkin skin = new GUISkin();

        /// <summary>True when the host's click on the real screen falls inside the rect as GUI.matrix maps it.</summary>
        public static bool Button(Rect rect, string text, GUIStyle style)
        {
            if (Host.click == null) return false;
            Vector3 a = matrix.MultiplyPoint(new Vector3(rect.x, rect.y, 0));
            Vector3 b = matrix.MultiplyPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 0));
            Vector3 p = Host.click.Value;
            return p.x >= Math.Min(a.x, b.x) && p.x <= Math.Max(a.x, b.x) && p.y >= Math.Min(a.y, b.y) && p.y <= Math.Max(a.y, b.y);
        }
    }
}
