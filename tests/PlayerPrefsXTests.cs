/*
 * Checks the PlayerPrefsX helpers that store vectors and bool, int, float and string arrays in
 * PlayerPrefs. Each test calls Player.Reset(null) before writing, then reads the values back and
 * compares them with what was stored or with the requested defaults.
 */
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
        // A key that was never written reads back as an empty array, not null.
        Assert.Empty(PlayerPrefsX.GetStringArray("Missing"));
    }

    [Fact]
    public void Vector3AndBoolIntFloatArraysRoundTrip()
    {
        Player.Reset(null);
        // Negative and fractional components check that values come through the round trip
        // exactly.
        PlayerPrefsX.SetVector3("Pos", new Vector3(1.5f, -2f, 3.25f));
        PlayerPrefsX.SetBoolArray("Bools", true, false);
        PlayerPrefsX.SetIntArray("Ints", 3, -1, 20);
        PlayerPrefsX.SetFloatArray("Floats", 0.5f, 2f);

        Assert.Equal(new Vector3(1.5f, -2f, 3.25f), PlayerPrefsX.GetVector3("Pos"));
        Assert.Equal(new[] { true, false }, PlayerPrefsX.GetBoolArray("Bools"));
        Assert.Equal(new[] { 3, -1, 20 }, PlayerPrefsX.GetIntArray("Ints"));
        Assert.Equal(new[] { 0.5f, 2f }, PlayerPrefsX.GetFloatArray("Floats"));
    }

    [Fact]
    public void DefaultsFillOnlyMissingKeysAndEmptyArraysAreNotSaved()
    {
        Player.Reset(null);
        PlayerPrefsX.SetIntArray("Ints", 7);

        // The default value and length apply only to missing keys. A stored single 7 is returned
        // as it is, while a missing key gives the default repeated: value 1 and length 3 give 1,
        // 1, 1.
        Assert.Equal(new[] { 7 }, PlayerPrefsX.GetIntArray("Ints", 1, 3));
        Assert.Equal(new[] { 1, 1, 1 }, PlayerPrefsX.GetIntArray("Missing", 1, 3));
        Assert.Equal(new[] { true, true }, PlayerPrefsX.GetBoolArray("Missing", true, 2));
        Assert.Equal(new[] { 0.5f }, PlayerPrefsX.GetFloatArray("Missing", 0.5f, 1));
        Assert.Equal(new[] { "x", "x" }, PlayerPrefsX.GetStringArray("Missing", "x", 2));
        Assert.Equal(Vector3.zero, PlayerPrefsX.GetVector3("Missing"));
        // Setting an array with no elements returns false and creates no key.
        Assert.False(PlayerPrefsX.SetBoolArray("Empty"));
        Assert.False(PlayerPrefsX.SetStringArray("Empty"));
        Assert.False(PlayerPrefs.HasKey("Empty"));
    }
}
