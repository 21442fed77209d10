/*
 * Drives the build menu and the room layout panel through clicked UI paths, then checks the hair
 * ball count, the PlayerPrefs keys the game saves to and the scene objects that appear. A row is
 * addressed by its clone index through Item, and its Make, AdMake, Price, Number and Data children
 * hang below that prefix. Each test calls Game.Start first and usually sets a large hair ball
 * count so that no purchase is refused. A plain make charges the price and counts down. An ad make
 * either buys at once or finishes the running countdown.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildTests
{
    /// <summary>
    /// Builds the path prefix of the k-th build menu row; callers append a child path after the
    /// trailing slash.
    /// </summary>
    static string Item(int k)
    {
        return "BuildMenuItem(Clone)[" + k + "]/";
    }

    static Button Make(int k)
    {
        return Game.Find(Item(k) + "Bottom/Make").GetComponent<Button>();
    }

    static string Price(int k)
    {
        return Game.Text(Item(k) + "Bottom/Price");
    }

    [Fact]
    public void MakingGoodsCountsDownThenTheFirstBuildPlacesItAddsItsDiaryAndAnAdMakesAtOnce()
    {
        Game.Start();
        LevelManager.Instance.g_HairBallCount = 5000;
        Game.Click("BuildButton");

        // A plain make takes the price, so 5000 - 1000 leaves 4000, and starts a 30 s countdown
        // whose label already reads 29s right after the click.
        Game.Click(Item(0) + "Bottom/Make");
        Assert.Equal(4000, Game.Count);
        Assert.Equal("制作中   29s", Game.Text(Item(0) + "Building"));
        // After 29 s nothing is saved yet, so the build only lands once the full 30 s have passed.
        Player.Wait(29f);
        Assert.Equal("error", PlayerPrefs.GetString("BUILDDATA#goods01", "error"));
        Player.Wait(1f);

        // The first finished build saves level 1, places Build_goods01 in pool slot 0, adds its
        // diary and opens the new build panel; the diary panel follows once that panel is closed.
        Assert.Equal("1", PlayerPrefs.GetString("BUILDDATA#goods01"));
        Assert.Equal("Build_goods01", PlayerPrefs.GetString("BUILDPOOLDATA#0"));
        Assert.True(Game.Find("Build_goods01").activeSelf);
        Assert.Equal(new[] { "diary01" }, PlayerPrefsX.GetStringArray("GameDiarys"));
        Assert.True(Game.Find("NewBuildPanel").activeSelf);
        Game.Click("NewBuildPanel/Close");
        Player.Wait(0.5f);
        Assert.Equal("diary 01: a day with goods 01", Game.Text("NewBuildDiaryPanel/Root/diary01(Clone)"));

        // Outside a countdown an ad make buys at once and charges the grown price of 1616.
        Game.Click("BuildButton");
        Assert.Equal("1个", Game.Text(Item(0) + "Number"));
        long before = Game.Count;
        Game.Click(Item(0) + "AdMake");
        Assert.Equal("2", PlayerPrefs.GetString("BUILDDATA#goods01"));
        Assert.Equal(before - 1616, Game.Count);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AnAdDuringTheCountdownFinishesTheBuild()
    {
        Game.Start();
        LevelManager.Instance.g_HairBallCount = 5000;
        Game.Click("BuildButton");
        Game.Click(Item(0) + "Bottom/Make");
        // Two seconds into the countdown, the ad completes it within 1.5 s without a second
        // charge, so the count stays at 4000 and the Bottom group shows again.
        Player.Wait(2f);

        Game.Click(Item(0) + "AdMake");
        Player.Wait(1.5f);

        Assert.Equal("1", PlayerPrefs.GetString("BUILDDATA#goods01"));
        Assert.Equal(4000, Game.Count);
        Assert.True(Game.Find(Item(0) + "Bottom").activeSelf);
    }

    [Fact]
    public void AfterARelaunchTheMultiplierCountsTheSavedBuilds()
    {
        // Each launch starts a new scene on the same save file, and PlayerPrefs.Save writes the
        // build so that the second launch reads it back.
        string save = Game.NewSave();
        for (int launch = 0; launch < 2; launch++)
        {
            Game.Start(save: save);
            LevelManager.Instance.g_HairBallCount = 100000;
            Game.Click("BuildButton");
            Game.Click(Item(0) + "AdMake");
            PlayerPrefs.Save();
        }
        File.Delete(save);

        // 1 + (log2(0.5 + 0.035 n) + 1) / 3 with n = 2 saved builds
        Assert.Equal("2", PlayerPrefs.GetString("BUILDDATA#goods01"));
        // The multiplier counts the builds of both launches: log2(0.57) is about -0.811, so 1 +
        // 0.189 / 3 = 1.0630.
        Assert.Equal(1.0630, PlayerPrefs.GetFloat("BUILDMULTIPLE#goods01"), 4);
    }

    [Fact]
    public void PriceGrowsByTheGrowthValueTimesOnePointZeroOneAndIsDividedByGoods05And08()
    {
        Game.Start();
        LevelManager.Instance.g_HairBallCount = 100000;
        Game.Click("BuildButton");
        // The price goes 1000, 1616, 2238, and each ad make charges the price that the row showed
        // before it.
        Assert.Equal("1,000", Price(0));

        Game.Click(Item(0) + "AdMake");
        Assert.Equal(99000, Game.Count);
        Assert.Equal("1,616", Price(0));
        Game.Click(Item(0) + "AdMake");
        Assert.Equal(99000 - 1616, Game.Count);
        Assert.Equal("2,238", Price(0));

        // The goods05 and goods08 multipliers are stored as negative values and divide the price;
        // reopening the menu shows the reduced price.
        PlayerPrefs.SetFloat("BUILDMULTIPLE#goods05", -1.25f);
        PlayerPrefs.SetFloat("BUILDMULTIPLE#goods08", -2f);
        Game.Click("BuildButton");
        // (long)(2238.16 / 1.25) = 1790, then / 2
        Assert.Equal("895", Price(0));
        long before = Game.Count;
        Game.Click(Item(0) + "AdMake");
        Assert.Equal(before - 895, Game.Count);
    }

    [Fact]
    public void GoodsMultipliersFollowTheirFormulasShowInTheDataViewAndGoods03LowersCatPrices()
    {
        Game.Start();
        LevelManager.Instance.g_HairBallCount = 1000000;
        Game.Click("BuildButton");

        // For n = 1, log2(0.535) is about -0.902, so 1 + 0.098 / 3 = 1.0325.
        Game.Click(Item(0) + "AdMake");
        // 1 + (log2(0.5 + 0.035 n) + 1) / 3 with n = 1, then n = 2
        Assert.Equal(1.0325, PlayerPrefs.GetFloat("BUILDMULTIPLE#goods01"), 4);
        Game.Click(Item(0) + "AdMake");
        Assert.Equal(1.0630, PlayerPrefs.GetFloat("BUILDMULTIPLE#goods01"), 4);
        // Row 2 holds goods03, as its data text below shows, and one build there gives n = 1.
        Game.Click(Item(1) + "AdMake");
        Game.Click(Item(2) + "AdMake");
        // -(1 + (log2(0.535) + 1) / 12)
        Assert.Equal(-1.0081, PlayerPrefs.GetFloat("BUILDMULTIPLE#goods03"), 4);

        // The data view shows the multiplier minus 1 as a percentage with two decimals and keeps
        // the sign of the stored value: 1.0630 gives +6.30 %, -1.0081 gives -0.81 %.
        Game.Click("BuildPanel/DataButton");
        Assert.Equal("goods 01 bonus\n+6.30 %", Game.Text(Item(0) + "Data/Text"));
        Assert.Equal("goods 03 bonus\n-0.81 %", Game.Text(Item(2) + "Data/Text"));
        // Cat prices are divided by the goods03 multiplier and truncated, so 991.96 shows as 991.
        Game.Click("CatButton");
        // 1000 / 1.0081
        Assert.Equal("991", Game.Text("CatMenuItem(Clone)[1]/Button/Price"));
    }

    [Fact]
    public void BuildRowsMoreThanOnePastTheLastFirstBuildAreLockedWithAHiddenPrice()
    {
        Game.Start();
        LevelManager.Instance.g_HairBallCount = 1000000;
        Game.Click("BuildButton");
        // Before any build only row 0 can be made, and row 1 hides its price.
        Assert.True(Make(0).interactable);
        Assert.False(Make(1).interactable);
        Assert.Equal("？？？？", Price(1));

        Game.Click(Item(0) + "AdMake");

        // The first build of row 0 moves the unlock index to 1, which opens row 1 at 4,000 while
        // row 2 stays locked.
        Assert.Equal(1, PlayerPrefs.GetInt("BuildMenuUnlockIndex"));
        Assert.True(Make(1).interactable);
        Assert.Equal("4,000", Price(1));
        Assert.False(Make(2).interactable);
        Assert.Equal("？？？？", Price(2));
    }

    [Fact]
    public void TheMaxBuildLevelLocksBothButtons()
    {
        Game.Start();
        // Level 9 is saved before the menu opens, so the single ad make reaches the top level of
        // 10.
        PlayerPrefs.SetString("BUILDDATA#goods01", "9");
        LevelManager.Instance.g_HairBallCount = 1000000;
        Game.Click("BuildButton");

        Game.Click(Item(0) + "AdMake");

        Assert.Equal("10个", Game.Text(Item(0) + "Number"));
        Assert.False(Make(0).interactable);
        Assert.False(Game.Find(Item(0) + "AdMake").GetComponent<Button>().interactable);
        // The Make button's target graphic also switches to the off sprite.
        Assert.Equal("build_button_off", Make(0).targetGraphic.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void RoomLayoutPicksDeletesAndKeepsItemsPerSlotAndAnAdObtainsARoom()
    {
        Game.Start();
        PlayerPrefs.SetString("BUILDDATA#goods01", "1");
        // goods01 is saved at level 1 so its icon can be picked; opening the layout panel hides
        // the function menu.
        Game.Click("OtherButton");
        Game.Click("RoomButton");
        Assert.False(Game.Find("FunctionMenu").activeSelf);

        // The ad obtains room1 for good, saves HasAdGetBuildroom1 as True and hides its own
        // button.
        Game.Click("room1/AdButton");
        Assert.Equal("True", PlayerPrefs.GetString("HasAdGetBuildroom1"));
        Assert.False(Game.Find("room1/AdButton").activeSelf);
        // room1 is picked before any slot is chosen; after that, each icon fills the slot selected
        // just before it, so window2 goes to slot 9 and goods01 to slot 0.
        Game.Click("room1/Icon");
        Game.Click("Slots/9");
        Game.Click("window2/Icon");
        Game.Click("Slots/0");
        // goods11 has no saved build, and a click on its icon does not run.
        Assert.False(Player.Click(Game.Find("goods11/Icon")));
        Game.Click("goods01/Icon");
        Player.Wait(1f);
        Assert.True(Game.Find("Build_goods01").activeSelf);
        // A delete hides the placed object once its 1 s shrink has ended.
        Game.Click("0/BuildSettingItem_Delete");
        Player.Wait(1f);
        Assert.False(Game.Find("Build_goods01").activeSelf);
        Game.Click("goods01/Icon");
        // Picked again while it still shrinks away, it stays.
        Game.Click("0/BuildSettingItem_Delete");
        Game.Click("goods01/Icon");
        // Sure closes the panel, brings back the function menu, keeps the current cat 00 and saves
        // the new room, window and slot 0.
        Game.Click("BuildSettingPanel/Sure");
        Player.Wait(1f);

        Assert.False(Game.Find("BuildSettingPanel").activeSelf);
        Assert.True(Game.Find("FunctionMenu").activeSelf);
        Assert.Equal("00", CatController.Instance.name);
        Assert.Equal("room_1", Game.Find("BuildObjectPool/Room").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("window_2", Game.Find("BuildObjectPool/Window").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Game.Find("Build_goods01").activeSelf);
        Assert.Equal("Build_goods01", PlayerPrefs.GetString("BUILDPOOLDATA#0"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void RoomLayoutCancelRestoresEverySlotAndTheScene()
    {
        Game.Start();
        PlayerPrefs.SetString("BUILDDATA#goods01", "1");
        PlayerPrefs.SetString("BUILDDATA#goods10", "1");
        PlayerPrefs.SetString("BUILDPOOLDATA#1", "Build_goods02");
        // Snapshot of all 12 pool slots, with none standing for an empty slot, to compare after
        // Cancel.
        string[] saved = new string[12];
        for (int i = 0; i < 12; i++)
        {
            saved[i] = PlayerPrefs.GetString("BUILDPOOLDATA#" + i, "none");
        }
        Game.Click("OtherButton");
        Game.Click("RoomButton");

        Game.Click("room2/Icon");
        // A bare number selects a slot and a path with a slash picks an icon or deletes; the
        // goods02 saved in slot 1 is deleted and slot 11 takes goods10.
        foreach (string pick in new[] { "0", "goods01/Icon", "1", "1/BuildSettingItem_Delete", "9", "window1/Icon", "11", "goods10/Icon" })
        {
            Game.Click(pick.Contains("/") ? pick : "Slots/" + pick);
        }
        Player.Wait(1f);
        // Cancel puts back every slot, the room_0 and window_0 sprites and the scene objects, so
        // goods02 shows again and the new picks hide.
        Game.Click("BuildSettingPanel/Cancel");
        Player.Wait(1f);

        for (int i = 0; i < 12; i++)
        {
            Assert.Equal(saved[i], PlayerPrefs.GetString("BUILDPOOLDATA#" + i, "none"));
        }
        Assert.Equal("room_0", Game.Find("BuildObjectPool/Room").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("window_0", Game.Find("BuildObjectPool/Window").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Game.Find("Build_goods02").activeSelf);
        Assert.False(Game.Find("Build_goods01").activeSelf);
        Assert.False(Game.Find("Build_goods10").activeSelf);
        Assert.Empty(Player.Errors);
    }
}
