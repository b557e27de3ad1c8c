/*
 * Xunit facts on the FarmTest base that check carrying, the well, watering can and tomato plant,
 * the gate, the stick and the shrine. Every fact calls Start() first, then passes scripts of
 * "click …" and "wait …" strings to Do and asserts on the shared God flags, the Player transform
 * and components found by object name. The static helpers look objects up again on each call, so
 * they read the scene as it is at that moment. Several facts capture a component first (the can's
 * water, the gate Animator, the Stick) and compare it after later steps.
 */
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

/// <summary>
/// Carrying (GameManager.DelayedDropObjects, InteractionControl.Drop, PickUp), the well and the
/// plant, the gate, the stick and the shrine.
/// </summary>
public class CarryAndGardenTests : FarmTest
{
    static GameObject Item(string name) { return GameObject.Find(name); }
    /// <summary>
    /// True only when the item's direct parent is the player's transform; an item set under a child
    /// of the player would read as not in hand.
    /// </summary>
    static bool InHand(string name) { return Item(name).transform.parent == Player.transform; }
    /// <summary>
    /// Text of the first Text component found under the object named "Helper Text"; the well, plant
    /// and shrine facts compare it with exact message strings.
    /// </summary>
    static string Helper { get { return GameObject.Find("Helper Text").GetComponentInChildren<UnityEngine.UI.Text>().text; } }
    static FullBodyBipedIK Ik { get { return Player.GetComponent<FullBodyBipedIK>(); } }

    [Fact]
    public void EachItemIsTakenWithAClickAndTakingOneDropsWhatTheHandHeld()
    {
        Start();
        Do("click Milk Bucket", "wait 6");
        Assert.True(God.hasBucket && God.holding && InHand("Milk Bucket"));

        Do("click Watering Can", "wait 8");
        Assert.True(God.hasWateringCan && InHand("Watering Can"));
        // Taking the can must clear hasBucket and leave the bucket unparented and resting below a
        // height of 0.3, not carried along.
        Assert.False(God.hasBucket);
        Assert.Null(Item("Milk Bucket").transform.parent);
        Assert.True(Item("Milk Bucket").transform.position.y < 0.3f);

        Do("click Stick", "wait 8");
        Assert.True(God.hasStick && InHand("Stick"));
        Assert.False(God.hasWateringCan || InHand("Watering Can"));

        Do("click Egg basket", "wait 12");
        Assert.True(God.hasBasket && InHand("Egg basket"));
        // Swapping the stick away must also end its looking and stop its giggle AudioSource, not
        // only unparent it.
        Assert.False(God.hasStick || InHand("Stick") || Item("Stick").GetComponent<Stick>().looking);
        Assert.False(Item("Stick").GetComponent<AudioSource>().isPlaying);

        // Clicking the item already in hand puts it down, so holding goes false with nothing else
        // taken up.
        Do("click Egg basket", "wait 1");
        Assert.False(God.hasBasket || God.holding || InHand("Egg basket"));
    }

    [Fact]
    public void AClickOnTheWayCancelsThePickUp()
    {
        Start();
        // The second click comes before the walk ends; the assertions then require no pickup and
        // the player within 0.5 of (-8, 0, 0).
        Do("click Milk Bucket", "wait 0.5", "click -8 0", "wait 8.03");
        Assert.False(God.hasBucket || God.holding || InHand("Milk Bucket"));
        Assert.True(Vector3.Distance(Player.transform.position, new Vector3(-8, 0, 0)) < 0.5f);
        // A later click elsewhere must not revive the cancelled pickup.
        Do("click -6 10", "wait 8");
        Assert.False(God.hasBucket || God.holding || InHand("Milk Bucket"));
    }

    [Fact]
    public void TheWellFillsTheCanTheCanWatersThePlantAndThePlantGrowsNextMorning()
    {
        Start();
        // Captured once so that the same water object is checked after the well, the plant and the
        // night.
        var water = Item("Watering Can").GetComponent<WateringCan>().water;
        // Asked before the can is held, and the plant before it is watered, each answers with its
        // own helper message.
        Do("click Well", "wait 0.1");
        Assert.Equal("Need something to carry the water in...", Helper);
        Do("click Watering Can", "wait 8", "click Tomato Plant", "wait 6");
        Assert.Equal("The plant needs water...", Helper);

        Do("click Well", "wait 10");
        Assert.True(God.hasWaterInCan && water.activeSelf);
        Do("click Tomato Plant", "wait 10");
        Assert.True(God.hasWatered);
        Assert.False(God.hasWaterInCan || water.activeSelf);
        // One watering a day: a second click the same day gives the refusal message.
        Do("click Tomato Plant", "wait 0.1");
        Assert.Equal("The plant has had its water today...", Helper);

        // Refilling before night checks that the morning reset clears a full can as well, not only
        // hasWatered.
        Do("click Well", "wait 10");
        Assert.True(water.activeSelf);
        var plant = GameObject.FindGameObjectWithTag("Bucket1");
        // Until is given 400 for the first morning; afterwards phase 1 must show both in
        // TomatoPlant.phase and in the Animator's Phase integer.
        Assert.True(Until(() => God.dayCount == 1, 400));
        Do("wait 1");
        Assert.Equal(1, plant.GetComponent<TomatoPlant>().phase);
        Assert.Equal(1, plant.GetComponent<Animator>().GetInteger("Phase"));
        Assert.False(God.hasWaterInCan || God.hasWatered || water.activeSelf);
    }

    [Fact]
    public void AClickOnTheGateWalksThereAndOpensOrShutsIt()
    {
        Start();
        var gate = Item("Gate").GetComponent<Animator>();
        // The player must end within 0.5 of the stand point; the two asserted points differ, (0,
        // 0, -5.5) after the first click and (0, 0, -7.5) after the steps from 0 -9.
        Do("click Gate", "wait 10");
        Assert.True(gate.GetBool("Open"));
        Assert.True(Vector3.Distance(Player.transform.position, new Vector3(0, 0, -5.5f)) < 0.5f);
        Do("click 0 -9", "wait 3", "click Gate", "wait 3");
        Assert.False(gate.GetBool("Open"));
        Assert.True(Vector3.Distance(Player.transform.position, new Vector3(0, 0, -7.5f)) < 0.5f);
    }

    [Fact]
    public void AClickElsewhereCancelsTheWalkToTheGateAndASecondGateClickIsIgnored()
    {
        Start();
        var gate = Item("Gate").GetComponent<Animator>();
        // Clicking elsewhere mid-walk must leave the gate shut and OpenGate.walkingtowards
        // cleared, with the player at the clicked ground point.
        Do("click Gate", "wait 1", "click -8 0", "wait 10");
        Assert.False(gate.GetBool("Open") || Item("Gate").GetComponent<OpenGate>().walkingtowards);
        Assert.True(Vector3.Distance(Player.transform.position, new Vector3(-8, 0, 0)) < 0.5f);

        // The second gate click during the walk is ignored: had it toggled the gate, it would end
        // shut instead of open.
        Do("click Gate", "wait 1", "click Gate", "wait 10");
        Assert.True(gate.GetBool("Open"));
    }

    [Fact]
    public void TheHeldStickPointsAtItsTargetWithATrailWhileTheGigglePlaysAndADropStopsBoth()
    {
        Start();
        var stick = Item("Stick").GetComponent<Stick>();
        var giggle = Item("Stick").GetComponent<AudioSource>();
        Do("click Stick", "wait 8");
        Assert.True(stick.looking && giggle.isPlaying);
        var trail = stick.stickTarget.GetComponentInChildren<TrailRenderer>();
        Assert.True(trail != null && trail.enabled);
        // A dot product above 0.99 between the stick's forward and the unit vector to its target
        // allows an angle of about 8 degrees, since acos(0.99) is about 8.1 degrees.
        Vector3 toTarget = (stick.stickTarget.position - stick.transform.position).normalized;
        Assert.True(Vector3.Dot(stick.transform.forward, toTarget) > 0.99f);

        // Dropping the stick must stop looking and the giggle, clear hasStick and leave no
        // TrailRenderer under stickTarget.
        Do("click Stick", "wait 3");
        Assert.False(stick.looking || giggle.isPlaying || God.hasStick);
        Assert.Null(stick.stickTarget.GetComponentInChildren<TrailRenderer>());
    }

    [Fact]
    public void TakingTheStickAgainDuringTheFadeKeepsTheGiggleAndTheTrail()
    {
        Start();
        var stick = Item("Stick").GetComponent<Stick>();
        var giggle = Item("Stick").GetComponent<AudioSource>();
        // Retaking the stick half a second after the drop click must bring the giggle back above
        // 0.9 volume and keep the trail.
        Do("click Stick", "wait 8", "click Stick", "wait 0.5", "click Stick", "wait 4");
        Assert.True(God.hasStick && stick.looking && giggle.isPlaying && giggle.volume > 0.9f);
        Assert.NotNull(stick.stickTarget.GetComponentInChildren<TrailRenderer>());
    }

    [Fact]
    public void TheShrineOpensForThePrayerAndAClickEndsItAndClosesIt()
    {
        Start();
        var shrine = Item("Shrine").GetComponent<Shrine>();
        Do("click Shrine", "wait 12");
        Assert.True(Item("Shrine").GetComponent<Animator>().GetBool("Open") && God.interacting);
        // The right hand must reach full weight on prayIKTransform while the left hand passes 0.7.
        Assert.Equal(shrine.prayIKTransform, Ik.solver.rightHandEffector.target);
        Assert.True(Ik.solver.rightHandEffector.positionWeight >= 1 && Ik.solver.leftHandEffector.positionWeight > 0.7f);

        // Clicking away closes the shrine and releases the right hand (target null, weight 0), yet
        // two seconds later the player is still within 0.5 of prayTransform.
        Do("click -8 0", "wait 2");
        Assert.False(Item("Shrine").GetComponent<Animator>().GetBool("Open") || God.interacting);
        Assert.Null(Ik.solver.rightHandEffector.target);
        Assert.Equal(0, Ik.solver.rightHandEffector.positionWeight);
        Assert.True(Vector3.Distance(Player.transform.position, shrine.prayTransform.position) < 0.5f);
    }

    [Fact]
    public void AClickOnTheWayGivesThePrayerUpThoughThePlayerLaterPassesTheSpot()
    {
        Start();
        // The prayer is given up by the click on the way; reaching the spot later by another click
        // must not open the shrine or set interacting.
        Do("click Shrine", "wait 1", "click -8 0", "wait 8", "click -4 10.5", "wait 12");
        Assert.False(Item("Shrine").GetComponent<Animator>().GetBool("Open") || God.interacting);
    }
}
