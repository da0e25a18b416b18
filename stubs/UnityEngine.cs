// Stand-in for the Unity engine: only the members that the game's scripts call. It draws
// nothing; where the engine would play a sound, spawn an effect, fire a trigger or open an
// address, it prints one line. MonoBehaviour.Frame runs the player loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            Console.WriteLine("effect: " + original.name);
            // Returns the original itself, where Unity returns a new copy.
            return original;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string _name)
        {
            name = _name;
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool _value)
        {
            activeSelf = _value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.all.Add(behaviour);
                // Awake runs even on an inactive object, which Unity delays until it is activated.
                behaviour.Call("Awake");
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Transform : Component
    {
        public Quaternion rotation;
    }

    public class MonoBehaviour : Component
    {
        internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
        private bool started;
        private List<(string method, float time)> invokes = new List<(string, float)>();

        public void Invoke(string methodName, float time)
        {
            invokes.Add((methodName, Time.time + time));
        }

        // Awake, Start and Update are private in the scripts, so the loop finds them by name.
        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        // The player loop: Awake on AddComponent, Start before the first frame, Update every
        // frame, then each Invoke whose time has come.
        internal static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in all.ToList())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                // Update runs whatever activeSelf holds; Unity skips disabled or inactive
                // behaviours.
                behaviour.Call("Update");
                foreach (var due in behaviour.invokes.Where(i => i.time <= Time.time).ToList())
                {
                    behaviour.invokes.Remove(due);
                    behaviour.Call(due.method);
                }
            }
            Input.down = null;
        }
    }

    public class Animator : Component
    {
        public void SetTrigger(string _name)
        {
            Console.WriteLine("animator: " + _name);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public struct Vector3
    {
        public Vector3(float _x, float _y, float _z) { }
    }

    public struct Quaternion { }

    public struct Color
    {
        public float a;

        public Color(float _r, float _g, float _b, float _a)
        {
            a = _a;
        }
    }

    public enum KeyCode { Escape }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Input
    {
        internal static KeyCode? down;

        public static bool GetKeyDown(KeyCode key)
        {
            return down == key;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            Console.WriteLine("quit");
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open: " + url);
        }
    }

    // Kept in a key=value file; PLAYERPREFS names it, so tests keep their own.
    public static class PlayerPrefs
    {
        static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

        static Dictionary<string, string> Load()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue)
        {
            return Load().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return int.Parse(GetString(key, defaultValue.ToString()));
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Color color;
    }
}
