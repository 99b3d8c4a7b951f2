// A plain stand-in for the Unity engine, not Unity: the members that the scripts call,
// and Engine, through which a host runs frames and unloads a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

#pragma warning disable 660, 661
public class Object
{
    public string name;
    bool destroyed;

    /// <summary>
    /// Destroy takes effect at once here, while Unity destroys the object after the current Update
    /// loop.
    /// </summary>
    public static void Destroy(Object obj) => obj.destroyed = true;

    // A destroyed object, or a component of one, is null.
    static bool IsNull(Object obj) => obj is null || obj.destroyed || obj is MonoBehaviour component && component.gameObject == null;

    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class ScriptableObject : Object { }
public class Sprite : Object { }
public class AudioClip : Object { }

public class GameObject : Object
{
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
    }

    public void SetActive(bool value) => activeSelf = value;

    public MonoBehaviour AddComponent(Type type)
    {
        MonoBehaviour component = (MonoBehaviour)Activator.CreateInstance(type);
        component.gameObject = this;
        Engine.behaviours.Add(component);
        component.Call("Awake");
        return component;
    }

    public T AddComponent<T>() where T : MonoBehaviour => (T)AddComponent(typeof(T));
}

public class MonoBehaviour : Object
{
    public GameObject gameObject;
    internal bool started;

    internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

    /// <summary>
    /// Returns nothing here, where Unity returns a Coroutine.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds(float seconds)
{
    internal float seconds = seconds;
}

public static class Engine
{
    internal static List<MonoBehaviour> behaviours = new();
    static List<(MonoBehaviour owner, IEnumerator routine, float at)> coroutines = new();
    static float time;

    // Destroys the scene, as loading another does.
    public static void Unload()
    {
        behaviours.ForEach(behaviour => Object.Destroy(behaviour.gameObject));
        behaviours.Clear();
        coroutines.Clear();
    }

    // Start, Update, then the coroutines that are due.
    public static void Frame(float deltaTime)
    {
        time += deltaTime * Time.timeScale;
        foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour != null && !behaviour.started).ToList())
        {
            behaviour.started = true;
            behaviour.Call("Start");
        }
        behaviours.Where(behaviour => behaviour != null).ToList().ForEach(behaviour => behaviour.Call("Update"));
        foreach (var coroutine in coroutines.Where(coroutine => time >= coroutine.at).ToList())
        {
            coroutines.Remove(coroutine);
            if (coroutine.owner != null)
            {
                Resume(coroutine.owner, coroutine.routine);
            }
        }
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }
}

public static class Time
{
    public static float timeScale = 1;
}

public class AudioSource : MonoBehaviour
{
    public AudioClip clip;

    /// <summary>
    /// Writes the clip name to the console when the listener volume is above zero, instead of
    /// playing audio; Unity plays even at volume zero.
    /// </summary>
    public void Play()
    {
        if (AudioListener.volume > 0)
        {
            Console.WriteLine("Sound: " + clip?.name);
        }
    }

    /// <summary>
    /// Does nothing here, while Unity's Stop halts the playing clip.
    /// </summary>
    public void Stop() { }
}

public static class AudioListener
{
    public static float volume = 1;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Prefs live in a text file of key=value lines under the user profile, not where Unity keeps
    /// them.
    /// </summary>
    public static string file = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/.config/CardGame/PlayerPrefs.txt";
    static Dictionary<string, int> prefs;

    static Dictionary<string, int> Prefs() => prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new();

    public static int GetInt(string key, int defaultValue) => Prefs().GetValueOrDefault(key, defaultValue);

    public static void SetInt(string key, int value) => Prefs()[key] = value;

    public static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, Prefs().Select(pair => pair.Key + "=" + pair.Value));
    }
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName;
    public string menuName;
}
