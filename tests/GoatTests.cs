/*
 * Drives the farm's goats through typed commands and checks the scene afterwards: positions,
 * bubble sprites, goat fields and helper texts. Most tests begin with StartWithGoats, which waits
 * for two tagged goats and warps them to fixed spots. Tests that need a different save call
 * Host.Reset and write PlayerPrefs keys before that. Fields such as milk and hunger are set
 * directly between commands, so a case happens at once instead of after a long wait. All state
 * lives in the shared scene and the save, which the base class's Dispose resets after each test.
 */
using System.Linq;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Goats: call, pet, milk, hunger and hay, death and burial.</summary>
public class GoatTests : FarmTest
{
    /// <summary>
    /// Looks the goats up by tag on every call, so goats spawned or destroyed since the last call
    /// are counted; the array can be empty, and its order is the one FindGameObjectsWithTag
    /// returns.
    /// </summary>
    static Goat[] Goats() { return GameObject.FindGameObjectsWithTag("Goat").Select(g => g.GetComponent<Goat>()).ToArray(); }

    /// <summary>Starts the farm, waits for its two goats and puts the first (the one "click Goat(Clone)"
    /// finds) beside the player, the second far off.</summary>
    static Goat[] StartWithGoats()
    {
        Start();
        // The goats need frames to spawn, so up to three seconds of frames run until exactly two
        // exist; a save that spawns another number fails here.
        Assert.True(Until(() => Goats().Length == 2, 3));
        Do("wait 0.5");
        // Goats() is called again after the wait instead of reusing an earlier array, so the warps
        // act on the goats that exist now.
        var goats = Goats();
        // An offset of (3, 0, 0) keeps the walk to this goat short; the pet and milk tests expect
        // the player to be beside it after a three-second wait.
        Put(goats[0], Player.transform.position + new Vector3(3, 0, 0));
        // The second goat starts at a fixed world point apart from the first, so the call test can
        // check that a goat outside the call's reach stays away.
        Put(goats[1], new Vector3(6, 0, -2));
        return goats;
    }

    /// <summary>
    /// Moves the goat with NavMeshAgent.Warp rather than by setting transform.position, so the
    /// agent's own position moves with it and its next path starts from the new spot.
    /// </summary>
    static void Put(Goat goat, Vector3 at) { goat.GetComponent<NavMeshAgent>().Warp(at); }

    static float Apart(Component a, GameObject b) { return Vector3.Distance(a.transform.position, b.transform.position); }

    /// <summary>
    /// Transform.Find looks only among the direct children, by name; if the bubble is missing it
    /// returns null and the GetComponent call throws, which fails the test.
    /// </summary>
    static bool Up(Component goat, string bubble) { return goat.transform.Find(bubble).GetComponent<SpriteRenderer>().enabled; }

    static Hay[] Bales() { return GameObject.FindGameObjectsWithTag("Hay").Select(h => h.GetComponent<Hay>()).ToArray(); }

    [Fact]
    public void CallGoatsBringsTheGoatsWithinSevenUnits()
    {
        var goats = StartWithGoats();
        // The player is clicked first so that its bubble opens, and the 0.2-second wait lets it
        // appear before the Call Goats Button is clicked; the five seconds that follow give the
        // near goat time to walk over.
        Do("click Player", "wait 0.2", "click Call Goats Button", "wait 5");
        // The near goat ends within 1.1 units of the player, while the far one stays beyond seven;
        // after the press, the player's call bubble is closed.
        Assert.True(Apart(goats[0], Player) <= 1.1f);
        Assert.True(Apart(goats[1], Player) > 7);
        Assert.False(Up(Player.transform, "Call Goats Bubble"));
    }

    [Fact]
    public void CallGoatsAtGoatBedtimeSendsThemToTheGoatHouse()
    {
        var goats = StartWithGoats();
        // The second goat is moved to (7, 0, 7) before the call, and it is the goat watched until
        // it is disabled in the goat house.
        Put(goats[1], new Vector3(7, 0, 7));
        // The static goatbedTime flag is set directly, so the call takes its bedtime branch
        // without running the clock to night.
        NightTimeSetter.goatbedTime = true;
        Do("click Player", "wait 0.2", "click Call Goats Button");
        Assert.True(Until(() => goats[1].disabled, 5));
        // A goat that has gone in has its CapsuleCollider turned off, and the near goat is not
        // drawn to the player: it ends more than two units away.
        Assert.False(goats[1].GetComponent<CapsuleCollider>().enabled);
        Assert.True(Apart(goats[0], Player) > 2);
    }

    [Fact]
    public void PettingRaisesMilkBy25UpTo150()
    {
        var goat = StartWithGoats()[0];
        Do("click Goat(Clone)", "wait 3");
        Assert.True(Up(goat, "Pet Bubble"));
        Assert.True(Apart(goat, Player) < 1);
        // Milk is set only after the pet bubble is up, so the value the pet starts from is known.
        goat.milk = 10;
        Do("click Pet Button", "wait 1");
        Assert.True(goat.petting);
        // While the pet lasts, the goat's LookAtIK target is the LocationTargetIdentifier found
        // under the player with GetComponentInChildren.
        Assert.Equal(Player.GetComponentInChildren<LocationTargetIdentifier>().transform, goat.GetComponent<LookAtIK>().solver.target);
        Assert.True(Until(() => !goat.petting, 5));
        // A pet adds 25: 10 + 25 = 35, with a 0.1 margin above that.
        Assert.InRange(goat.milk, 35, 35.1f);
        // Once the pet is over, the player's NavMeshAgent is no longer stopped, so the player can
        // walk again.
        Assert.False(Player.GetComponent<NavMeshAgent>().isStopped);

        goat.milk = 140;
        Do("click Goat(Clone)", "wait 1", "click Pet Button");
        Assert.True(Until(() => !goat.petting, 6));
        // From 140, a pet would give 165, but milk is capped, so the goat ends at exactly 150.
        Assert.Equal(150, goat.milk);
    }

    [Fact]
    public void AClickElsewhereGivesUpThePetAndThePlayerWalksOn()
    {
        var goat = StartWithGoats()[0];
        Do("click Goat(Clone)", "wait 3");
        Assert.True(Up(goat, "Pet Bubble"));
        // Clicking the Milk Bucket while the pet bubble is up closes the bubble, and the player
        // walks on and picks up the bucket.
        Do("click Milk Bucket", "wait 1");
        Assert.False(Up(goat, "Pet Bubble"));
        Assert.True(Until(() => God.hasBucket, 10));
    }

    [Fact]
    public void MilkingDrainsTheGoatIntoTheBucket()
    {
        var goat = StartWithGoats()[0];
        Do("click Milk Bucket");
        Assert.True(Until(() => God.hasBucket, 6));
        Do("wait 1");
        // The player has walked to the bucket, so the goat is warped again, three units from the
        // player's new position.
        Put(goat, Player.transform.position + new Vector3(3, 0, 0));
        // 100 is the smallest amount of milk the refusal test lets through; at 99 the goat is
        // refused.
        goat.milk = 100;
        goat.milkProductionFactor = 25;
        Do("click Goat(Clone)", "wait 3");
        Assert.True(Up(goat, "Milk Bubble"));
        Do("click Milk Button", "wait 1");
        Assert.True(God.milking);
        var bar = GameObject.Find("ProgressBar");
        // The progress bar's CanvasGroup is fully shown while milking and goes back to alpha 0
        // when milking ends.
        Assert.Equal(1, bar.GetComponent<CanvasGroup>().alpha);
        Assert.True(Until(() => !God.milking, 6));
        Assert.Equal(0, goat.milk);
        // All 100 units go into the bucket; the range up to 106 lets slightly more than 100
        // arrive.
        Assert.InRange(God.milkCollected, 100, 106);
        Assert.Equal(0, bar.GetComponent<CanvasGroup>().alpha);
        var bucket = GameObject.FindGameObjectWithTag("Milk Bucket").GetComponent<MilkBucket>();
        // Once milking is over, the bucket's milk mesh is visible and the player no longer holds
        // the bucket.
        Assert.True(bucket.milk.GetComponent<MeshRenderer>().enabled);
        Assert.False(God.hasBucket);

        Do("click Milk Bucket");
        Assert.True(Until(() => God.hasBucket, 3));
        // After picking up the full bucket, a second click on it puts it down: hasBucket turns
        // false and the bucket has no parent.
        Do("wait 1", "click Milk Bucket", "wait 0.5");
        Assert.False(God.hasBucket);
        Assert.Null(bucket.transform.parent);
    }

    [Fact]
    public void MilkingIsRefusedBelow100OrWhenHungryAndAClickBreaksItOff()
    {
        var goats = StartWithGoats();
        var goat = goats[0];
        Do("click Milk Bucket");
        Assert.True(Until(() => God.hasBucket, 6));
        Do("wait 1");
        Vector3 at = Player.transform.position;
        Put(goat, at + new Vector3(3, 0, 0));
        goat.milk = 99;
        Do("click Goat(Clone)", "wait 2");
        Assert.Contains("Goat not ready to be milked yet", Farm.HelperTexts);
        // At 99 milk the goat is refused with a helper text, and the player does not move, so its
        // position still equals the one saved before the click.
        Assert.Equal(at, Player.transform.position);
        Put(goats[1], at + new Vector3(0, 0, -3));
        // The second goat has enough milk but a hunger of 95, so it gets the hunger refusal
        // instead of the milk one.
        goats[1].milk = 150;
        goats[1].hunger = 95;
        // The second click waits until HelperText.timedLerp is false, after the first message's
        // timed display.
        Assert.True(Until(() => !Get<HelperText>("Helper Text").timedLerp, 10));
        Do("click Goat(Clone) 2", "wait 1");
        Assert.Contains("Should let the goat eat first...", Farm.HelperTexts);

        goat.milk = 150;
        // A ground click at (0, 0) two seconds into milking breaks it off: milking stops, the goat
        // is drained only partly (to between 100 and 145 of its 150), and the bar is hidden.
        Do("click Goat(Clone)", "wait 3", "click Milk Button", "wait 2", "click 0 0", "wait 1");
        Assert.False(God.milking);
        Assert.InRange(goat.milk, 100, 145);
        Assert.Equal(0, GameObject.Find("ProgressBar").GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void AHungryGoatEatsTheNearestHayAndTheNextWhenTheBaleIsGone()
    {
        var goat = StartWithGoats()[0];
        Assert.True(Until(() => Bales().Length == 2, 2));
        var bales = Bales();
        // The second bale is put near the goat's spot at (4, 0, 1) and given only 6 hay, so it is
        // the nearest bale and the goat eats it empty.
        bales[1].transform.position = new Vector3(5, 0, -1);
        bales[1].amountLeft = 6;
        Put(goat, new Vector3(4, 0, 1));
        goat.hunger = 120;
        Do("wait 0.5");
        Assert.True(goat.hungry);
        Assert.True(Up(goat, "Hunger Bubble"));
        // The empty bale is destroyed, which Unity's overloaded == reports as null; the other bale
        // is still at 100.
        Assert.True(Until(() => bales[1] == null, 10));
        Assert.Equal(100, bales[0].amountLeft);
        Assert.Single(Bales());
        Assert.True(Until(() => goat.hunger == 0, 30));
        // The goat then moves to the other bale and eats 10 to 50 of it before hunger reaches 0.
        Assert.InRange(bales[0].amountLeft, 50, 90);
        // A bale's x scale tracks amountLeft / 100; for example, 70 left gives a scale of 0.7, to
        // two places.
        Assert.Equal(bales[0].amountLeft / 100, bales[0].transform.localScale.x, 2);
        Assert.False(goat.iseating);
        Assert.False(Up(goat, "Hunger Bubble"));
    }

    [Fact]
    public void WithNoHayAHungryGoatWaitsForSomeAndAStarvedOneDies()
    {
        // hayCount 0 is written after a reset and before StartWithGoats, because Start without a
        // day does not reset the host, so it reads this save.
        Host.Reset();
        PlayerPrefs.SetInt(PlayerPrefsController.hayCount, 0);
        PlayerPrefs.Save();
        var goats = StartWithGoats();
        goats[0].hunger = 95;
        // Hunger 95 leaves the first goat looking for hay, while 269 has the second goat dead
        // within three seconds.
        goats[1].hunger = 269;
        Do("wait 3");
        Assert.True(goats[0].islooking);
        Assert.True(goats[1].dead);
        Do("wait 0.5");
        Assert.False(Up(goats[1], "Hunger Bubble"));
        // Spawning one bale through the HaySpawner lets the waiting goat eat, bringing its hunger
        // below 90.
        GameObject.FindGameObjectWithTag("Hay Spawner").GetComponent<HaySpawner>().SpawnHay();
        Assert.True(Until(() => goats[0].hunger < 90, 12));
        // The morning clears the dead goat away; the next comes once, and is saved.
        Assert.True(Until(() => God.dayCount == 2, 900));
        // Five more seconds with the day still at 2 show that the morning came only once, and the
        // saved day matches it.
        Do("wait 5");
        Assert.Equal(2, God.dayCount);
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsController.dayCount));
    }

    [Fact]
    public void AGoatThatTurnsHungryWhileItLooksUpAtTheCallStillWaitsForHay()
    {
        Host.Reset();
        PlayerPrefs.SetInt(PlayerPrefsController.hayCount, 0);
        PlayerPrefs.Save();
        var goat = StartWithGoats()[0];
        goat.hunger = 88.5f;
        // At 88.5 hunger the goat becomes hungry while it is still answering the call; after 14
        // seconds it is hungry and has no LookAtIK target.
        Do("click Player", "wait 0.2", "click Call Goats Button", "wait 14");
        Assert.True(goat.hungry);
        Assert.Null(goat.GetComponent<LookAtIK>().solver.target);
        GameObject.FindGameObjectWithTag("Hay Spawner").GetComponent<HaySpawner>().SpawnHay();
        Assert.True(Until(() => goat.hunger < 90, 12));
    }

    [Fact]
    public void TheLastGoatCannotDie()
    {
        Host.Reset();
        PlayerPrefs.SetInt(PlayerPrefsController.dayCount, 2);
        // With goatCount 1 in a day-2 save, one goat spawns; hunger 270, which kills a goat in the
        // other tests, leaves this one alive.
        PlayerPrefs.SetInt(PlayerPrefsController.goatCount, 1);
        PlayerPrefs.Save();
        Start();
        Assert.True(Until(() => Goats().Length == 1, 3));
        Goats()[0].hunger = 270;
        Do("wait 1");
        Assert.False(Goats()[0].dead);
    }

    [Fact]
    public void ADeadGoatIsBuriedInTheNextFreeGrave()
    {
        var goat = StartWithGoats()[0];
        // Hunger 270 kills the goat within 2.5 seconds; clicking the dead goat then brings up the
        // dig bubble.
        goat.hunger = 270;
        Do("wait 2.5");
        Assert.True(goat.dead);
        Do("click Goat(Clone)", "wait 3");
        Assert.True(Up(goat, "Dig Grave Bubble"));
        Do("click Dig Grave Button");
        var graves = GameObject.Find("Graves").GetComponent<GraveDigger>();
        // Burying destroys the goat object. The grave count becomes 1, one goat is left, and slot
        // 1 holds a grave with the player standing at its Grave Stand.
        Assert.True(Until(() => goat == null, 10));
        Assert.Equal(1, graves.graveCount);
        Assert.Single(Goats());
        var slot = GameObject.Find("Grave Slot 1");
        Assert.True(slot.GetComponent<Grave>().hasGrave);
        Assert.True(Vector3.Distance(Player.transform.position, slot.transform.Find("Grave Stand").position) < 0.1f);
        // interacting clears once the burial is over.
        Assert.True(Until(() => !God.interacting, 5));
    }

    [Fact]
    public void WalkingOffADeadGoatClosesTheDigBubbleUntilItIsClickedAgain()
    {
        var goat = StartWithGoats()[0];
        goat.hunger = 270;
        Do("wait 2.5", "click Goat(Clone)", "wait 3");
        Assert.True(Up(goat, "Dig Grave Bubble"));
        // A ground click at (-8, 0) while the dig bubble is up closes the bubble without starting
        // a burial; a new click on the goat brings it back within eight seconds.
        Do("click -8 0", "wait 2");
        Assert.False(Up(goat, "Dig Grave Bubble"));
        Assert.False(goat.buryCalled);
        Do("click Goat(Clone)");
        Assert.True(Until(() => Up(goat, "Dig Grave Bubble"), 8));
    }
}
