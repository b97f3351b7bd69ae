/*
 * Checks game rules by running scripted clicks, waits and trigger entries, then reading
 * PlayerPrefs and scene state. Unlocked starts a new game, stores the unlocked episode count and
 * goes to episode selection, so each theory begins from a known save.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the player's actions rest on.</summary>
public class RuleTests : Play
{
    /// <summary>A saved game with this many episodes unlocked, at the episode selection.</summary>
    private static void Unlocked(int episodes)
    {
        NewGame();
        PlayerPrefs.SetInt("UnlockedEpisodes", episodes);
        Do(ToSelection);
    }

    [Theory]
    [InlineData("Episode12", 12)]
    [InlineData("Episode20", 20)]
    public void EpisodeNumberComesFromTheButtonsName(string button, int episode)
    {
        Unlocked(20);
        Do("click " + button, "wait 0.1");
        // The episode comes from the button's name: Episode12 gives 12.
        Assert.Equal(episode, PlayerPrefs.GetInt("CurrentEpisode"));
    }

    /// <summary>A replay opens Next without unlocking; nothing unlocks past 20.</summary>
    [Theory]
    [InlineData(3, "Episode1", true)]
    [InlineData(20, "Episode20", false)]
    public void OnlyTheHighestUnlockedEpisodeUnlocksAnother(int unlocked, string button, bool nextOpen)
    {
        Unlocked(unlocked);
        Do("click " + button, "wait 1");
        Do(PickUp);
        Do(DropOff);
        // The unlocked count stays the same in both cases: a replay of Episode1 keeps 3, and
        // finishing Episode20 keeps 20.
        Assert.Equal(unlocked, PlayerPrefs.GetInt("UnlockedEpisodes"));
        Assert.Equal(nextOpen, Open("Next"));
    }

    [Fact]
    public void PricesAreSeededOnTheFirstLaunchOnly()
    {
        NewGame(ToGarage, new[] { "click Back", "wait 1" }, ToGarage);
        // The seeded 3000 survives the second garage visit, while CostAutoMobile0 reads 0.
        Assert.Equal(3000, PlayerPrefs.GetInt("CostAutoMobile1"));
        Assert.Equal(0, PlayerPrefs.GetInt("CostAutoMobile0"));
    }

    [Fact]
    public void TriggersReactOnlyToTheirTagsAndOnlyOnce()
    {
        NewGame(ToEpisode, new[] { "enter LimitOut Passenger", "wait 0.1" });
        // A LimitOut entry tagged Passenger leaves the game in Episode1.
        Assert.Equal("Episode1", Engine.Scene);
        float time = TimeLeft;
        Do("enter Parking Underside", "enter Parking Underside");
        // Two entries tagged Underside raise the time left by 80 in total.
        Assert.Equal(time + 80f, TimeLeft);
    }
}
