/*
 * Xunit facts on the FarmTest base for milking into the cheese pot, stirring and heating it into a
 * cheese, the hen house taking hens in and letting them out with the day, and collecting and
 * eating eggs. Every fact begins with Start() or Start(n), then passes step strings to Do and
 * polls conditions with Until, asserting on God, the CheeseInteract found by the "Cheese Maker"
 * tag, the ChickenHouse, the EggBasket and UI text. The static properties query the scene on each
 * read, so counts such as Cheeses and HensOut are live. CollectEggs is the shared lead-in for the
 * egg facts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>Cheese (CheeseInteract), the hen house and its hens (ChickenHouse, ChickenSpawner), eggs and eating.</summary>
public class CheeseAndEggsTests : FarmTest
{
    static CheeseInteract Pot { get { return GameObject.FindGameObjectWithTag("Cheese Maker").GetComponent<CheeseInteract>(); } }
    static ChickenHouse HenHouse { get { return Get<ChickenHouse>("Chicken House"); } }
    static EggBasket Basket { get { return Get<EggBasket>("Egg basket"); } }
    static int Cheeses { get { return GameObject.FindGameObjectsWithTag("Cheese").Length; } }
    /// <summary>
    /// Counts spawner entries whose GameObject is active; the hen facts expect 3 in daytime and 0
    /// once the hens are in.
    /// </summary>
    static int HensOut { get { return Get<ChickenSpawner>("Chicken Spawner").chickenArray.Count(h => h.activeSelf); } }
    static string Text { get { return Get<Text>("Text").text; } }
    static float Speed { get { return Player.GetComponent<NavMeshAgent>().speed; } }

    /// <summary>Picks up the egg basket, opens the hen house and takes its eggs.</summary>
    static void CollectEggs()
    {
        Do("click Egg basket", "wait 10", "click Chicken House");
        // The button is clicked only once the speech bubble renderer shows; if it has not within
        // 10, the calling fact fails here.
        Assert.True(Until(() => HenHouse.GetComponent<CollectEggsMouseOverIcon>().speachBubbleRenderer.enabled, 10));
        Do("click Collect Eggs Button", "wait 1");
    }

    [Fact]
    public void MilkPouredStirredAndHeatedMakesACheeseThatIsSaved()
    {
        Start();
        // The goat is instantiated at run time, hence the "(Clone)" suffix Unity gives copies, and
        // is polled for up to 5.
        Assert.True(Until(() => GameObject.Find("Goat(Clone)") != null, 5));
        var goat = GameObject.Find("Goat(Clone)").GetComponent<Goat>();
        Do("click Milk Bucket");
        // Milking waits until the goat holds at least 100 milk; milkCollected is read after
        // milking ends so the pour can be compared exactly.
        Assert.True(Until(() => goat.milk >= 100, 150));
        Do("click Goat(Clone)", "wait 6", "click Milk Button");
        Assert.True(Until(() => God.milking, 5));
        Assert.True(Until(() => !God.milking, 40));
        float milk = God.milkCollected;
        Do("click Milk Bucket", "wait 5", "click Big Bucket");
        Assert.True(Until(() => Pot.stirringCheese, 15));
        // Pouring moves all collected milk: milkPoured equals it, milkCollected drops to 0 and the
        // Milk mesh is hidden.
        Assert.Equal(milk, Pot.milkPoured);
        Assert.Equal(0, God.milkCollected);
        Assert.False(GameObject.Find("Milk").GetComponent<MeshRenderer>().enabled);
        Assert.True(God.interacting);
        Assert.True(GameObject.Find("Fire").GetComponent<Light>().enabled);
        Do("wait 1");
        // After a second the fill bar sits at the poured share of 200, plus at most 0.05; with 100
        // milk poured it must lie between 0.5 and 0.55.
        Assert.InRange(GameObject.Find("FillBar").transform.Find("Fill").GetComponent<Image>().fillAmount, milk / 200, milk / 200 + 0.05f);

        Assert.True(Until(() => Pot.milkReady, 30));
        Assert.True(Pot.stirringCheese);
        Do("click Make Cheese Button", "wait 2");
        Assert.Equal(1, Cheeses);
        Assert.False(Pot.stirringCheese || Pot.makingCheese || Pot.milkReady || God.interacting);
        // Making the cheese resets all three counters and sets the pot Animator's Phase to 2; the
        // fire light must go out within 10 afterwards.
        Assert.Equal(0, Pot.milkPoured + Pot.milkStirred + Pot.milkHeated);
        Assert.Equal(2, Pot.GetComponent<Animator>().GetInteger("Phase"));
        Assert.True(Until(() => !GameObject.Find("Fire").GetComponent<Light>().enabled, 10));

        // After the first morning a fresh Start() must bring the one cheese back, which checks
        // that it was saved.
        Assert.True(Until(() => God.dayCount == 1, 400));
        Start();
        Assert.True(Until(() => Cheeses == 1, 2));
    }

    [Fact]
    public void TooLittleMilkLightsNoFireAndASecondClickOnTheWayKeepsTheWalk()
    {
        Start();
        // With no milk collected, the second click on the way keeps the walk and ends in the
        // not-enough message, with no stir, no making and no fire.
        Do("click Big Bucket", "wait 1", "click Big Bucket");
        Assert.True(Until(() => Text == "Not enough milk to make cheese...", 15));
        Do("wait 1");
        Assert.False(Pot.makingCheese || Pot.stirringCheese || God.interacting);
        Assert.False(GameObject.Find("Fire").GetComponent<EnableLight>().fireIsOn);
    }

    [Fact]
    public void AClickBeforeTheBatchIsReadyStopsTheStirAndMakesNoCheese()
    {
        Start();
        Do("click Milk Bucket", "wait 8");
        // Set directly so the pot has 120 to work with without milking a goat.
        God.milkCollected = 120;
        Do("click Big Bucket");
        Assert.True(Until(() => Pot.stirringCheese, 15));
        // Clicking the big bucket mid-stir stops it before milkReady; the 120 stays poured, no
        // cheese is made and the fire stays lit.
        Do("wait 3", "click Big Bucket", "wait 2");
        Assert.False(Pot.stirringCheese || Pot.makingCheese || Pot.milkReady);
        Assert.Equal(120, Pot.milkPoured);
        Assert.Equal(0, Cheeses);
        Assert.True(GameObject.Find("Fire").GetComponent<EnableLight>().fireIsOn);

        // The next click comes back to stir on; once ready, leaving the stir and clicking the big
        // bucket again makes the cheese.
        Do("click Big Bucket");
        Assert.True(Until(() => Pot.milkReady, 30));
        // Leaving a ready stir keeps milkReady true, so the following click makes the cheese and
        // clears both flags.
        Do("click Big Bucket", "wait 1");
        Assert.False(Pot.stirringCheese);
        Assert.True(Pot.milkReady);
        Do("click Big Bucket", "wait 2");
        Assert.Equal(1, Cheeses);
        Assert.False(Pot.milkReady || Pot.makingCheese);
    }

    [Fact]
    public void TheOpenHenHouseTakesTheHensInAtNightAndLetsThemOutInTheMorning()
    {
        Start();
        // Three hens are out at the start; the house gets up to 15 to open and bedtime up to 300,
        // then all must go in within 20 and all three come out within 10 after the first morning.
        Assert.Equal(3, HensOut);
        Do("click Chicken House");
        Assert.True(Until(() => ChickenHouse.GetOpen(), 15));
        Assert.True(HenHouse.GetComponent<Animator>().GetBool("Open"));
        Assert.True(Until(() => NightTimeSetter.GetGoatBedTime(), 300));
        Assert.True(Until(() => HensOut == 0, 20));
        Assert.True(Until(() => God.dayCount == 1, 120));
        Assert.True(Until(() => HensOut == 3, 10));
    }

    [Fact]
    public void AShutHenHouseKeepsTheHensInUntilItIsOpened()
    {
        Start();
        Do("click Chicken House");
        Assert.True(Until(() => ChickenHouse.GetOpen(), 15));
        // The second click shuts the house; after the morning and ten more the count is still 0,
        // and the hens come out only once the house is opened again.
        Do("click Chicken House");
        Assert.True(Until(() => !ChickenHouse.GetOpen(), 5));
        Assert.True(Until(() => God.dayCount == 1, 400));
        Do("wait 10");
        Assert.Equal(0, HensOut);
        Do("click 0 0", "wait 12", "click Chicken House");
        Assert.True(Until(() => HensOut == 3, 20));
    }

    [Fact]
    public void TheEggButtonMovesTheEggsIntoTheBasket()
    {
        Start();
        CollectEggs();
        // The eggs move: the basket has them and shows its Eggs mesh, while the hen house has none
        // and its bubble is hidden.
        Assert.True(Basket.hasEggs);
        Assert.False(HenHouse.hasEggs);
        Assert.True(Basket.GetComponentInChildren<Eggs>().GetComponent<MeshRenderer>().enabled);
        Assert.False(HenHouse.GetComponent<CollectEggsMouseOverIcon>().speachBubbleRenderer.enabled);
    }

    [Fact]
    public void WithoutTheBasketTheEggsStayAndFromDaySevenThereAreNone()
    {
        Start();
        Do("click Chicken House");
        Assert.True(Until(() => HenHouse.GetComponent<CollectEggsMouseOverIcon>().speachBubbleRenderer.enabled, 15));
        // Without the basket the button gives a refusal message and the failing click sound, and
        // the eggs stay in the house.
        Do("click Collect Eggs Button");
        Assert.Equal("Need something to carry the eggs in...", Text);
        Assert.True(Get<AudioSource>("Non successful click").isPlaying);
        Assert.True(HenHouse.hasEggs);
        Assert.False(Basket.hasEggs);

        // Restarting at day 7 leaves the house without eggs, so a visit shows "No eggs today..."
        // and no bubble.
        Start(7);
        Do("wait 1");
        Assert.Equal(7, God.dayCount);
        Assert.False(HenHouse.hasEggs);
        Do("click Chicken House");
        Assert.True(Until(() => Text == "No eggs today...", 15));
        Assert.False(HenHouse.GetComponent<CollectEggsMouseOverIcon>().speachBubbleRenderer.enabled);
    }

    [Fact]
    public void AClickOnTheWayCancelsTheBasketPickUp()
    {
        Start();
        // A click on the way must leave the basket unheld and with no parent.
        Do("click Egg basket", "wait 0.5", "click 7.5 -0.8", "wait 15");
        Assert.False(God.hasBasket || God.holding);
        Assert.Null(Basket.transform.parent);
    }

    [Fact]
    public void EggsEatenInTheHouseKeepThePlayerFromSlowingNextMorning()
    {
        Start(1);
        CollectEggs();
        var smoke = GameObject.Find("House Smoke").GetComponent<ParticleSystem>();
        // The house smoke must switch on while eating and be off again once hasEaten is set, with
        // the basket emptied of its eggs.
        Do("click House");
        Assert.True(Until(() => smoke.emission.enabled, 30));
        Assert.True(Until(() => God.hasEaten, 10));
        Assert.False(smoke.emission.enabled);
        Assert.False(Basket.hasEggs);
        Assert.True(Until(() => God.dayCount == 2, 400));
        // The morning after eating, the agent speed must be 2.
        Assert.Equal(2, Speed);
    }
}
