/*
 * Takes the farm through chosen story days and checks the birds, ghost goats, the plague, the
 * power cut, the last visit and the ending. Each test starts on a save of its day with Start(day),
 * and some run frames on until a later day, so their Until limits reach hundreds of seconds of
 * game time. State is read from tags, named objects, the main camera's PostProcessTransition, the
 * current audio mixer snapshot and the save.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using Xunit;

/// <summary>The eleven days (PostProcessTransition's day events, Plague, EndGameScreen) and the farm around them.</summary>
public class StoryTests : FarmTest
{
    static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
    static PostProcessTransition Transition { get { return Camera.main.GetComponent<PostProcessTransition>(); } }
    static Light SunLight { get { return Get<Light>("Sun (1)"); } }
    static Goat[] Goats { get { return Tagged("Goat").Select(g => g.GetComponent<Goat>()).ToArray(); } }

    [Fact]
    public void EachStoryDayBringsItsBirdsOnceAndFromDayNineTheGoatsStarve()
    {
        Start(2);
        Do("wait 2");
        // On day 2 a single crow is sitting; a ground click at (-13.5, 12.5) makes it fly off, and
        // it is destroyed within a minute.
        var crow = Assert.Single(Tagged("Crow")).GetComponent<SingleCrow>();
        Assert.True(crow.sitting);
        Do("click -13.5 12.5", "wait 8");
        Assert.False(crow.sitting);
        Assert.True(Until(() => crow == null, 60));

        // Start with a day resets the host, so the farm is rebuilt on day 3 within the same test.
        Start(3);
        Do("wait 1");
        Assert.NotNull(GameObject.Find("Dead Song Bird(Clone)"));

        Start(8);
        Do("wait 1");
        Assert.Equal(3, Tagged("Crow").Length);

        Start(9);
        Do("wait 3");
        Assert.Equal(6, Tagged("Crow").Length);
        Assert.NotEmpty(Goats);
        // From day 9 every goat has hungerBlock set, and clicking one shows the spooked text.
        Assert.All(Goats, g => Assert.True(g.hungerBlock));
        Do("click Goat(Clone)", "wait 1");
        Assert.Contains("The goat looks spooked...", Farm.HelperTexts);
    }

    [Fact]
    public void DayFourBangsAndSendsFourGhostGoatsAfterGoatBedtimeThatLeaveByMorning()
    {
        Start(3);
        Assert.True(Until(() => God.dayCount == 4, 400));
        // Day 4 opens with the bang sound; no ghost goat comes for 250 seconds, then four come
        // within 80 more and stay until the day-5 morning clears them.
        Assert.True(Get<AudioSource>("Bang bang").isPlaying);
        Do("wait 250");
        Assert.Empty(Tagged("Ghost Goat"));
        Assert.True(Until(() => Tagged("Ghost Goat").Length == 4, 80));
        Do("wait 3");
        Assert.Equal(4, Tagged("Ghost Goat").Length);
        Assert.True(Until(() => God.dayCount == 5, 60));
        Do("wait 1");
        Assert.Empty(Tagged("Ghost Goat"));
    }

    [Fact]
    public void DayTenBringsThePlagueThePowerCutTheLastVisitAndItsMusicAndLight()
    {
        Start(10);
        Do("wait 3");
        Assert.Equal(6, Tagged("Crow").Length);
        // On day 10 the snapshot is Hope; walking into the house brings the power-out text, and
        // the windows stay off.
        Assert.Equal("Hope", AudioMixerSnapshot.current.name);
        Do("click House", "wait 20");
        Assert.Contains("Power's out...", Farm.HelperTexts);
        Assert.False(God.windows.activeSelf);
        Do("wait 20");
        // Twenty seconds later the sun light's intensity is 0.4, to three places.
        Assert.Equal(0.4f, SunLight.intensity, 3);
        Assert.All(Goats, g => Assert.False(g.dead));
        Assert.True(Until(() => Goats.All(g => g.dead), 30));
        // Both goats die within 30 seconds, and the spawner counts two deaths.
        Assert.Equal(2, Goats.Length);
        Do("wait 3");
        Assert.Equal(2, Get<GoatSpawner>("Goat Spawner").deathCount);
        var merchant = GameObject.FindGameObjectWithTag("The Entertainer");
        Assert.NotNull(merchant);
        Assert.Equal(1f, merchant.GetComponent<NavMeshAgent>().speed);
        var visit = Get<ShopkeeperSpawn>("ShopkeeperSpawner");
        Assert.True(Until(() => visit.waiting, 30));
        float arrived = Time.time;
        Assert.True(Until(() => !visit.waiting, 30));
        // This last visit's stop lasts 16 to 18 seconds, against 36 to 40 on an ordinary visit
        // day.
        Assert.InRange(Time.time - arrived, 16f, 18f);
    }

    [Fact]
    public void DayElevenBrightensBringsTheFatherGoatStopsTheClockClearsTheSaveAndQuitsOnAKey()
    {
        Start(11);
        // Day 11 raises Timeofday past 0.9, puts the father goat on the carpet, caps the light at
        // 0.6, slows the player to 0.15 and mutes the music.
        Assert.True(Until(() => Transition.Timeofday > 0.9f, 40));
        var father = GameObject.Find("Father Goat");
        Assert.Equal(GameObject.Find("Goat Carpet").transform.position, father.transform.position);
        Assert.Equal(0.6f, SunLight.GetComponent<LightIntensity>().intensityCap);
        Assert.True(SunLight.intensity > 0.55f);
        Assert.Equal(0.15f, Player.GetComponent<NavMeshAgent>().speed);
        Assert.Equal("Mute Music", AudioMixerSnapshot.current.name);
        Do("click House");
        // Going into the house stops the sun's clock within 100 seconds and deletes the saved day.
        Assert.True(Until(() => Sun.timeStopped, 60));
        Assert.True(Time.time < 100);
        Assert.False(PlayerPrefs.HasKey(PlayerPrefsController.dayCount));
        Assert.Equal(1f, Get<CanvasGroup>("End Game Screen").alpha);
        Assert.True(Until(() => Get<UnityEngine.UI.Text>("Credits").text.Length > 0, 10));
        // Quit is requested only after the Space key, not when the credits appear.
        Assert.False(Host.QuitRequested);
        Do("key Space");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TheEndWaitsItsFullTimeWhenThePlayerStaysOut()
    {
        Start(11);
        Assert.True(Until(() => Sun.timeStopped, 200));
        // If the player stays out, the clock stops between 125 and 140 seconds, later than the
        // house path's 100.
        Assert.InRange(Time.time, 125f, 140f);
    }

    [Fact]
    public void DayTensMorningBringsThePlagueMusicAndFadesInOnce()
    {
        Start(9);
        var music = Get<MusicControl>("Music");
        Assert.True(Until(() => AudioMixerSnapshot.current == music.endGameAmbient, 400));
        Assert.Equal(10, God.dayCount);
        float light = Transition.Timeofday;
        // If Sun.speed were 5, five seconds would raise Timeofday by 5 / 25 × 5 = 1, and the range
        // would be 0.9 to 1.1: half a second either way.
        Do("wait 5");
        // The fade climbs at the sun's speed over 25 a second.
        Assert.InRange(Transition.Timeofday - light, Sun.speed / 25 * 4.5f, Sun.speed / 25 * 5.5f);
    }

    [Fact]
    public void AfterAStoppedFadeTheEveningMusicStartsOnceAndPlaysOn()
    {
        Start();
        var music = Get<MusicControl>("Music");
        Do("wait 5", "key Y", "wait 1");
        Assert.True(Transition.pauseLerping);
        Assert.True(Until(() => music.seaMasterSource.isPlaying, 120));
        Do("wait 0.5");
        // Key Y pauses the transition, but the sea music still starts; half a second later it has
        // played past 0.4 seconds, so it was not restarted.
        Assert.True(music.seaMasterSource.time > 0.4f);
    }

    [Fact]
    public void RavensOfDayTenFlyOffOnDayEleven()
    {
        Start(10);
        Do("wait 3");
        var ravens = Tagged("Crow").Select(c => c.GetComponent<Ravens>()).ToArray();
        Assert.Equal(6, ravens.Length);
        Assert.True(Until(() => God.dayCount == 11, 400));
        Do("wait 1");
        // When day 11 comes, every raven of day 10 is off its perch, and all crows are gone within
        // 60 seconds.
        Assert.All(ravens, r => Assert.False(r.sitting));
        Assert.True(Until(() => Tagged("Crow").Length == 0, 60));
    }

    [Fact]
    public void AroundTheFarmBirdsGoatsFootstepsLightMusicAndCameras()
    {
        Start(1);
        Do("wait 2");
        // On day 1 the second camera sits at the main camera's position with orthographic size 16,
        // and the sun light's intensity matches Timeofday to two places.
        Assert.Equal(Camera.main.transform.position, GameObject.Find("Second Camera").transform.position);
        Assert.Equal(16f, GameObject.Find("Second Camera").GetComponent<Camera>().orthographicSize);
        Assert.Equal(Transition.Timeofday, SunLight.intensity, 2);

        Do("click 0 0", "wait 2");
        Assert.Contains(Host.Objects, o => o.name == "Footprint(Clone)");
        Assert.Contains(Host.Objects, o => o.name == "Dust(Clone)");
        Do("wait 12");
        // Walking leaves footprint and dust clones, and all of them are gone 12 seconds later; the
        // snapshot is then Draft.
        Assert.DoesNotContain(Host.Objects, o => o.name == "Footprint(Clone)" || o.name == "Dust(Clone)");
        Assert.Equal("Draft", AudioMixerSnapshot.current.name);

        foreach (var goat in Tagged("Goat"))
        {
            bool near = Vector3.Distance(goat.transform.position, Player.transform.position) < 5;
            // Goats within five units of the player do not graze, and farther ones do.
            Assert.Equal(!near, goat.GetComponent<Animator>().GetBool("Graze"));
        }
        Assert.True(Until(() => Tagged("Goat").Any(g => g.GetComponent<AudioSource>().isPlaying), 45));
        Do("click Player", "wait 0.5", "click Call Goats Button");
        Assert.True(Until(() => Tagged("Goat").Any(g => g.GetComponent<Animator>().GetBool("move")), 5));
        var walker = Tagged("Goat").First(g => g.GetComponent<Animator>().GetBool("move"));
        // A goat walking to the call has its Animator Speed at 1.
        Assert.Equal(1f, walker.GetComponent<Animator>().GetFloat("Speed"));

        SongBird bird = null;
        // The assignment inside the lambda keeps the first sitting song bird, so the later steps
        // act on that one bird.
        Assert.True(Until(() => (bird = Tagged("Song Bird").Select(b => b.GetComponent<SongBird>()).FirstOrDefault(b => b.sitting)) != null, 120));
        Assert.False(bird.GetComponent<Animator>().GetBool("Flight"));
        // Clicking the ground at the bird's x and z sends the player to it, and it takes flight.
        Do("click " + bird.transform.position.x + " " + bird.transform.position.z);
        Assert.True(Until(() => !bird.sitting, 20));
        Assert.True(Until(() => bird == null, 60));
    }

    [Fact]
    public void SongBirdsStayAwayFromDaySix()
    {
        Start(5);
        Assert.True(Until(() => God.dayCount == 6, 400));
        // From day 6, no song bird appears in 40 seconds.
        Assert.False(Until(() => Tagged("Song Bird").Length > 0, 40));
    }

    [Fact]
    public void PanelsAndKeys()
    {
        Start();
        Do("key H", "wait 2");
        Assert.True(Get<CanvasGroup>("Instructions").alpha >= 1f);
        Do("key H", "wait 2");
        Assert.True(Get<CanvasGroup>("Instructions").alpha <= 0f);
        var debug = GameObject.Find("Debug Panel").GetComponentsInChildren<UnityEngine.UI.Text>();
        // The debug panel's Text children are taken in hierarchy order: index 9 holds the day and
        // index 1 the milk collected.
        Assert.Equal("DAY:  0", debug[9].text);
        Assert.Equal("MILK COLLECTED:  0", debug[1].text);

        var spawner = Get<GoatSpawner>("Goat Spawner");
        Object.Destroy(spawner.goatArray[0]);
        Do("wait 0.1", "key L");
        // After one goat is destroyed, key L leaves a single entry in goatArray.
        Assert.Single(spawner.goatArray);

        var agent = GameObject.Find("Test Agent");
        Do("key A", "wait 3");
        Assert.True(agent.transform.position.x < 13);

        Do("key Y", "wait 1");
        Assert.True(Transition.pauseLerping);

        Do("key K", "wait 1");
        Assert.Empty(Tagged("Ghost Goat"));
        Do("key G", "key F", "key C", "wait 1");
        // Without cheats, K, G, F and C change nothing: no ghost goat, the one goat left, two
        // bales and no cheese.
        Assert.Single(Tagged("Goat"));
        Assert.Equal(2, Tagged("Hay").Length);
        Assert.Empty(Tagged("Cheese"));

        God.cheatsOn = true;
        // With cheatsOn, each key adds one of its kind: a goat, a bale, a cheese and a ghost goat;
        // more ghost goats then follow until there are at least four.
        Do("key G", "key F", "key C", "key K", "wait 1");
        Assert.Equal(2, Tagged("Goat").Length);
        Assert.Equal(3, Tagged("Hay").Length);
        Assert.Single(Tagged("Cheese"));
        Assert.Single(Tagged("Ghost Goat"));
        Assert.True(Until(() => Tagged("Ghost Goat").Length >= 4, 400));
    }

    [Fact]
    public void CheatKeysOAndPRunTheTransitions()
    {
        Start();
        God.cheatsOn = true;
        // P is pressed only after the opening fade has finished above 0.98, and it runs Timeofday
        // down below 0.02.
        Assert.True(Until(() => !Transition.lerping && Transition.Timeofday > 0.98f, 40));
        Do("key P", "wait 5");
        Assert.True(Transition.Timeofday < 0.9f);
        Assert.True(Until(() => !Transition.lerping, 40));
        Assert.True(Transition.Timeofday < 0.02f);
        // With intro off, O raises Timeofday above 0.1 within five seconds.
        Transition.intro = false;
        Do("key O", "wait 5");
        Assert.True(Transition.Timeofday > 0.1f);
    }
}
