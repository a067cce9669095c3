// Stand-in for the Unity engine: only the part of UnityEngine that the game's scripts call,
// with a frame loop (Engine) that plays a scene the way Unity does, in simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies the name only: the stand-in's prefabs are blank and carry no components.
        public static GameObject Instantiate(GameObject original)
        {
            return new GameObject(original.name + "(Clone)");
        }
    }

    public class GameObject : Object
    {
        List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
        }

        public bool activeSelf { get { return active; } }
        /// <summary>
        /// Gives only the object's own flag; Unity's activeInHierarchy is also false under an
        /// inactive parent.
        /// </summary>
        public bool activeInHierarchy { get { return active; } }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            // Unity runs Awake inside AddComponent on an active object; this stub waits for
            // Engine.Play instead.
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }
    }

    // Plays the loaded scene: Awake on every behaviour once the scene is set, then each frame
    // Start (once), Update on behaviours of active objects, due Invokes and coroutines.
    public static class Engine
    {
        public static List<string> LoadRequests = new List<string>();
        public static bool QuitRequested;

        internal static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<(IEnumerator routine, float due)> coroutines = new List<(IEnumerator, float)>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        // Unloads the scene that was playing, as a scene load does.
        public static void Clear()
        {
            behaviours.Clear();
            started.Clear();
            invokes.Clear();
            coroutines.Clear();
            LoadRequests.Clear();
        }

        public static void Play()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
                Call(behaviour, "Awake");
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            List<MonoBehaviour> active = behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour behaviour in active.Where(b => started.Add(b)).ToList())
                Call(behaviour, "Start");
            foreach (MonoBehaviour behaviour in active)
                Call(behaviour, "Update");
            foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                Call(invoke.target, invoke.method);
            }
            foreach (var coroutine in coroutines.Where(c => c.due <= Time.time).ToList())
            {
                coroutines.Remove(coroutine);
                Step(coroutine.routine);
            }
            Input.down.Clear();
        }

        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / Time.deltaTime); frame > 0; frame--)
                Frame();
        }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                coroutines.Add((routine, Time.time + (wait == null ? Time.deltaTime / 2 : wait.seconds)));
            }
        }

        static void Call(MonoBehaviour target, string method)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
                info.Invoke(target, null);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step of one thirtieth of a second, whereas Unity measures deltaTime from each
        /// real frame.
        /// </summary>
        public static float deltaTime = 1f / 30f;
        public static float time;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        // The host's key press, seen by GetKeyDown during the next frame.
        public static void Press(KeyCode key)
        {
            down.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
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

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Resources
    {
        // No art exists: every path loads as a blank placeholder named after it.
        public static Object Load(string path, Type systemTypeInstance)
        {
            return new GameObject(path);
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            // Only records the request, which the host reads; Unity goes on to replace the current
            // scene with the named one.
            Engine.LoadRequests.Add(name);
        }

        public static void Quit()
        {
            // Only sets a flag for the host's loop, where Unity closes the built player.
            Engine.QuitRequested = true;
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class CanvasGroup : Component
    {
        float value = 1f;

        // Kept within 0..1, as the engine does.
        public float alpha
        {
            get { return value; }
            set { this.value = Math.Max(0f, Math.Min(1f, value)); }
        }
    }

    public class AudioClip : Object
    {
    }

    // There is no sound device: a clip played is only logged.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Debug.Log("Sound " + clip.name);
        }
    }

    // Clips have no length here: the last one played stays playing.
    public class Animation : Component
    {
        string playing;

        public void Play(string animation)
        {
            playing = animation;
        }

        public bool IsPlaying(string animation)
        {
            return playing == animation;
        }
    }

    // Kept in a file, as on a phone; written by Save.
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(l => l[0], l => l[1]) : new Dictionary<string, string>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(GetString(key), out int value) ? value : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return float.TryParse(GetString(key), out float value) ? value : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.GetValueOrDefault(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString(); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(v => v.Key + "\t" + v.Value));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            // Records the build index as text instead of loading that scene as Unity does.
            Engine.LoadRequests.Add(sceneBuildIndex.ToString());
        }
    }
}
