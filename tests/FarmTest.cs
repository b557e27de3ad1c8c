using System;
using System.IO;
using UnityEngine;
using Xunit;

// The farm lives in the engine stand-in's one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the farm that example/ builds, on a save file of its own, and drives it with the same
/// commands that the start reads (click NAME, click X Z, key K, wait S).
/// </summary>
public abstract class FarmTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "farm-test-" + Guid.NewGuid().ToString("N") + ".txt");

    protected FarmTest()
    {
        Environment.SetEnvironmentVariable("FARM_PREFS", prefs);
        Farm.Output = s => { };
    }

    public void Dispose()
    {
        Host.Reset();
        File.Delete(prefs);
    }

    /// <summary>Starts the farm as the start does; with a day, on a save of that day.</summary>
    protected static void Start(int savedDay = -1)
    {
        if (savedDay >= 0)
        {
            Host.Reset();
            PlayerPrefs.SetInt(PlayerPrefsController.dayCount, savedDay);
            PlayerPrefs.Save();
        }
        Farm.Build();
        Host.Frame();
    }

    /// <summary>Runs typed commands, each of which must be understood.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Assert.True(Farm.Command(c), c);
    }

    /// <summary>Runs frames until the condition holds; false if it still fails after that long.</summary>
    protected static bool Until(Func<bool> condition, float seconds)
    {
        float end = Time.time + seconds;
        while (!condition())
        {
            if (Time.time >= end) return false;
            Host.Frame();
        }
        return true;
    }

    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static GameManager God { get { return Get<GameManager>("God"); } }
    protected static sunRotate Sun { get { return Get<sunRotate>("Sun Pivot"); } }
    protected static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
}
