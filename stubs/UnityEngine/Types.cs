// Stand-in for the Unity engine: values, assets, audio, animation, input, screen, application,
// file loading and logging, as the scripts in src/ call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color32(Color c)
        {
            Func<float, byte> to = v => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255);
            return new Color32(to(c.r), to(c.g), to(c.b), to(c.a));
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// playOnAwake is never acted on here; in Unity a source with it set plays its clip on
        /// awake.
        /// </summary>
        public bool playOnAwake = true;
        public void Play() { Engine.Log.Add("sound " + name + (clip ? " " + clip.name : "")); }
        public void PlayOneShot(AudioClip once) { Engine.Log.Add("sound " + name + (once ? " " + once.name : "")); }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger)
        {
            Engine.Log.Add("trigger " + name + " " + trigger);
            Engine.NewTriggers.Add(new KeyValuePair<Animator, string>(this, trigger));
        }
        public void SetBool(string key, bool value) { Engine.Log.Add("bool " + name + " " + key + "=" + value); }
    }

    public class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        internal string scene;
        public float progress;
        public bool isDone;
        /// <summary>True by default: the scene comes as soon as it is loaded.</summary>
        public bool allowSceneActivation = true;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum KeyCode { E, R, W }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.KeysDown.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and writable here; in Unity these are read-only and follow the real screen or
        /// window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        public static string streamingAssetsPath;
        public static string persistentDataPath;
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine; Unity reports the platform the game runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void OpenURL(string url) { Engine.Out.WriteLine("OpenURL " + url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    /// <summary>Reads at once the file that a file:// URI or a plain path names; "" where there is none.</summary>
    public class WWW
    {
        public readonly string text;
        /// <summary>
        /// Here the file is read in the constructor and isDone is true at once; Unity's WWW fetches
        /// in the background.
        /// </summary>
        public readonly bool isDone = true;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            text = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }
    }

    /// <summary>A Sprite or AudioClip named after the file under Resources/ whose path without its
    /// extension is the one asked for; null where there is none.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object asset)) return asset;
            string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir) || !Directory.GetFiles(dir).Any(f => Path.GetFileNameWithoutExtension(f) == file)) return null;
            asset = type == typeof(AudioClip) ? new AudioClip() : (Object)new Sprite();
            asset.name = file;
            return loaded[key] = asset;
        }
    }
}
