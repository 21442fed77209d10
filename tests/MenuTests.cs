/*
 * Drives the bottom menu and the cat menu, then checks the panel animator states, the adopt and
 * level-up prices and gains, the row unlocking, the milestones and the rating prompt. Cat rows are
 * found as CatMenuItem(Clone)[k], and Row returns a row's Button. The prices and gains are
 * replayed in decimal arithmetic and compared with the strings the game saves.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static Button Row(int k)
    {
        return Game.Find("CatMenuItem(Clone)[" + k + "]/Button").GetComponent<Button>();
    }

    [Fact]
    public void BottomMenuOpensPanelsHomeClosesThemAndEveryTwentiethHomeShowsAnInterstitial()
    {
        Game.Start();
        // Opening another panel closes the first; BuildPanel's animator is in its awake state
        // while the panel is open and in its disable state after Home.
        Game.Click("CatButton");
        Assert.True(Game.Find("CatPanel").activeSelf);
        Game.Click("BuildButton");
        Player.Wait(0.5f);
        Assert.False(Game.Find("CatPanel").activeSelf);
        Assert.Equal("FunctionPanel_Awake", Game.Find("BuildPanel").GetComponent<Animator>().CurrentState);
        Game.Click("OtherButton");
        Assert.True(Game.Find("OtherPanel").activeSelf);
        Game.Click("HomeButton");
        Player.Wait(0.5f);
        Assert.False(Game.Find("OtherPanel").activeSelf);
        Assert.Equal("FunctionPanel_Disable", Game.Find("BuildPanel").GetComponent<Animator>().CurrentState);
        // At home the Home button is disabled.
        Assert.False(Game.Find("HomeButton").GetComponent<Button>().interactable);

        string output = Game.Output(() =>
        {
            // The first Home press was counted above, so presses 2 to 19 show no interstitial and
            // press 20 does.
            for (int press = 2; press < 20; press++)
            {
                Game.Click("CatButton");
                Game.Click("HomeButton");
            }
        });
        Assert.DoesNotContain("ad: interstitial", output);
        Game.Click("CatButton");
        Assert.Contains("ad: interstitial", Game.Output(() => Game.Click("HomeButton")));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void CatMenuAdoptsACatSwitchesCatsShowsDataBadgesAndTheRatingPrompt()
    {
        Game.Start();
        // 1500 balls buy cat01 for 1000, which leaves 500.
        LevelManager.Instance.g_HairBallCount = 1500;
        Game.Click("CatButton");
        Assert.True(Game.Find("CatMenuItem(Clone)[1]/New").activeSelf);
        Assert.True(Game.Find("CatButton/New").activeSelf);

        // Adopting also makes cat01 the current cat, marks its row chosen, clears its New badge
        // and opens the rating prompt on this first cat action.
        Game.Click("CatMenuItem(Clone)[1]/Button");

        Assert.Equal("1", PlayerPrefs.GetString("CATDATA#01"));
        Assert.Equal(500, Game.Count);
        Assert.Equal("01", CatController.Instance.name);
        Assert.Equal("cat01", Game.Text("CatMenuItem(Clone)[1]/Info/Name"));
        Assert.True(Game.Find("CatMenuItem(Clone)[1]/Chosen").activeSelf);
        Assert.False(Game.Find("CatMenuItem(Clone)[1]/New").activeSelf);
        Assert.True(Game.Find("PraisePanel").activeSelf);

        Game.Click("CatMenuItem(Clone)[0]/Choose");
        Assert.Equal("00", CatController.Instance.name);
        Assert.False(Game.Find("CatMenuItem(Clone)[1]/Chosen").activeSelf);

        Game.Click("CatPanel/DataButton");
        // The data view shows cat 00's click and auto values, 11 and 13, while rows that are not
        // owned keep their data hidden.
        Assert.Equal("摸摸：11\n自动：13", Game.Text("CatMenuItem(Clone)[0]/Data/Text"));
        Assert.False(Game.Find("CatMenuItem(Clone)[2]/Data").activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void LevelUpGainsFollowTheBracketsAndTheCostIsTheGrowingPriceOverGoods03()
    {
        Game.Start();
        PlayerPrefs.SetFloat("BUILDMULTIPLE#goods03", -2f);
        LevelManager.Instance.g_HairBallCount = 1000000;
        Game.Click("CatButton");
        // Gain factors for levels 2 to 10; from level 11 on, gains are added instead of
        // multiplied.
        decimal[] factor = { 1.90m, 1.45m, 1.40m, 1.35m, 1.10m, 1.09m, 1.08m, 1.07m, 1.06m };
        decimal click = 11m, auto = 13m, price = 0m;

        for (int level = 2; level <= 12; level++)
        {
            long before = Game.Count;
            // The price grows as (price + 10) * 1.01 from 0, is halved by goods03 = -2 and then
            // truncated: level 2 costs 5 (from 10.1) and level 3 costs 10 (from 20.301).
            price = (price + 10m) * 1.01m;
            long cost = (long)(price / 2m);
            // The price shown is the one the click takes.
            Assert.Equal(cost.ToString("N0"), Game.Text("CatMenuItem(Clone)[0]/Button/Price"));
            Game.Click("CatMenuItem(Clone)[0]/Button");

            Assert.Equal(before - cost, Game.Count);
            // From level 11 on, cat 00's growth value 5 times the level's random value is added.
            decimal added = level < 11 ? 0m : 5m * decimal.Parse(LevelManager.Instance.g_HairBallRandomValueGroup[level - 11]);
            // At level 2 the click gain is 11 * 1.90 = 20.9 and the auto gain is 13 * 1.90 = 24.7.
            click = level < 11 ? click * factor[level - 2] : click + added;
            auto = level < 11 ? auto * factor[level - 2] : auto + added;
            Assert.Equal(click, decimal.Parse(PlayerPrefs.GetString("CATCURRENTHAIRBALL_CLICK#00")));
            Assert.Equal(auto, decimal.Parse(PlayerPrefs.GetString("CATCURRENTHAIRBALL_AUTO#00")));
        }
        Assert.Equal("12", PlayerPrefs.GetString("CATDATA#00"));
        Assert.Equal(12, CatController.Instance.g_CatLevel);
        // The live click value is the saved gain truncated to a whole number.
        Assert.Equal((long)click, LevelManager.Instance.g_HairBallSingleAddValue_Click);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void MilestonesShowTheFishButtonAtThirtyAndDropTenBallsAtTheMaxLevelThatLocksTheButton()
    {
        Game.Start();
        LevelManager.Instance.g_HairBallCount = 1000000;
        // Level 29 is saved so that the next level-up reaches 30 and shows the fish button.
        PlayerPrefs.SetString("CATDATA#00", "29");
        Game.Click("CatButton");

        Game.Click("CatMenuItem(Clone)[0]/Button");
        Assert.True(Game.Find("FishBuffButton").activeSelf);

        // From 299 the next level-up reaches the max level of 300.
        PlayerPrefs.SetString("CATDATA#00", "299");
        long auto = LevelManager.Instance.g_HairBallSingleAddValue_Auto;
        int balls = Game.Balls.childCount;
        Game.Click("CatMenuItem(Clone)[0]/Button");

        // The max-level milestone drops 10 balls, and the last one is worth six times the auto
        // value read before the click.
        Assert.Equal(balls + 10, Game.Balls.childCount);
        Assert.Equal(6 * auto, Game.Balls.GetChild(balls + 9).GetComponent<HairBall>().m_ThisHairBallValue);
        Assert.Equal("等级 300", Game.Text("CatMenuItem(Clone)[0]/Level"));
        // At level 300 a click on the row button no longer runs, and the level stays saved as 300.
        Assert.False(Player.Click(Row(0).gameObject));
        Assert.Equal("300", PlayerPrefs.GetString("CATDATA#00"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void CatRowsMoreThanOnePastTheLastAdoptedCatAreLockedWithAHiddenPrice()
    {
        Game.Start();
        LevelManager.Instance.g_HairBallCount = 100000;
        Game.Click("CatButton");
        // With only cat 00 adopted, row 1 is open while row 2 is locked and hides its price.
        Assert.True(Row(1).interactable);
        Assert.False(Row(2).interactable);
        Assert.Equal("？？？？", Game.Text("CatMenuItem(Clone)[2]/Button/Price"));

        Game.Click("CatMenuItem(Clone)[1]/Button");

        // Adopting cat 01 moves the unlock index to 2, which opens row 2 at 4,000 and leaves row 3
        // locked.
        Assert.Equal(2, PlayerPrefs.GetInt("CatMenuUnlockIndex"));
        Assert.True(Row(2).interactable);
        Assert.Equal("4,000", Game.Text("CatMenuItem(Clone)[2]/Button/Price"));
        Assert.False(Row(3).interactable);
        Assert.Equal("？？？？", Game.Text("CatMenuItem(Clone)[3]/Button/Price"));
    }

    [Fact]
    public void RatingPromptShowsOnTheFirstAndEveryTenthCatActionUntilRated()
    {
        Game.Start();
        LevelManager.Instance.g_HairBallCount = 1000000;
        Game.Click("CatButton");
        GameObject praise = Game.Find("PraisePanel");

        for (int action = 1; action <= 20; action++)
        {
            Game.Click("CatMenuItem(Clone)[0]/Button");
            // Only actions 1 and 10 show the prompt: closing it at 1 lets it come back, while
            // Praise at 10 stops it for good and saves HasCommit.
            Assert.Equal(action == 1 || action == 10, praise.activeSelf);
            if (praise.activeSelf)
            {
                Game.Click(action == 1 ? "PraisePanel/Close" : "PraisePanel/Praise");
                Player.Wait(0.5f);
            }
        }
        Assert.Equal(1, PlayerPrefs.GetInt("HasCommit"));
    }
}
