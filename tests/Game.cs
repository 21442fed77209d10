using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as host/ does, on a fresh in-memory PlayerPrefs, and drives it with the input
/// the typed commands use.
/// </summary>
static class Game
{
    public static void Start(int seed = 1)
    {
        Random.InitState(seed);
        TJAds.g_HasAd = true;
        Scene.Start(null);
        Player.Wait(2f);
    }

    public static long Count
    {
        get { return LevelManager.Instance.g_HairBallCount; }
    }

    public static Transform Balls
    {
        get { return LevelManager.Instance.g_HairBallObjectPool; }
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

    /// <summary>
    /// Taps every resting ball and waits for them to reach the box.
    /// </summary>
    public static void CollectAll()
    {
        foreach (Transform ball in Balls)
        {
            // A ball already swept has lost its collider; a tap there would pet the cat.
            if (ball.gameObject.layer == 9 && ball.GetComponent<Collider2D>() != null)
            {
                Player.Tap(ball.position);
            }
        }
        Player.Wait(5f);
    }
}
