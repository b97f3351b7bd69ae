/*
 * Plays the game from a fresh Menu in each test and checks what the game scripts produce: scene
 * names, shown objects, texts, button locks, PlayerPrefs values and lines printed by the stubs.
 * Waits run in 1/32-second frames, so the timing assertions sit just either side of the frame
 * where something happens.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each thing the player can do, played from the Menu.</summary>
public class JobTests : Play
{
    [Fact]
    public void PlayShowsLoadingThenGarage()
    {
        NewGame(new[] { "click Play" });
        // Checked before any frame runs, so the scene is still Menu.
        Assert.True(Shown("Loading"));
        Do("wait 1");
        Assert.Equal("Garage", Engine.Scene);
    }

    [Fact]
    public void MoreGamesAndPrivacyOpenTheirPages()
    {
        // In the stub both buttons only print "opens" and the address, so the report carries the
        // line.
        Assert.Contains("opens https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en", NewGame(new[] { "click More Games" }));
        Assert.Contains("opens http://studio-privacy.example/", Do("click Privacy"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        NewGame(new[] { "click Quit" });
        Assert.True(Engine.Quitted);
    }

    [Fact]
    public void EachScreenShowsOneInterstitialAVisit()
    {
        // Each newly loaded scene shows one ad, and a further second shows none; Watch, Pause and
        // the results after a crash each show a Unity video.
        Assert.Contains("AdMob interstitial shown", NewGame());
        Assert.DoesNotContain("shown", Do("wait 1"));
        Assert.Contains("Chartboost interstitial shown", Do(ToGarage));
        Assert.DoesNotContain("shown", Do("wait 1"));
        Assert.Contains("Unity Ads video shown", Do("click Watch"));
        Assert.Contains("AdMob interstitial shown", Do("click Next", "wait 1"));
        Assert.DoesNotContain("shown", Do("wait 1"));
        Assert.Contains("Unity Ads video shown", Do("click Episode1", "wait 1", "click Pause"));
        Assert.Contains("Unity Ads video shown", Do("click Continue", "enter LimitOut Underside", "wait 1"));
        Assert.DoesNotContain("shown", Do("wait 1"));
    }

    [Fact]
    public void GaragePricesAndSteps()
    {
        NewGame(ToGarage);
        // A fresh garage stores 3000 as the price of vehicles 1 and 2, shows no price for the
        // starting vehicle and leaves Next open.
        Assert.Equal(3000, PlayerPrefs.GetInt("CostAutoMobile1"));
        Assert.Equal(3000, PlayerPrefs.GetInt("CostAutoMobile2"));
        Assert.Equal("", Text("Price"));
        Assert.True(Open("Next"));
        Assert.False(Shown("Buy"));
        Do("click P");
        // Contains checks only that the vehicle is among the listed active children.
        Assert.Contains("_Container shows AutoMobile0", Do("click N"));
        Assert.Equal("3000", Text("Price"));
        Assert.True(Shown("Buy"));
        Assert.False(Open("Next"));
        Assert.Contains("_Container shows AutoMobile2", Do("click N", "click N"));
        Assert.Contains("_Container shows AutoMobile1", Do("click P"));
    }

    [Fact]
    public void BuyTakesThePriceOrDoesNothing()
    {
        NewGame(ToGarage, new[] { "click N", "click Buy" });
        Assert.True(Shown("Buy"));
        Assert.Equal(0, PlayerPrefs.GetInt("AutoMobile11"));
        // Seven Watches earn 3500; buying at 3000 leaves 500 and sets AutoMobile11 to 1, which
        // hides Buy and reopens Next.
        Do(Enumerable.Repeat("click Watch", 7).Append("click Buy").ToArray());
        Assert.Equal(500, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal("500", Text("TotalEarning"));
        Assert.Equal(1, PlayerPrefs.GetInt("AutoMobile11"));
        Assert.False(Shown("Buy"));
        Assert.True(Open("Next"));
    }

    [Fact]
    public void WatchAddsFiveHundred()
    {
        NewGame(ToGarage, new[] { "click Watch" });
        Assert.Equal(500, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal("500", Text("TotalEarning"));
    }

    [Fact]
    public void NextKeepsTheVehicleBackGoesToMenu()
    {
        // Six Watches make exactly 3000, the price of vehicle 1; Next then stores Auto = 1 and
        // loads EpisodeSelection.
        NewGame(ToGarage, Enumerable.Repeat("click Watch", 6).ToArray(), new[] { "click N", "click Buy", "click Next", "wait 1" });
        Assert.Equal(1, PlayerPrefs.GetInt("Auto"));
        Assert.Equal("EpisodeSelection", Engine.Scene);
        NewGame(ToGarage, new[] { "click Back", "wait 1" });
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void EpisodeSelection()
    {
        NewGame(ToSelection);
        Assert.True(Open("Episode1"));
        Assert.False(Open("Episode2"));
        Do("click Episode1", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentEpisode"));
        Assert.Equal("Episode1", Engine.Scene);
        NewGame(ToSelection, new[] { "click Back", "wait 1" });
        Assert.Equal("Garage", Engine.Scene);
    }

    [Fact]
    public void EpisodeStart()
    {
        NewGame(ToEpisode);
        // The car must stand on one of the five spawn points, x = -80 to 80.
        var spawns = Enumerable.Range(0, 5).Select(i => Find<Transform>("Spawn" + i).position);
        Assert.Contains(Car.transform.position, spawns);
        var stop = Assert.Single(ActiveStops("_Pickup_Stops"));
        var arrow = Object.FindObjectOfType<LookTar>().transform;
        Assert.Same(stop.GetChild(3), arrow.GetComponent<LookTar>()._Tar);
        var toStop = stop.GetChild(3).position - arrow.position;
        var pointing = arrow.rotation * Vector3.forward;
        // A horizontal cross product of zero, to two decimals, means arrow and stop are in line;
        // the positive dot product means the arrow points toward the stop rather than away.
        Assert.Equal(0f, pointing.x * toStop.z - pointing.z * toStop.x, 2);
        Assert.True(pointing.x * toStop.x + pointing.z * toStop.z > 0);
        // The timer has already counted down during the frames since the episode loaded.
        Assert.True(TimeLeft < 60f);
    }

    [Fact]
    public void PickUpBoardsThePassengerThenSetsADrop()
    {
        NewGame(ToEpisode, new[] { "enter Parking Passenger" });
        var stop = Assert.Single(ActiveStops("_Pickup_Stops"));
        Assert.False(stop.GetChild(2).gameObject.activeSelf);
        float time = TimeLeft;
        Do("enter Parking Underside");
        var body = Car.GetComponent<Rigidbody>();
        Assert.True(body.isKinematic);
        // Arriving with the Underside adds exactly 80 seconds and holds the vehicle kinematic.
        Assert.Equal(time + 80f, TimeLeft);
        var passenger = stop.GetChild(2);
        var start = passenger.position;
        Do("wait 4");
        // The passenger is still moving at four seconds while the car is held. By five the car is
        // released, 500 is earned, and one drop stop is active with the arrow on its child 5.
        Assert.NotEqual(start, passenger.position);
        Assert.True(body.isKinematic);
        Do("wait 1");
        Assert.False(body.isKinematic);
        Assert.Equal(500, PlayerPrefs.GetInt("TotalEarning"));
        var drop = Assert.Single(ActiveStops("_Drop_Stops"));
        Assert.Same(drop.GetChild(5), Object.FindObjectOfType<LookTar>()._Tar);
    }

    [Fact]
    public void DropCompletesTheEpisode()
    {
        // "wait 8.9" runs 285 frames (284/32 = 8.875 is the last t below 8.9) and the episode is
        // still on; the next 0.1, 4 frames, loads GameOver.
        NewGame(ToEpisode, PickUp, new[] { "enter ParkingDrop Underside", "wait 8.9" });
        Assert.Equal("Episode1", Engine.Scene);
        Do("wait 0.1");
        Assert.Equal("GameOver", Engine.Scene);
        Assert.True(Shown("Episode Completed"));
        Assert.False(Shown("Episode Failed"));
        Assert.Equal("500", Text("Earning"));
    }

    [Fact]
    public void CrashFails()
    {
        NewGame(ToEpisode, PickUp, new[] { "enter LimitOut Underside", "wait 0.1" });
        Assert.True(Shown("Episode Failed"));
        Assert.False(Shown("Episode Completed"));
        // A crash shows 0 as the episode's earning even after a pickup.
        Assert.Equal("0", Text("Earning"));
    }

    [Fact]
    public void TimeOutFails()
    {
        // After 58 seconds the scene is still Episode1; the 36 frames (1.125 s) of "wait 1.1" run
        // the timer out.
        NewGame(ToEpisode, new[] { "wait 58" });
        Assert.Equal("Episode1", Engine.Scene);
        Do("wait 1.1");
        Assert.True(Shown("Episode Failed"));
    }

    [Fact]
    public void Pause()
    {
        NewGame(ToEpisode, new[] { "click Pause" });
        Assert.True(Shown("Pause Screen"));
        float time = TimeLeft;
        Do("wait 5");
        // While paused, five seconds of frames leave the timer unchanged.
        Assert.Equal(time, TimeLeft);
        Do("click Continue", "wait 1");
        Assert.False(Shown("Pause Screen"));
        Assert.True(TimeLeft < time);
        Do("click Pause", "click Restart", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        // Restart from pause reloads with timeScale back at 1; four frames of 1/32 s keep the
        // timer between 59.5 and 60.
        Assert.InRange(TimeLeft, 59.5f, 60f);
        Do("click Pause", "click Menu", "wait 0.1");
        Assert.Equal("Menu", Engine.Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ResultsUnlockAndLeadOn()
    {
        NewGame(ToEpisode, PickUp, DropOff);
        // Completing episode 1 stores 2 unlocked episodes and opens the results' Next button.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedEpisodes"));
        Assert.True(Open("Next"));
        Do("click Next", "wait 0.1");
        // Next reloads the scene named Episode1 and raises CurrentEpisode to 2; Restart keeps
        // both.
        Assert.Equal("Episode1", Engine.Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentEpisode"));
        Do(PickUp.Concat(DropOff).Append("click Restart").Append("wait 0.1").ToArray());
        Assert.Equal("Episode1", Engine.Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentEpisode"));
        Do(PickUp.Concat(DropOff).Append("click Menu").Append("wait 0.1").ToArray());
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void VehicleBrowser()
    {
        NewGame(ToGarage, new[] { "click Browser P" });
        // The browser opens on AutoMobile0; P then N is expected to show AutoMobile1, priced 3000.
        Assert.Contains("Browser_Container shows AutoMobile1", Do("click Browser N"));
        Assert.Equal("3000", Text("Browser Price"));
        Assert.Contains("Browser_Container shows AutoMobile2", Do("click Browser N", "click Browser N"));
        Assert.Contains("Browser_Container shows AutoMobile0", Do("click Browser P", "click Browser P"));
        // The first vehicle is priced 0 with Browser Next open; from it, one N and Next store Auto
        // = 1.
        Assert.Equal("0", Text("Browser Price"));
        Assert.True(Open("Browser Next"));
        Do("click Browser N", "click Browser Next", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Auto"));
        Assert.Equal("EpisodeSelection", Engine.Scene);
    }
}
