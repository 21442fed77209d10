using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as host/ does, on a fresh in-memory PlayerPrefs, and drives it with the input
/// the typed commands use.
/// </summary>
static class Game
{
    public static void Start(int seed = 1, string save = null)
    {
        UnityEngine.Random.InitState(seed);
        TJAds.g_HasAd = true;
        Scene.Start(save);
        Player.Wait(2f);
    }

    /// <summary>
    /// A new save file's path in the temp folder, for tests that launch more than once.
    /// </summary>
    public static string NewSave()
    {
        return Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N") + ".json");
    }

    public static long Count
    {
        get { return LevelManager.Instance.g_HairBallCount; }
    }

    public static Transform Balls
    {
        get { return LevelManager.Instance.g_HairBallObjectPool; }
    }

    /// <summary>
    /// What the game prints (logs, ads, audio) while act runs.
    /// </summary>
    public static string Output(Action act)
    {
        TextWriter old = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    public static GameObject Find(string name)
    {
        GameObject go = Scene.Find(name);
        Assert.True(go != null, "no object " + name);
        return go;
    }

    public static void Click(string button)
    {
        Assert.True(Player.Click(Find(button)), "click " + button + " did not run");
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }
}
