/*
 * Drives the menu panels of a running game through the Game and Player helpers, then checks what
 * the panels show, the PlayerPrefs values they save and the output they capture. Each test starts
 * a game with Game.Start, either directly or through OpenLuckyBox, and usually opens a panel by
 * clicking OtherButton and then the panel's own button. Several tests write PlayerPrefs between
 * startup and opening a panel, so the panel shows the seeded values. The small static helpers read
 * a button, a sprite name or the visible diary page, and they wrap the lucky-box steps that three
 * tests share.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Finds a scene object by path and returns its Button, so tests can read interactable and the
    /// color of its target graphic.
    /// </summary>
    static Button Btn(string name)
    {
        return Game.Find(name).GetComponent<Button>();
    }

    /// <summary>
    /// Returns the name of the sprite on the object's Image, which is how the tests tell on states
    /// from off states.
    /// </summary>
    static string Sprite(string name)
    {
        return Game.Find(name).GetComponent<Image>().sprite.name;
    }

    /// <summary>
    /// Walks the children of DiaryPanel/Pool in order and returns the Text of the first active one,
    /// which is the page being shown. Returns null when no page is active.
    /// </summary>
    static string ShownDiary()
    {
        foreach (Transform page in Game.Find("DiaryPanel/Pool").transform)
        {
            if (page.gameObject.activeSelf)
            {
                return page.GetComponent<Text>().text;
            }
        }
        return null;
    }

    /// <summary>
    /// Reopens the lucky box, types the code and returns how much Game.Count rose. The gain is read
    /// right after the text is set and before the wait, so a reward only counts if it is applied
    /// while the assignment runs. A refused code returns 0. Clicking LuckyBoxButton first lets
    /// calls run back to back even after a successful code has closed the panel.
    /// </summary>
    static long Redeem(InputField input, string code)
    {
        Game.Click("LuckyBoxButton");
        long before = Game.Count;
        input.text = code;
        long gained = Game.Count - before;
        // The pause comes after the gain is read, so it does not change the returned value. It
        // gives the panel time before the next click or assertion.
        Player.Wait(0.5f);
        return gained;
    }

    /// <summary>
    /// Starts a fresh game, opens the menu with OtherButton and returns the lucky box's InputField.
    /// Redeem then opens the box itself.
    /// </summary>
    static InputField OpenLuckyBox()
    {
        Game.Start();
        Game.Click("OtherButton");
        return Game.Find("LuckyBoxPanel/Input").GetComponent<InputField>();
    }

    [Fact]
    public void SettingTogglesSaveAndApplyMusicAndSound()
    {
        Game.Start();
        // The music AudioSource sits on AwakeManager, and its volume is compared with the saved
        // music flag below.
        AudioSource music = Game.Find("AwakeManager").GetComponent<AudioSource>();
        Game.Click("OtherButton");
        Game.Click("SettingButton");

        Game.Click("SettingPanel/Music");
        Game.Click("SettingPanel/Sound");

        // With a default of 1, these checks fail if the toggles never wrote a value, because a
        // missing key would read back as 1.
        Assert.Equal(0, PlayerPrefs.GetInt("SETTING_MusicOpen", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("SETTING_AudioOpen", 1));
        Assert.Equal(0f, music.volume);
        // Sound is applied globally through AudioListener.volume, not on a single source.
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("music_off", Sprite("SettingPanel/Music"));

        // Turning only music back on restores its flag, its volume and its sprite, while the sound
        // sprite stays off. This shows the two toggles are independent.
        Game.Click("SettingPanel/Music");

        Assert.Equal(1, PlayerPrefs.GetInt("SETTING_MusicOpen"));
        Assert.Equal(1f, music.volume);
        Assert.Equal("music_on", Sprite("SettingPanel/Music"));
        Assert.Equal("sound_off", Sprite("SettingPanel/Sound"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void StatusShowsFirstPlayDateDaysCountersAndCollections()
    {
        Game.Start();
        // One tap at the screen origin and one second of play are expected to give the single cat
        // click and the two to four hair-ball clicks checked below.
        Player.Tap(Vector2.zero);
        Player.Wait(1f);
        // These values are seeded after startup but before the status panel opens, so the panel
        // reads them when it opens. A first day three days back must show as 3 days. The format
        // has no leading zeros on month or day.
        string firstDay = DateTime.Today.AddDays(-3).ToString("yyyy-M-d");
        PlayerPrefs.SetString("FirstStartGameTime", firstDay);
        // An eleven-digit count, above int range, is stored as a string and must come back with
        // thousands separators: 12345678901 becomes 12,345,678,901.
        PlayerPrefs.SetString("COUNT#HairBallCreatNumber", "12345678901");
        PlayerPrefsX.SetStringArray("GameDiarys", "diary02");

        Game.Click("OtherButton");
        Game.Click("StatusButton");

        Assert.Equal(firstDay, Game.Text("StatusPanel/StartGameTime"));
        Assert.Equal("3天", Game.Text("StatusPanel/PlayGameTime"));
        Assert.Equal("1", Game.Text("StatusPanel/ClickCatNumber"));
        // The hair-ball click count depends on timing, so only a range is checked, and the maximum
        // must match that count exactly.
        Assert.InRange(int.Parse(Game.Text("StatusPanel/ClickHairBallNumber")), 2, 4);
        Assert.Equal(Game.Text("StatusPanel/ClickHairBallNumber"), Game.Text("StatusPanel/HairBallMaxNumber"));
        Assert.Equal("12,345,678,901", Game.Text("StatusPanel/HairBallCreatNumber"));
        // Cat 00 is owned from the first launch, so its entry shows the on sprite. diary02 is the
        // only seeded diary, so diary01 shows off.
        Assert.Equal("status_cat_on", Sprite("Cats/00"));
        Assert.Equal("status_cat_off", Sprite("Cats/01"));
        Assert.Equal("status_diary_on", Sprite("Diaries/diary02"));
        Assert.Equal("status_diary_off", Sprite("Diaries/diary01"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void DiaryButtonNeedsADiaryAndThePanelPagesThroughThem()
    {
        Game.Start();
        Game.Click("OtherButton");
        // With no diaries saved, DiaryButton must refuse the click.
        Assert.False(Player.Click(Game.Find("DiaryButton")));
        PlayerPrefsX.SetStringArray("GameDiarys", "diary03", "diary07");
        // The diaries are seeded while the menu is open. The test goes home and reopens the menu
        // before it expects the button to work.
        Game.Click("HomeButton");
        Player.Wait(0.5f);

        Game.Click("OtherButton");
        Game.Click("DiaryButton");
        // Pages follow the saved order: diary03 is shown first, then diary07 after one Right
        // click, out of two pages.
        Assert.Equal("diary 03: a day with goods 03", ShownDiary());
        Player.Wait(0.3f);
        Game.Click("DiaryPanel/Right");

        Assert.Equal("diary 07: a day with goods 07", ShownDiary());
        Assert.Equal("2/2  页", Game.Text("DiaryPanel/Page"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void DiaryPagesDisableTheArrowsAtTheEndsAndReopenAtTheFirst()
    {
        Game.Start();
        PlayerPrefsX.SetStringArray("GameDiarys", "diary01", "diary02");
        Game.Click("OtherButton");
        Game.Click("DiaryButton");
        Player.Wait(0.3f);
        // Both arrows are read once here and checked again after each page change.
        Button left = Btn("DiaryPanel/Left"), right = Btn("DiaryPanel/Right");

        // On the first page Left is disabled and drawn gray. Right stays enabled because a second
        // page exists.
        Assert.False(left.interactable);
        Assert.Equal(Color.gray, left.targetGraphic.color);
        Assert.True(right.interactable);
        Assert.Equal("1/2  页", Game.Text("DiaryPanel/Page"));

        Game.Click("DiaryPanel/Right");
        Assert.True(left.interactable);
        Assert.False(right.interactable);
        Assert.Equal(Color.gray, right.targetGraphic.color);

        // Closing and reopening must go back to page one and reuse the two page objects in the
        // pool rather than add more, which the child count of 2 checks.
        Game.Click("DiaryPanel/Close");
        Player.Wait(0.5f);
        Game.Click("DiaryButton");
        Player.Wait(0.3f);
        Assert.Equal(2, Game.Find("DiaryPanel/Pool").transform.childCount);
        Assert.Equal("1/2  页", Game.Text("DiaryPanel/Page"));
        Assert.Equal("diary 01: a day with goods 01", ShownDiary());
        Assert.False(left.interactable);
    }

    [Fact]
    public void AddNewGameDiaryRejectsAnUnknownDiaryAndAppendsKnownOnes()
    {
        Game.Start();

        // An id outside the known diaries returns false and leaves the saved array empty. Known
        // ids return true and are appended in call order, so diary05 stays ahead of diary01.
        Assert.False(LevelManager.Instance.AddNewGameDiary("diary99"));
        Assert.Empty(PlayerPrefsX.GetStringArray("GameDiarys"));
        Assert.True(LevelManager.Instance.AddNewGameDiary("diary05"));
        Assert.True(LevelManager.Instance.AddNewGameDiary("diary01"));
        Assert.Equal(new[] { "diary05", "diary01" }, PlayerPrefsX.GetStringArray("GameDiarys"));
    }

    [Fact]
    public void TutorialClosesOnItsLastPageAndTheAdRewardIsOneTime()
    {
        Game.Start();
        // Close stays hidden until two Right clicks reach the third and last page.
        Assert.False(Game.Find("TutorialPanel/Close").activeSelf);
        Game.Click("TutorialPanel/Right");
        Game.Click("TutorialPanel/Right");
        Assert.Equal("3/3  页", Game.Text("TutorialPanel/Page"));
        Game.Click("TutorialPanel/Close");
        Player.Wait(0.5f);
        Assert.False(Game.Find("TutorialPanel").activeSelf);

        Game.Click("OtherButton");
        Game.Click("HelpButton");
        // The ad button adds ten children to Game.Balls and then hides. It is still hidden after
        // the help panel is closed and reopened, so the reward can be taken only once.
        int balls = Game.Balls.childCount;
        Game.Click("HelpPanel/AdButton");

        Assert.Equal(balls + 10, Game.Balls.childCount);
        Assert.False(Game.Find("HelpPanel/AdButton").activeSelf);
        Game.Click("HelpPanel/Close");
        Player.Wait(0.5f);
        Game.Click("HelpButton");
        Assert.False(Game.Find("HelpPanel/AdButton").activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void HelpPagesDisableTheArrowsAtTheEnds()
    {
        Game.Start();
        Game.Click("OtherButton");
        Game.Click("HelpButton");
        Player.Wait(0.3f);
        // There are three help pages. On the first, Left is off. On the middle page both arrows
        // work. On the last, Right is off and gray.
        Button left = Btn("HelpPanel/Left"), right = Btn("HelpPanel/Right");

        Assert.False(left.interactable);
        Assert.True(right.interactable);
        Assert.Equal("玩法（1/3）", Game.Text("HelpPanel/Page"));

        Game.Click("HelpPanel/Right");
        Assert.True(left.interactable);
        Assert.True(right.interactable);
        Game.Click("HelpPanel/Right");
        Assert.False(right.interactable);
        Assert.Equal(Color.gray, right.targetGraphic.color);
        Assert.Equal("玩法（3/3）", Game.Text("HelpPanel/Page"));
    }

    [Fact]
    public void EachLuckyCodeRedeemsOnce()
    {
        InputField input = OpenLuckyBox();

        // Codes starting with A, B and C give 2000, 5000 and 10000 for each of the trailing digit
        // groups used here.
        Assert.Equal(2000, Redeem(input, "AMMDYX000001"));
        Assert.Equal(5000, Redeem(input, "BMMDYX123456"));
        Assert.Equal(10000, Redeem(input, "CMMDYX000000"));

        // After a success the field is cleared and the panel closes. The use is recorded under the
        // six-character prefix, not under the whole code.
        Assert.Equal("", input.text);
        Assert.False(Game.Find("LuckyBoxPanel").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("LUCKYCODE#BMMDYX"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void LuckyCodesNeedTwelveCharactersANumericSuffixAKnownPrefixAndNoEarlierUse()
    {
        InputField input = OpenLuckyBox();
        // This uses up the C prefix, so the second C code below is refused.
        Redeem(input, "CMMDYX000001");

        // Refused in turn: thirteen characters, a letter in the suffix, an unknown first letter,
        // and a C code whose prefix was already used. A refused code stays in the field, the panel
        // stays open and no use is recorded for the A prefix.
        Assert.Equal(0, Redeem(input, "AMMDYX0000001"));
        Assert.Equal(0, Redeem(input, "AMMDYX00000a"));
        Assert.Equal(0, Redeem(input, "ZMMDYX000001"));
        Assert.Equal(0, Redeem(input, "CMMDYX000002"));
        Assert.Equal("CMMDYX000002", input.text);
        Assert.True(Game.Find("LuckyBoxPanel").activeSelf);
        Assert.False(PlayerPrefs.HasKey("LUCKYCODE#AMMDYX"));
    }

    [Fact]
    public void RatingOpensTheStorePageGivesARewardAndStopsThePrompts()
    {
        InputField input = OpenLuckyBox();
        // The B code adds 5000 to the count before the cat menu is used further down.
        Redeem(input, "BMMDYX000001");
        Game.Click("PraiseButton");
        int balls = Game.Balls.childCount;

        // Game.Output captures what the click writes, so the store-page line can be matched.
        string output = Game.Output(() => Game.Click("PraisePanel/Praise"));

        Assert.Contains("store page: rate on taptap", output);
        // Rating also gives ten balls, and the panel is hidden after the pause.
        Assert.Equal(balls + 10, Game.Balls.childCount);
        Player.Wait(0.5f);
        Assert.False(Game.Find("PraisePanel").activeSelf);
        // A later cat menu action changes cat 00's saved value to 2 without the praise panel
        // showing again, which checks that the prompts stop after a rating.
        Game.Click("CatButton");
        Game.Click("CatMenuItem(Clone)[0]/Button");
        Assert.Equal("2", PlayerPrefs.GetString("CATDATA#00"));
        Assert.False(Game.Find("PraisePanel").activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SignInShowsAfterADayAndTheAdDoublesTheReward()
    {
        Game.Start();
        // A fresh save starts with the sign-in button showing.
        Assert.True(Game.Find("SignInBtn").activeSelf);

        Game.Click("SignInBtn");
        // Double gives twice the first day's normal reward of 2000, which is 4000, moves the index
        // to 1 and hides the button.
        Game.Click("SignInPanel/Double");

        Assert.Equal(4000, Game.Count);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentSignInIndex"));
        Assert.False(Game.Find("SignInBtn").activeSelf);
        Player.Wait(0.5f);
        Assert.False(Game.Find("SignInPanel").activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void SignInLocksUntilAFullDayAndTheDoubleClaimNeedsAnAd()
    {
        Game.Start();
        // With no ad available, the Double click gives nothing and leaves the index at 0.
        TJAds.g_HasAd = false;
        Game.Click("SignInBtn");
        Game.Click("SignInPanel/Double");
        Assert.Equal(0, Game.Count);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentSignInIndex"));

        Game.Click("SignInPanel/Close");
        Player.Wait(0.5f);
        // A last sign-in 23 hours ago is less than a full day, so Normal refuses clicks and Double
        // is disabled. With index 3 stored, Day3 shows its signed mark and Day4 does not.
        PlayerPrefs.SetString("CurrentSignInTime", DateTime.Now.AddHours(-23).ToString());
        PlayerPrefs.SetInt("CurrentSignInIndex", 3);
        Game.Click("SignInBtn");

        Assert.False(Player.Click(Game.Find("SignInPanel/Normal")));
        Assert.False(Btn("SignInPanel/Double").interactable);
        Assert.True(Game.Find("Day3/Signed").activeSelf);
        Assert.False(Game.Find("Day4/Signed").activeSelf);
    }

    [Fact]
    public void SignInRewardsFollowTheDayAndWrapAfterTheSeventh()
    {
        Game.Start();
        // Calls the panel's normal-claim handler directly, seven times in a row, and measures the
        // count and ball changes after each call.
        SignInPanel panel = Game.Find("SignInPanel").GetComponent<SignInPanel>();
        // Rewards by index: 2000 and 50000 to the count on the first two days, then 6 to 10 balls
        // on days three to seven with no change to the count.
        long[] gains = { 2000, 50000, 0, 0, 0, 0, 0 };
        int[] balls = { 0, 0, 6, 7, 8, 9, 10 };

        for (int day = 0; day < 7; day++)
        {
            long count = Game.Count;
            int pool = Game.Balls.childCount;
            panel.OnNormalReceiveButtonClick();
            Assert.Equal(gains[day], Game.Count - count);
            Assert.Equal(balls[day], Game.Balls.childCount - pool);
            // The index goes up by one each time and wraps to 0 after the seventh claim: day 6
            // gives (6 + 1) % 7 = 0.
            Assert.Equal((day + 1) % 7, PlayerPrefs.GetInt("CurrentSignInIndex"));
        }
    }

    [Fact]
    public void BannerTapOpensItsLinkAndTheBannerAdRefreshesEvery30Seconds()
    {
        Game.Start();

        // Captures the output of the banner click and of sixty seconds of play.
        string output = Game.Output(() =>
        {
            Game.Click("Canvas/Banner");
            Player.Wait(60f);
        });

        Assert.Contains("open url: http://www.gamestudio.example/", output);
        // Splitting on the banner ad line gives one more part than there are matches, so
        // subtracting one counts the ad loads: two in sixty seconds.
        Assert.Equal(2, output.Split("ad: banner 首页底部").Length - 1);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void EscapeQuits()
    {
        Game.Start();
        Assert.False(Player.HasQuit);

        // Pressing Escape must set Player.HasQuit without logging errors.
        Player.Key(KeyCode.Escape);

        Assert.True(Player.HasQuit);
        Assert.Empty(Player.Errors);
    }
}
