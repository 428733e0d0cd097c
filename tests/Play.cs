// Drives the game as the example does: each test starts the program afresh, with empty prefs, and
// plays through the example's scene builders, commands and contacts.
using System;
using System.IO;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string prefs = Path.GetTempFileName();

    protected Play()
    {
        Scenes.Start(1, prefs);
        Do("frames 1");
    }

    public void Dispose() => File.Delete(prefs);

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Commands.Execute(line);
    }

    /// <summary>What the game prints while the action runs.</summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>Opens a mode from the home screen and lets its first rows settle.</summary>
    protected static void Open(string button) => Do("click HomeScreenController." + button, "frames 40");

    /// <summary>GamePlay: aims at canvas point (x, y), one canvas unit a pixel, and releases.</summary>
    protected static GameObject Shoot(float x = 0, float y = 450)
    {
        Do($"mouse {540 + x} {960 + y}", "down", "frames 2", "up", "frames 2");
        return GameObject.Find("Ball(Clone)");
    }

    /// <summary>Puts an item prefab on the board of GamePlay or GamePlay1, as their spawners do.</summary>
    protected static GameObject Place(GameObject prefab, Transform group, float x, float y)
    {
        GameObject item = Object.Instantiate(prefab);
        item.transform.SetParent(group);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = new Vector3(x, y, 0);
        Do("frames 1");
        return item;
    }

    /// <summary>Restart reloads the mode with a new controller; home goes back to HomeScreen.</summary>
    protected static void RestartThenHome<T>(string restart, string home) where T : Object
    {
        T before = The<T>();
        Do("click " + restart, "frames 1");
        Assert.NotSame(before, The<T>());
        Do("click " + home, "frames 1");
        Assert.Equal("HomeScreen", Scene);
    }

    protected static void Touch(Component a, Component b) => Host.Contact(a.gameObject, b.gameObject);
    protected static void Touch(Component a, string b) => Host.Contact(a.gameObject, GameObject.Find(b));
    protected static T The<T>() where T : Object => Object.FindObjectsOfType<T>().First();
    protected static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    protected static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static string Scene => SceneManager.GetActiveScene().name;
}
