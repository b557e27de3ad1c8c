/*
 * Checks the merchant's visits, his trade bubbles and buttons, and the letters he brings, driving
 * them with typed clicks and waits on saves of chosen days. Objects are looked up by name through
 * Host.Objects, so the merchant and his bubbles can be checked even while inactive. StartSaved
 * writes extra save keys before Start writes the day. Shopping, which most trade tests call first,
 * waits for the merchant at the gate and opens his trade bubble. Results are read from tag counts,
 * the helper-text log and the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The merchant (ShopkeeperSpawn, Shopkeeper and his bubbles and buttons) and the letters.</summary>
public class MerchantTests : FarmTest
{
    /// <summary>
    /// First throws if no object has that name, and returns the first one when several share it.
    /// </summary>
    static GameObject Named(string name) { return Host.Objects.First(o => o.name == name); }
    static GameObject Merchant { get { return Named("The Entertainer"); } }
    static Shopkeeper Shop { get { return Merchant.GetComponent<Shopkeeper>(); } }
    /// <summary>
    /// A name counts as shown only when the object is active in the hierarchy and its
    /// SpriteRenderer is enabled; if either is off, the result is false.
    /// </summary>
    static bool Up(string name) { return Named(name).activeInHierarchy && Named(name).GetComponent<SpriteRenderer>().enabled; }
    static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }
    static Letters Letters { get { return GameObject.FindGameObjectWithTag("Letter Canvas").GetComponent<Letters>(); } }
    /// <summary>
    /// letters is indexed by letter number, so Showing(4) reads the active flag of element 4.
    /// </summary>
    static bool Showing(int letter) { return Letters.letters[letter].activeSelf; }

    /// <summary>A save of that day, with these keys besides.</summary>
    static void StartSaved(int day, params (string key, int value)[] keys)
    {
        Host.Reset();
        foreach (var k in keys) PlayerPrefs.SetInt(k.key, k.value);
        // PlayerPrefs.Save writes these keys before Start(day), which calls Host.Reset again and
        // then writes the day.
        PlayerPrefs.Save();
        Start(day);
    }

    /// <summary>Waits for the merchant at the gate, then clicks him and waits for the trade bubble.</summary>
    static void Shopping()
    {
        // The merchant counts as arrived within 0.1 of (0, 0, -7.5); up to 120 seconds are allowed
        // for him to appear and get there.
        Assert.True(Until(() => Merchant.activeSelf && Vector3.Distance(Merchant.transform.position, new Vector3(0, 0, -7.5f)) < 0.1f, 120));
        Do("click The Entertainer");
        // The trade bubble appears only after the player has reached him, so up to 15 seconds are
        // allowed.
        Assert.True(Until(() => Up("Trade Bubble"), 15));
        Do("wait 0.5");
    }

    [Fact]
    public void OnAVisitDayTheMerchantWalksToTheGateWaitsAndWalksOnOnce()
    {
        Start(3);
        Assert.Equal(3, God.dayCount);
        Assert.True(Until(() => Merchant.activeSelf, 60));
        Assert.True(Until(() => Vector3.Distance(Merchant.transform.position, new Vector3(0, 0, -7.5f)) < 0.1f, 20));
        float arrived = Time.time;
        Assert.True(Until(() => !Merchant.activeSelf, 60));
        // On day 3 he waits between 36 and 40 seconds after he arrives at the gate, then leaves.
        Assert.InRange(Time.time - arrived, 36f, 40f);
        // He leaves by the exit nearer to where he set off: from Merchant Start, back to it.
        Assert.True(Vector3.Distance(Merchant.transform.position, new Vector3(-16, 0, -8)) < 0.2f);
        // The test runs until he shows again or the day ends; since he stays inactive, he came
        // only once that day.
        Assert.True(Until(() => Merchant.activeSelf || !Sun.day, 300));
        Assert.False(Merchant.activeSelf);
    }

    [Fact]
    public void OnOtherDaysTheMerchantStaysAway()
    {
        Start(6);
        Assert.Equal(6, God.dayCount);
        // Day 6 has no visit: through the rest of the daylight, up to 300 seconds, he never
        // appears.
        Assert.True(Until(() => Merchant.activeSelf || !Sun.day, 300));
        Assert.False(Merchant.activeSelf);
    }

    [Fact]
    public void AClickOnTheMerchantOpensTheGateAndHisBubblesWhichHoldHimUntilThePlayerWalksOff()
    {
        Start(3);
        Assert.True(Until(() => Merchant.activeSelf, 60));
        // He is clicked 13 seconds after he appears; eight seconds later the gate's Animator has
        // Open set, shopping is on, and all six bubbles and buttons are shown.
        Do("wait 13", "click The Entertainer", "wait 8");
        Assert.True(Named("Gate").GetComponent<Animator>().GetBool("Open"));
        Assert.True(Shop.shopping);
        foreach (var n in new[] { "Trade Bubble", "Hay Button", "Goat Button", "Sell Goat Button", "Merchant Letter Bubble", "Take Letter Button" })
            Assert.True(Up(n), n);
        Do("wait 40");
        // Forty seconds later, longer than the 36 to 40 seconds of an ordinary stop, he is still
        // there with his bubble up.
        Assert.True(Merchant.activeSelf && Up("Trade Bubble"));
        // Walking to (0, -2) ends shopping and hides every bubble, and he then leaves within 30
        // seconds.
        Do("click 0 -2", "wait 3");
        Assert.False(Shop.shopping);
        foreach (var n in new[] { "Trade Bubble", "Hay Button", "Goat Button", "Sell Goat Button", "Merchant Letter Bubble", "Take Letter Button" })
            Assert.False(Up(n), n);
        Assert.True(Until(() => !Merchant.activeSelf, 30));
    }

    [Fact]
    public void TheSellCheeseButtonPaysOneCheeseForHayOrAGoatAndRefusesWithoutCheese()
    {
        // A day-3 save with cheeseCount 2 starts with two cheeses, counted by tag.
        StartSaved(3, (PlayerPrefsController.cheeseCount, 2));
        Shopping();
        int hay = Count("Hay"), goats = Count("Goat");
        Assert.Equal(2, Count("Cheese"));
        Do("click Hay Button", "wait 0.5");
        // Each trade button shows only its own price bubble; choosing Goat hides the hay ones.
        Assert.True(Up("Hay Price Bubble") && Up("Hay Cheese Button") && !Up("Goat Price Bubble"));
        Do("click Hay Cheese Button", "wait 1");
        Assert.Equal(hay + 1, Count("Hay"));
        // One cheese buys one bale: hay goes up by one and cheese drops from 2 to 1.
        Assert.Equal(1, Count("Cheese"));
        Do("click Goat Button", "wait 0.5");
        Assert.True(Up("Goat Price Bubble") && !Up("Hay Price Bubble") && !Up("Hay Cheese Button"));
        Do("click Goat Cheese Button", "wait 1");
        Assert.Equal(goats + 1, Count("Goat"));
        Assert.Equal(hay + 1, Count("Hay"));
        Assert.Equal(0, Count("Cheese"));
        Do("click Goat Cheese Button");
        // With no cheese left, the goat cheese button plays the failed-click sound, logs its
        // refusal as the latest helper text, and spawns no goat.
        Assert.True(Named("Non successful click").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("No cheese to trade", Farm.HelperTexts.Last());
        Do("wait 1");
        Assert.Equal(goats + 1, Count("Goat"));
    }

    [Fact]
    public void TheSellGoatButtonWarnsThenTradesAGoatForFourBalesButNeverTheLastGoat()
    {
        Start(3);
        Shopping();
        int hay = Count("Hay");
        Assert.Equal(2, Count("Goat"));
        Do("click Sell Goat Button", "wait 0.5");
        Assert.Equal("Are you sure you want to trade a goat for hay?", Farm.HelperTexts.Last());
        // The first Sell Goat click only shows the warning; the goat count stays at 2.
        Assert.Equal(2, Count("Goat"));
        // Leaving the button takes the warning back.
        Do("click Hay Button", "click Sell Goat Button", "wait 0.5");
        // Because the Hay Button click took the warning back, this Sell Goat click warns again
        // instead of trading.
        Assert.Equal(2, Count("Goat"));
        // A second click in a row trades one goat for four bales: goats go from 2 to 1 and hay
        // goes up by 4.
        Do("click Sell Goat Button", "wait 3");
        Assert.Equal(1, Count("Goat"));
        Assert.Equal(hay + 4, Count("Hay"));
        Do("click Sell Goat Button", "wait 0.5", "click Sell Goat Button", "wait 1");
        // With one goat left, the confirmed sale is refused with a helper text, and the count
        // stays at 1.
        Assert.Equal("Can't trade your last goat!", Farm.HelperTexts.Last());
        Assert.Equal(1, Count("Goat"));
    }

    [Fact]
    public void MorningsWithNoGoatLeftComeOnceAndAGoatBoughtThenComes()
    {
        // A day-3 save with no goats and one cheese; running on to day 5 passes two mornings with
        // no goat.
        StartSaved(3, (PlayerPrefsController.goatCount, 0), (PlayerPrefsController.cheeseCount, 1));
        Assert.True(Until(() => God.dayCount == 5, 900));
        // Five more seconds still on day 5 show that each morning came once and that day 5 was
        // saved.
        Do("wait 5");
        Assert.Equal(5, God.dayCount);
        Assert.Equal(5, PlayerPrefs.GetInt(PlayerPrefsController.dayCount));
        Do("click 0 0", "wait 12");
        Shopping();
        // The one cheese buys a goat, which is then the only goat on the farm.
        Do("click Goat Button", "wait 0.5", "click Goat Cheese Button", "wait 1");
        Assert.Equal(1, Count("Goat"));
    }

    [Fact]
    public void OnDayTenTheMerchantHasNothingToTrade()
    {
        StartSaved(10, (PlayerPrefsController.cheeseCount, 1));
        Assert.Equal(10, God.dayCount);
        Assert.True(Until(() => Merchant.activeSelf, 80));
        // On day 10 the merchant walks at speed 1.
        Assert.Equal(1f, Merchant.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        Shopping();
        int hay = Count("Hay"), goats = Count("Goat");
        Do("click Sell Goat Button", "wait 0.5", "click Sell Goat Button", "wait 0.5");
        // The confirmed goat sale is refused with the nothing-to-trade text.
        Assert.Equal("Merchant has nothing to trade...", Farm.HelperTexts.Last());
        Do("wait 4", "click Hay Button", "wait 0.5", "click Hay Cheese Button", "wait 1");
        // The hay purchase gets the same text, and the goat, hay and cheese counts are unchanged.
        Assert.Equal("Merchant has nothing to trade...", Farm.HelperTexts.Last());
        Assert.Equal(goats, Count("Goat"));
        Assert.Equal(hay, Count("Hay"));
        Assert.Equal(1, Count("Cheese"));
    }

    [Fact]
    public void TheMerchantsLetterIsTakenOnceReadFromThePlayerAndKeptInTheSave()
    {
        Start();
        Assert.Equal(0, God.dayCount);
        // No letter yet: the player's bubble has no read-letter button.
        Do("click Player", "wait 0.5");
        Assert.True(Up("Call Goats Bubble") && !Up("Read Letter Bubble"));
        Shopping();
        // On day 0 the merchant holds letter 0.
        Assert.Equal(0, Shop.letterToDeliver);
        Do("click Take Letter Button", "wait 0.5");
        // Taking it adds 0 to collectedLetters, counts one letter on the GameManager, sets
        // hasLetter and hides the letter bubble.
        Assert.Equal(new[] { 0 }, Letters.collectedLetters);
        Assert.Equal(1, God.letters);
        Assert.True(God.hasLetter);
        Assert.False(Up("Merchant Letter Bubble"));
        // Back at the merchant the same day, there is no second letter.
        Do("click 0 -2", "wait 2", "click The Entertainer", "wait 3");
        Assert.True(Up("Trade Bubble"));
        Assert.False(Up("Merchant Letter Bubble"));

        // Reading opens the browser fully, shows letter 0 and marks the player as interacting;
        // Quit fades the browser to alpha 0 and ends the interaction.
        Do("click 0 -2", "wait 2", "click Player", "wait 0.5", "click Read Letter Button", "wait 2");
        Assert.True(Letters.GetComponent<CanvasGroup>().alpha > 0.99f);
        Assert.True(Showing(0));
        Assert.True(God.interacting);
        Do("click Quit Button", "wait 2");
        Assert.Equal(0f, Letters.GetComponent<CanvasGroup>().alpha, 2);
        Assert.False(God.interacting);

        // Running through the night into the next day saves day 1; a second Start, with no reset,
        // then loads that save with the letter kept.
        Assert.True(Until(() => !Sun.day, 400));
        Assert.True(Until(() => Sun.day, 300));
        Do("wait 6");
        Start();
        Assert.Equal(1, God.dayCount);
        Assert.Equal(new[] { 0 }, Letters.collectedLetters);
        Assert.True(God.hasLetter);
    }

    [Fact]
    public void TheLettersBrowserOpensOnTheNewestAndPagesThroughTheCollectedOrder()
    {
        // A day-4 save that holds letters 1, 2 and 4, in that collected order.
        StartSaved(4, (PlayerPrefsController.lettersCount, 3), (PlayerPrefsController.lettersArray[0], 1),
            (PlayerPrefsController.lettersArray[1], 2), (PlayerPrefsController.lettersArray[2], 4));
        // Quit is ignored while the browser fades in.
        Do("click Player", "wait 0.5", "click Read Letter Button", "click Quit Button", "wait 2");
        Assert.True(Letters.GetComponent<CanvasGroup>().alpha > 0.99f);
        // The browser opens on the last collected letter, number 4.
        Assert.True(Showing(4));
        Do("click Right Button");
        // Right does nothing while the newest letter is shown.
        Assert.True(Showing(4));
        Do("click Left Button");
        Assert.True(Showing(2) && !Showing(4));
        Do("click Left Button");
        // Left steps back along the collected order, 4 to 2 to 1, and stays on 1 at the first.
        Assert.True(Showing(1));
        Do("click Left Button");
        Assert.True(Showing(1));
        Do("click Right Button", "click Right Button");
        // Two Right clicks go forward 1 to 2 to 4, with only the current page active.
        Assert.True(Showing(4) && !Showing(1) && !Showing(2));
        Do("click Quit Button", "wait 2");
        Assert.False(God.interacting);
    }
}
