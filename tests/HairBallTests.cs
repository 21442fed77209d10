/*
 * Exercises the hair ball loop: petting the cat throws balls, idle cats drop them, landed balls
 * tapped on the floor fly to the box, and the count, the statistics and the save keys follow. Taps
 * go through Player at world positions, CatLeft and CatRight on the cat and Sweep on the floor.
 * Relaunch writes a past LastQuitGameTime into the save and starts a new scene on it, which is how
 * the offline payout is reached. Many tests read the click allowance, which starts at 200 and
 * refills to at most 600.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HairBallTests
{
    /// <summary>
    /// Points on either side of the cat; a tap on either one pets it.
    /// </summary>
    static readonly Vector2 CatLeft = new Vector2(-1.5f, 1.5f), CatRight = new Vector2(1.5f, 1.5f);

    static LevelManager Level
    {
        get { return LevelManager.Instance; }
    }

    static int Saved(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    // Taps the floor left and right of the cat: together they reach every landed ball.
    static void Sweep()
    {
        Player.Tap(new Vector2(-1.2f, -2.6f));
        Player.Tap(new Vector2(1.2f, -2.6f));
    }

    static bool Active(string name)
    {
        return Game.Find(name).activeSelf;
    }

    /// <summary>
    /// Value of the newest ball, the last child of the pool, used to check the multipliers on a
    /// single throw.
    /// </summary>
    static long LastBallValue()
    {
        return Game.Balls.GetChild(Game.Balls.childCount - 1).GetComponent<HairBall>().m_ThisHairBallValue;
    }

    // Sets the last start minutesAgo back in the running save, then launches again on it.
    static void Relaunch(string save, double minutesAgo)
    {
        // A negative minutesAgo puts the last quit in the future, which the backward clock test
        // relies on.
        PlayerPrefs.SetString("LastQuitGameTime", DateTime.Now.AddMinutes(-minutesAgo).ToString("yyyy-MM-dd HH:mm:ss"));
        PlayerPrefs.Save();
        // Reseeding makes the random ball counts of the new launch repeat.
        UnityEngine.Random.InitState(1);
        Scene.Start(save);
    }

    [Fact]
    public void PettingTheCatThrowsTwoToFourBallsAndUsesTheAllowance()
    {
        Game.Start();

        Player.Tap(CatLeft);

        Assert.InRange(Game.Balls.childCount, 2, 4);
        // Each thrown ball uses one unit of the allowance of 200.
        Assert.Equal(200 - Game.Balls.childCount, Level.g_CurrentAllowCreateHairBallCount);
        Assert.Equal(1, Saved("COUNT#ClickCatNumber"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void APressOnTheCatThatEndsOverTheUIGivesBackItsSize()
    {
        Game.Start();
        CatController cat = CatController.Instance;
        Vector3 size = cat.transform.localScale;
        // g_PointerOverUI is private, so reflection sets it to make the release land over UI.
        FieldInfo overUI = typeof(Player).GetField("g_PointerOverUI", BindingFlags.NonPublic | BindingFlags.Static);

        // Over UI or not, the press and the release leave the cat's scale as it was.
        cat.OnMouseDown();
        overUI.SetValue(null, true);
        cat.OnMouseUp();
        Assert.Equal(size, cat.transform.localScale);

        cat.OnMouseDown();
        overUI.SetValue(null, false);
        cat.OnMouseUp();
        Assert.Equal(size, cat.transform.localScale);
    }

    [Fact]
    public void LandedBallsTappedFlyToTheBoxAndTheCountGrowsAndIsSaved()
    {
        Game.Start();
        Player.Tap(CatLeft);
        Player.Wait(4f);

        // After 4 s every ball has landed, which means it is on layer 9 and below y -2.2.
        Assert.All(Game.Balls.Cast<Transform>(), b => Assert.True(b.gameObject.layer == 9 && b.position.y < -2.2f));
        Sweep();
        Player.Wait(1.5f);

        Assert.Equal(0, Game.Balls.childCount);
        // At least two balls were thrown, each worth at least the click value.
        Assert.True(Game.Count >= 2 * Level.g_HairBallSingleAddValue_Click);
        Assert.Equal(Game.Count.ToString(), Game.Text("RightTopPanel/HairBallCount"));
        Assert.Equal(Game.Count.ToString(), PlayerPrefs.GetString("CurrentHairBallCount"));
        Assert.Equal(Game.Count.ToString(), PlayerPrefs.GetString("COUNT#ClickHairBallCreatNumber"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void IdleCatsDropBallsShowMoodsAndTheAllowanceRefills()
    {
        Game.Start();
        // Saving CATDATA#03 gives a second owned cat, so the idle drops double.
        PlayerPrefs.SetString("CATDATA#03", "1");

        Player.Wait(30f);
        // Two owned cats, 2 or 3 balls each at 30 s.
        Assert.InRange(Saved("COUNT#AutoHairBallNumber"), 4, 6);
        // The click ball counter grows from idle drops too, although the cat was never petted.
        Assert.True(Saved("COUNT#ClickHairBallNumber") > 0);
        Assert.Equal(0, Saved("COUNT#ClickCatNumber"));
        bool mood = false;
        // Polls every 5 s (a mood shows for 10 s, first within 160 s), for at least 30 s.
        for (int i = 0; i < 27 && !(mood && i >= 6); i++)
        {
            // There are at most 27 polls: the 2 s of start, 30 s and 135 s reach 167 s, which is
            // past the 160 s bound for the first mood.
            Player.Wait(5f);
            mood |= Game.Find("Anim/Mood").transform.Cast<Transform>().Any(m => m.gameObject.activeSelf);
        }

        Assert.True(mood);
        // Idle time refills the allowance above its starting 200.
        Assert.True(Level.g_CurrentAllowCreateHairBallCount > 200);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ALaunchThreeMinutesAfterTheLastPaysThreeRoundsOfDrops()
    {
        string save = Game.NewSave();
        Game.Start(save: save);
        // 3.5 minutes since the last start pay three whole rounds.
        Relaunch(save, 3.5);

        // The payout drops arrive within 7 s of the launch.
        Player.Wait(7f);

        // 3 rounds, 2 or 3 balls from the one cat each.
        Assert.InRange(Saved("COUNT#AutoHairBallNumber"), 6, 9);
        Assert.Empty(Player.Errors);
        File.Delete(save);
    }

    [Fact]
    public void TheThinkBubbleShowsOnTheMinuteRollAndATapThrowsSixBonusBalls()
    {
        Game.Start();
        // 100 - 5 * 20 = 0: every roll shows the bubble.
        PlayerPrefs.SetFloat("BUILDMULTIPLE#goods12", 20f);
        // Start already waited 2 s, so the bubble appears between 59 s and 61 s, at the first
        // minute roll.
        Player.Wait(57f);
        Assert.False(Active("ThinkBubble(Clone)"));
        Player.Wait(2f);
        Assert.True(Active("ThinkBubble(Clone)"));
        int before = Saved("COUNT#ClickHairBallNumber");

        // Tapping the bubble hides it and throws six balls counted as click balls, and the last of
        // them is worth six times the auto value.
        Player.Tap(Game.Find("ThinkBubble(Clone)").transform.position);

        Assert.False(Active("ThinkBubble(Clone)"));
        Assert.Equal(before + 6, Saved("COUNT#ClickHairBallNumber"));
        Assert.Equal(6 * Level.g_HairBallSingleAddValue_Auto, LastBallValue());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheFishButtonComesEveryTenMinutesRefillsTheAllowanceAndMultipliesBallsFor30Seconds()
    {
        Game.Start();
        // The three multipliers 2, 3 and 5 combine as a product, 30, on click balls during the
        // buff.
        PlayerPrefs.SetFloat("BUILDMULTIPLE#goods04", 2f);
        PlayerPrefs.SetFloat("BUILDMULTIPLE#goods07", 3f);
        PlayerPrefs.SetFloat("BUILDMULTIPLE#goods15", 5f);
        // 2 + 597 = 599 s is before the ten-minute mark, and 2 s more passes it.
        Player.Wait(597f);
        Assert.False(Active("FishBuffButton"));
        Player.Wait(2f);
        // One pet first lowers the allowance so that the refill to 600 can be seen.
        Player.Tap(CatLeft);
        Assert.True(Level.g_CurrentAllowCreateHairBallCount < 600);

        Game.Click("FishBuffButton");

        Assert.Equal(600, Level.g_CurrentAllowCreateHairBallCount);
        Assert.False(Active("FishBuffButton"));
        Assert.True(Active("FishStarEffect"));
        Player.Tap(CatRight);
        Assert.Equal(Level.g_HairBallSingleAddValue_Click * 2 * 3 * 5, LastBallValue());
        // Once the 30 s buff is over, the effect hides and a ball is worth the plain click value
        // again.
        Player.Wait(31f);
        Assert.False(Active("FishStarEffect"));
        Player.Tap(CatLeft);
        Assert.Equal(Level.g_HairBallSingleAddValue_Click, LastBallValue());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AfterGoods04IsBuiltBallsMadeDuringTheFishBuffAreWorthItsMultipleMore()
    {
        Game.Start();
        // goods04 after 100 builds: 1 + 2 * (log2(0.5 + 0.035 * 100) + 1) / 3 = 3.
        PlayerPrefs.SetFloat("BUILDMULTIPLE#goods04", 3f);
        // The button shows as the 10-minute timer shows it.
        Game.Find("FishBuffButton").SetActive(true);
        Game.Click("FishBuffButton");

        Player.Tap(CatLeft);
        // Balls counted right after the tap came from it, and those added over the next 4 s are
        // idle drops.
        int tapped = Saved("COUNT#ClickHairBallNumber");
        Player.Wait(4f);
        int dropped = Saved("COUNT#ClickHairBallNumber") - tapped;
        Sweep();
        Player.Wait(1.5f);

        // Both kinds of ball are scaled by the goods04 multiple of 3 while the buff runs.
        Assert.Equal(3 * (tapped * Level.g_HairBallSingleAddValue_Click + dropped * Level.g_HairBallSingleAddValue_Auto), Game.Count);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void ABallAnEdgeLineCollectsCountsInTheStatusTotalButNotAsTapCollected()
    {
        Game.Start();
        Player.Tap(CatLeft);
        Player.Wait(4f);
        Sweep();
        // Thrown toward the right edge line, as a tap on the cat's side may throw it.
        Level.RandomCreateHairBalls(100, AssetManager.Instance.g_CatHairBallSprites[0], new Vector3(2.6f, 0.5f, 0f), 1.5f, 0f);

        // The ball thrown at x 2.6 is taken by the edge line, which adds 100 to the count and to
        // the total without any tap.
        Player.Wait(5f);
        Game.Click("OtherButton");
        Game.Click("StatusButton");

        long tapCollected = long.Parse(Game.Text("StatusPanel/ClickHairBallCreatNumber"));
        Assert.True(tapCollected > 0);
        // The status total exceeds the tap-collected number by exactly the 100 of the edge ball.
        Assert.Equal(tapCollected + 100, long.Parse(Game.Text("StatusPanel/HairBallCreatNumber")));
        Assert.Equal(tapCollected + 100, Game.Count);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void TheAllowanceBlocksEverySpawnAtZeroRefillsUpToTheMaxAndIsUsedByClickSpawnsOnly()
    {
        Game.Start();
        Level.g_CurrentAllowCreateHairBallCount = 0;

        // With zero allowance neither a pet nor 30 s of idle time spawns a ball, and the
        // max-number statistic stays 0.
        Player.Tap(CatLeft);
        Player.Wait(30f);
        Assert.Equal(0, Game.Balls.childCount);
        Assert.Equal(0, Saved("COUNT#HairBallMaxNumber"));
        // From 550 the refill stops at 600 and does not go past it.
        Level.g_CurrentAllowCreateHairBallCount = 550;
        Player.Wait(28.1f);
        Assert.Equal(600, Level.g_CurrentAllowCreateHairBallCount);
        int clicks = Saved("COUNT#ClickHairBallNumber");
        Player.Wait(1f);

        // The 30 s drops after the refill did not use it.
        Assert.True(Saved("COUNT#AutoHairBallNumber") >= 2);
        // Only the click balls thrown after the refill lowered the allowance.
        Assert.Equal(600 - (Saved("COUNT#ClickHairBallNumber") - clicks), Level.g_CurrentAllowCreateHairBallCount);
    }

    [Fact]
    public void APoolReachingItsMaxCollectsBallsByItself()
    {
        Game.Start();
        // Up to 90 balls in the pool, nothing is collected by itself.
        for (int i = 0; i < 100 && Game.Balls.childCount < 90; i++)
        {
            Player.Tap(i % 2 == 0 ? CatLeft : CatRight);
        }
        Player.Wait(3f);
        Assert.Equal(0, Game.Count);

        // Filling the pool to its max makes it collect by itself: the count and the total grow,
        // while the tap-collected key is never written.
        for (int i = 0; i < 20 && Game.Balls.childCount < Level.g_HairBallObjectPoolMaxValue; i++)
        {
            Player.Tap(i % 2 == 0 ? CatLeft : CatRight);
        }
        Player.Wait(2f);

        Assert.True(Game.Count > 0);
        Assert.Equal(Game.Count.ToString(), PlayerPrefs.GetString("COUNT#HairBallCreatNumber"));
        Assert.Equal("0", PlayerPrefs.GetString("COUNT#ClickHairBallCreatNumber", "0"));
    }

    [Fact]
    public void TheLastBallOffTheFloorShowsTheCleanStar()
    {
        Game.Start();
        // An allowance of 1 lets the pet throw exactly one ball.
        Level.g_CurrentAllowCreateHairBallCount = 1;
        Player.Tap(CatLeft);
        Player.Wait(3f);
        Assert.Equal(1, Game.Balls.childCount);

        Sweep();
        Player.Wait(0.8f);

        // Collecting that last ball off the floor shows the clean star.
        Assert.True(Game.Count > 0);
        Assert.True(Active("CleanStarEffect"));
    }

    [Fact]
    public void TheHairBallCountNeverGoesBelowZero()
    {
        Game.Start();
        Level.g_HairBallCount = 100;

        // 100 - 250 gives -150, and within 0.1 s the count is clamped to 0, then saved and shown
        // as 0.
        Level.g_HairBallCount -= 250;
        Player.Wait(0.1f);

        Assert.Equal(0, Game.Count);
        Assert.Equal("0", PlayerPrefs.GetString("CurrentHairBallCount"));
        Assert.Equal("0", Game.Text("RightTopPanel/HairBallCount"));
    }

    [Fact]
    public void TheOfflinePayoutIsNothingForABackwardClockAndTenRoundsAtMost()
    {
        string save = Game.NewSave();
        Game.Start(save: save);

        // A last quit 60 minutes in the future pays nothing.
        Relaunch(save, -60);
        Player.Wait(21f);
        Assert.Equal(0, Saved("COUNT#AutoHairBallNumber"));
        // A last quit 45 minutes ago pays only the cap of 10 rounds, all within 21 s.
        Relaunch(save, 45);
        Player.Wait(21f);
        int paid = Saved("COUNT#AutoHairBallNumber");
        // 29 s after the launch is still before the first 30 s idle drop, so the counter must not
        // change.
        Player.Wait(8f);

        // 10 rounds of 2 or 3 balls, and no more rounds after them.
        Assert.InRange(paid, 20, 30);
        Assert.Equal(paid, Saved("COUNT#AutoHairBallNumber"));
        File.Delete(save);
    }
}
