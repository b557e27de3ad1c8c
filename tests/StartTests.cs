/*
 * Starts the farm on a fresh or a prepared save and checks the opening state, walking, the house,
 * the night and a resumed save through the shared FarmTest helpers. A test that needs a save
 * resets the host and writes PlayerPrefs first, and Start then reads them.
 */
using UnityEngine;
using Xunit;

/// <summary>The start, walking, day and night, the house, save and resume.</summary>
public class StartTests : FarmTest
{
    static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

    [Fact]
    public void AFirstStartPlaysDayZero()
    {
        Start();
        var music = Get<MusicControl>("Music");
        Assert.True(Sun.day);
        Assert.Equal(0, God.dayCount);
        // On a fresh save, two goats and two bales spawn within five seconds, and the general
        // ambient sound is playing.
        Assert.True(Until(() => Count("Goat") == 2 && Count("Hay") == 2, 5));
        Assert.True(music.generalAmbient.isPlaying);
        // Day 0 has no Draft in the mornings' fades: its own cue comes once, 80 + 15 s in.
        Assert.False(Until(() => music.draftSource.isPlaying, 90));
        Assert.True(Until(() => music.draftSource.isPlaying, 10));
    }

    [Fact]
    public void AGroundClickWalksThePlayerThere()
    {
        Start();
        Do("click 3 3", "wait 8");
        Assert.True(Vector3.Distance(Player.transform.position, new Vector3(3, 0, 3)) < 0.1f);
    }

    [Fact]
    public void TheHouseLetsThePlayerInWithTheLightsOnAndOutWithThemOff()
    {
        Start();
        Do("click House");
        // The windows object is turned on once the player is inside, so the test uses it as the
        // sign that the walk-in has finished.
        Assert.True(Until(() => God.windows.activeSelf, 20));
        Assert.True(God.inHouse);
        // A ground click at (0, 0) takes the player out again, and the windows go off.
        Do("wait 1", "click 0 0");
        Assert.True(Until(() => !God.inHouse, 20));
        Assert.False(God.windows.activeSelf);
    }

    [Fact]
    public void AClickElsewhereOrASecondClickOnTheHouseCallsOffTheWalkIn()
    {
        Start();
        // A ground click 0.3 seconds after the house click calls off the walk-in; the player is
        // still outside after the later walk.
        Do("click House", "wait 0.3", "click 0 0", "wait 3", "click -10 7.8", "wait 12");
        Assert.False(God.inHouse);
        // A second click on the house calls off the walk-in in the same way as a ground click.
        Do("click -6 4", "wait 4", "click House", "wait 0.3", "click House", "wait 12");
        Assert.False(God.inHouse);
        Assert.False(God.windows.activeSelf);
    }

    [Fact]
    public void NightSendsGoatsAndPlayerHomeAndTheMorningComesSaved()
    {
        Start();
        Do("click Milk Bucket");
        Assert.True(Until(() => God.hasBucket, 20));
        var goats = GameObject.FindGameObjectsWithTag("Goat");
        Assert.True(Until(() => NightTimeSetter.GetGoatBedTime(), 400));
        Assert.True(Until(() => goats[0].GetComponent<Goat>().disabled && goats[1].GetComponent<Goat>().disabled, 30));
        Assert.True(Until(() => God.inHouse, 60));
        // The player carries the bucket into the night; going into the house drops it, leaving it
        // with no parent.
        Assert.False(God.hasBucket);
        Assert.Null(GameObject.Find("Milk Bucket").transform.parent);
        Assert.True(Until(() => Sun.day, 60));
        // The morning saves day 1 and sets the player's agent speed to 2; the goats are then
        // enabled again.
        Assert.Equal(1, God.dayCount);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsController.dayCount));
        Assert.Equal(2f, Player.GetComponent<UnityEngine.AI.NavMeshAgent>().speed, 3);
        Assert.True(Until(() => !goats[0].GetComponent<Goat>().disabled && !goats[1].GetComponent<Goat>().disabled, 20));
    }

    [Fact]
    public void ASecondStartResumesTheSave()
    {
        // Every count is written before Start, so the resumed farm can be checked against each
        // one: goats, hay, cheese, graves, letters and move speed.
        Host.Reset();
        PlayerPrefs.SetInt(PlayerPrefsController.dayCount, 2);
        PlayerPrefs.SetInt(PlayerPrefsController.goatCount, 3);
        PlayerPrefs.SetInt(PlayerPrefsController.hayCount, 1);
        PlayerPrefs.SetInt(PlayerPrefsController.cheeseCount, 2);
        PlayerPrefs.SetInt(PlayerPrefsController.graveCount, 1);
        PlayerPrefs.SetInt(PlayerPrefsController.lettersCount, 2);
        PlayerPrefs.SetInt(PlayerPrefsController.lettersArray[0], 0);
        PlayerPrefs.SetInt(PlayerPrefsController.lettersArray[1], 1);
        PlayerPrefs.SetFloat(PlayerPrefsController.playerMoveSpeed, 1.5f);
        PlayerPrefs.Save();
        Start();
        Assert.Equal(2, God.dayCount);
        Assert.Equal(1.5f, Player.GetComponent<UnityEngine.AI.NavMeshAgent>().speed, 3);
        Assert.True(Until(() => Count("Goat") == 3 && Count("Hay") == 1 && Count("Cheese") == 2, 5));
        Assert.Equal(1, Get<GraveDigger>("Graves").graveCount);
        Assert.Equal(new[] { 0, 1 }, GameObject.FindGameObjectWithTag("Letter Canvas").GetComponent<Letters>().collectedLetters);
        Assert.True(God.hasLetter);
    }
}
