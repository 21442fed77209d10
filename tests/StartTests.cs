/*
 * Checks startup for a new save and a returning one. The first Game.Start creates the save, shows
 * the tutorial and adopts cat 00. A second start on the same save file restores the values written
 * to PlayerPrefs in between.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchMakesASaveShowsTheTutorialAndAdoptsCat00()
    {
        Game.Start();

        Assert.Equal(1, PlayerPrefs.GetInt("GameCreated"));
        Assert.True(Game.Find("TutorialPanel").activeSelf);
        Assert.Equal("00", CatController.Instance.name);
        Assert.Equal("1", PlayerPrefs.GetString("CATDATA#00"));
        Assert.Equal("0", Game.Text("RightTopPanel/HairBallCount"));
    }

    [Fact]
    public void ALaterLaunchRestoresTheCountAndTheCurrentCat()
    {
        // Values are written after the first start, and PlayerPrefs.Save stores them before the
        // second start on the same path reads them back.
        string save = Game.NewSave();
        Game.Start(save: save);
        PlayerPrefs.SetString("CATDATA#03", "1");
        PlayerPrefs.SetString("CurrentUseCatName", "03");
        PlayerPrefs.SetString("CurrentHairBallCount", "12345");
        PlayerPrefs.Save();

        Game.Start(save: save);

        // The restored count is shown with thousands separators, cat 03 becomes current, the
        // tutorial stays hidden and cat 00 keeps its first-launch value.
        Assert.Equal("12,345", Game.Text("RightTopPanel/HairBallCount"));
        Assert.Equal("03", CatController.Instance.name);
        Assert.False(Game.Find("TutorialPanel").activeSelf);
        Assert.Equal("1", PlayerPrefs.GetString("CATDATA#00"));
        Assert.Empty(Player.Errors);
        File.Delete(save);
    }
}
