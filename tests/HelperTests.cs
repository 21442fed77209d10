/*
 * Checks small helpers around the main loop: the sign-in effect timer, the fixed world rotation of
 * the think bubble, the removal of the splash, the log line on every 35th tap, the test curve
 * spheres and the quadratic Bezier sampler.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests
{
    [Fact]
    public void SignInEffectHidesItselfAfter30Seconds()
    {
        Game.Start();
        Game.Click("SignInBtn");
        Game.Click("SignInPanel/Normal");
        GameObject effect = Game.Find("SignInEffect");

        Player.Wait(29f);
        Assert.True(effect.activeSelf);
        // The effect stays through 29 s and is hidden by 30.1 s.
        Player.Wait(1.1f);

        Assert.False(effect.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ThinkBubbleKeepsItsWorldRotation()
    {
        Game.Start();
        PlayerPrefs.SetFloat("BUILDMULTIPLE#goods12", 20f);
        CatController.Instance.ShowCatThinkBubble();
        Transform bubble = Game.Find("ThinkBubble(Clone)").transform;
        bubble.eulerAngles = new Vector3(0f, 0f, 45f);

        Player.Wait(0.1f);

        Assert.True(bubble.gameObject.activeSelf);
        // After one frame the bubble's world rotation is back at zero, despite the 45° set on it.
        Assert.Equal(Vector3.zero, bubble.eulerAngles);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SplashIsGoneOnceTheGameShows()
    {
        Game.Start();

        Assert.Null(Scene.Find("Splash"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Every35thClickLogs()
    {
        Game.Start();

        string first = Game.Output(() =>
        {
            for (int i = 0; i < 34; i++)
            {
                // A tap away from the cat; 34 of these print nothing, and the 35th prints the log
                // line.
                Player.Tap(new Vector2(3f, 4.5f));
            }
        });
        string then = Game.Output(() => Player.Tap(new Vector2(3f, 4.5f)));

        Assert.DoesNotContain("----ClickScreen----------", first);
        Assert.Contains("----ClickScreen----------", then);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TestCurvePlacesSpheresAtTheCurvePoints()
    {
        Game.Start();

        Vector3[] spheres = Scene.All().Where(x => x.go.name == "Sphere").Select(x => x.go.transform.position).ToArray();

        Assert.Equal(3, spheres.Length);
        Assert.Equal(new Vector3(2f, 0f, 0f), spheres[2]);
        Assert.Equal(0.889f, spheres[0].y, 3);
        Assert.Equal(-0.667f, spheres[0].x, 3);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void BezierPointsSkipTheStartEndAtTheEndAndZeroGivesNone()
    {
        Vector3 start = new Vector3(-2f, 0f, 0f), control = new Vector3(0f, 2f, 0f), end = new Vector3(2f, 0f, 0f);

        // Point k is taken at t = (k + 1) / 4, so point 1 at t = 0.5 is 0.25·start + 0.5·control +
        // 0.25·end = (0, 1, 0).
        Vector3[] points = BezierUtils.GetBeizerList(start, control, end, 4);

        Assert.Equal(4, points.Length);
        Assert.Equal(new Vector3(0f, 1f, 0f), points[1]);
        Assert.Equal(end, points[3]);
        Assert.Empty(BezierUtils.GetBeizerList(start, control, end, 0));
    }
}
