using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one process-wide host, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine with empty PlayerPrefs, and short ways to build objects from
/// their paths, press buttons and read the screen.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests", "prefs.txt"));
        Host.Reset();
    }

    protected static GameObject Make(string path, params Type[] components) { return Scenes.Make(path, components); }

    protected static T Make<T>(string path) where T : Component { return Scenes.Make<T>(path); }

    protected static GameObject Find(string path) { return GameObject.Find(path); }

    // Found and active: GameObject.Find also finds hidden objects below an active first one.
    protected static bool Shown(string path)
    {
        GameObject go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    protected static void Click(string path) { Find(path).GetComponent<Button>().onClick.Invoke(); }

    protected static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    protected static float Fill(string path) { return Find(path).GetComponent<Image>().fillAmount; }

    /// <summary>
    /// Loads a scene of the start with its resources, as the game loads it, and runs its first frames.
    /// </summary>
    protected static void Load(string scene)
    {
        Scenes.RegisterResources();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Host.Frames(3);
    }

    protected static void NoErrors()
    {
        Assert.Empty(Host.Exceptions);
    }
}
