using System;
using System.IO;
using GameSystem.Language;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes as the start does, with the output recorded.</summary>
public static class Play
{
    private static StringWriter output = new StringWriter();

    /// <summary>What the run wrote, with plain line ends.</summary>
    public static string Output
    {
        get { return output.ToString().Replace("\r", ""); }
    }

    /// <summary>A new run at the scene: fresh preferences, the system's language, a fixed seed.</summary>
    public static void Begin(string scene, int seed = 1)
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        // A new process starts with nothing read; the getter rereads the cleared preferences and
        // falls back to the system's language.
        _ = LanguageUtil.Language;
        UnityEngine.Random.InitState(seed);
        Clear();
        Console.SetOut(output);
        Engine.Start(scene);
    }

    public static void Clear()
    {
        output.GetStringBuilder().Clear();
    }

    /// <summary>Clicks, then runs the frame, as the start does.</summary>
    public static void Click(string name)
    {
        Engine.Click(name);
        Engine.Step();
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }
}
