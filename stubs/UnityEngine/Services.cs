// Plain stand-in for the Unity engine's services: saved preferences in memory, scene loading that
// records the scene asked for (the menu and shop scenes are not in this project), blank placeholders
// for art, the log, and sound and animation parts that keep their state but make no sound or motion.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "Level";
        public static string requestedLevel;

        public static void LoadLevel(string name)
        {
            requestedLevel = name;
        }
    }

    public static class Resources
    {
        /// <summary>A blank placeholder named after the asset, outside the scene: the art is not here.</summary>
        public static Object Load(string path)
        {
            GameObject asset = new GameObject(path);
            GameObject.all.Remove(asset);
            return asset;
        }

        public static Object Load(string path, Type systemTypeInstance) => Load(path);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    public class Animation : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }
}
