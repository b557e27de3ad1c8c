/*
 * Tests the day-night cycle and the save through the FarmTest harness. Each test calls Start,
 * drives simulated time with Do("wait n") or Until, then reads static state on Sun,
 * NightTimeSetter, God and PlayerPrefs. The save test writes the game, calls Host.Reset, and only
 * then reads the stored keys back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The sun's turn (sunRotate) and the save (PlayerPrefsController.Save).</summary>
public class SunAndSaveTests : FarmTest
{
    [Fact]
    public void RotationClimbsThroughTheDayAndFallsThroughTheNight()
    {
        Start();
        var seen = new List<float>();
        // Takes one sample per simulated second for 290 seconds, recording the rotation before
        // each wait.
        for (int second = 0; second < 290; second++) { seen.Add(Sun.rotation); Do("wait 1"); }
        int top = seen.IndexOf(System.Linq.Enumerable.Max(seen));
        Assert.True(seen[top] > 0.999f && top > 60 && top < 250);
        // The rotation must rise strictly up to the peak and fall strictly after it, so a repeated
        // value anywhere fails the test.
        for (int i = 1; i < seen.Count; i++) Assert.True(i <= top ? seen[i] > seen[i - 1] : seen[i] < seen[i - 1]);
        Assert.True(seen[seen.Count - 1] < 0.6f);
        Assert.False(Sun.day);
    }

    [Fact]
    public void MorningBringsTheNextMorningFiringTheNightChecksOnce()
    {
        Start();
        Assert.True(Until(() => !Sun.day, 400));
        int bedTimes = 0, goatBedTimes = 0;
        bool bed = false, goatBed = false;
        Sun.Morning();
        // Counts only false-to-true changes, so a bed flag that stays true across several polls
        // adds one.
        Assert.True(Until(() =>
        {
            if (NightTimeSetter.GetBedTime() && !bed) bedTimes++;
            if (NightTimeSetter.GetGoatBedTime() && !goatBed) goatBedTimes++;
            bed = NightTimeSetter.GetBedTime();
            goatBed = NightTimeSetter.GetGoatBedTime();
            return Sun.day;
        }, 60));
        Assert.Equal(1, bedTimes);
        Assert.Equal(1, goatBedTimes);
        Assert.Equal(1, God.dayCount);
        // After 20 more seconds dayCount must still be 1, so one morning advances the day only
        // once.
        Do("wait 20");
        Assert.Equal(1, God.dayCount);
        Assert.InRange(Sun.rotation, 0.05f, 0.2f);
    }

    [Fact]
    public void SaveWritesTheRunningGame()
    {
        Start();
        Do("wait 10");
        GameObject.FindGameObjectWithTag("Hay Spawner").GetComponent<HaySpawner>().SpawnHay();
        var letters = GameObject.FindGameObjectWithTag("Letter Canvas").GetComponent<Letters>();
        letters.AddLetterToCollection(0);
        letters.AddLetterToCollection(2);
        God.dayCount = 4;
        Player.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 1.5f;
        Get<GoatSpawner>("Goat Spawner").AliveGoatCounter();
        Host.Frame();
        PlayerPrefsController.Save();

        // The reset comes before the reads, so every value must come from PlayerPrefs rather than
        // from live objects.
        Host.Reset();
        Assert.Equal(4, PlayerPrefs.GetInt(PlayerPrefsController.dayCount));
        Assert.Equal(1.5f, PlayerPrefs.GetFloat(PlayerPrefsController.playerMoveSpeed));
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsController.goatCount));
        Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefsController.hayCount));
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsController.cheeseCount));
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsController.graveCount));
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsController.lettersCount));
        // Letters 0 and 2 were added in that order, so slot 1 is expected to hold 2.
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsController.lettersArray[1]));
    }
}
