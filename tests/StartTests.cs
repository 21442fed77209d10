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
}
