using UnityEngine;
using Xunit;

public class PlayerPrefsXTests
{
    [Fact]
    public void StringArraysRoundTripAndAMissingKeyIsEmpty()
    {
        Player.Reset(null);
        PlayerPrefsX.SetStringArray("GameDiarys", "diary01", "diary02");

        Assert.Equal(new[] { "diary01", "diary02" }, PlayerPrefsX.GetStringArray("GameDiarys"));
        Assert.Empty(PlayerPrefsX.GetStringArray("Missing"));
    }
}
