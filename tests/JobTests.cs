/*
 * Plays the game through its text commands and engine loop, one xUnit test per scenario, and
 * checks the printed screen, PlayerPrefs, the game's static fields and the captured log. Each
 * constructor puts every static field back to a snapshot taken once, so no test sees another's
 * state; because that state is process-wide, the assembly turns parallel test runs off. Play feeds
 * command lines to Program.Run. A frame is 0.02 s of game time at time scale 1, so frame counts
 * here are timings: 100 frames is 2 s. Helpers chain the clicks that reach a level and the hits
 * that use up every life.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game as the example does: its scenes, its commands, the same engine loop.
public class JobTests
{
    /// <summary>
    /// Static, so it outlives each test instance, and filled only by the first constructor, before
    /// any test has run. For reference-type fields it holds the objects themselves, not copies.
    /// </summary>
    static Dictionary<FieldInfo, object> start;
    /// <summary>
    /// A new writer for each test, so the Contains checks on the log see only this test's output.
    /// </summary>
    StringWriter log = new StringWriter();

    // A new start: the game's and the engine's static fields as the program began (collections emptied, so
    // PlayerPrefs are cleared), the main menu loaded, the log captured.
    public JobTests()
    {
        // Takes the static fields of every type in the game's, the engine's and the program's
        // assemblies. Constants and readonly fields are left out because they can't be set back,
        // and so are fields of open generic types, which have no value to read.
        start ??= new[] { typeof(CarSelection), typeof(GameObject), typeof(Program) }.SelectMany(t => t.Assembly.GetTypes())
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.ContainsGenericParameters).ToDictionary(f => f, f => f.GetValue(null));
        // A collection field gets its first object back, but the last test may have filled that
        // object in place, so it is also emptied. Any object with a public parameterless Clear is
        // handled this way, so it starts each test empty whatever it held when the snapshot was
        // taken.
        foreach (var (field, value) in start)
        {
            field.SetValue(null, value);
            value?.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null);
        }
        // Everything written to the console's error stream from here on lands in this test's log.
        Console.SetError(log);
        Program.Start();
    }

    /// <summary>
    /// Runs the lines in order, each after the effects of the one before, and joins their output.
    /// </summary>
    static string Play(params string[] lines) => string.Concat(lines.Select(Program.Run));
    static string Screen() => Play("show");
    /// <summary>
    /// No level is picked on the way, so the level played is whatever LevelID holds.
    /// </summary>
    static void ToLevel() => Play("click MainMenu OnPlay", "click CarSelection OnSelect", "click LevelSelection OnSelect");

    /// <summary>
    /// Ten hits with 101 frames (2.02 s) after each one. The tests expect this to take life from 10
    /// to 0, and the helicopter test shows that a single hit leaves 9.
    /// </summary>
    static void Crash()
    {
        for (int i = 0; i < 10; i++)
            Play("hit Player1 Traffic", "frames 101");
    }

    [Fact]
    public void MainMenu()
    {
        Play("click MainMenu OnPlay");
        Assert.StartsWith("CarSelection\n", Screen());
        // Loads build index 1 straight away, the main menu, without going through a command.
        UnityPlayer.Load(1);
        Assert.Contains("MoPub: banner banner at BOTTOM_CENTER", log.ToString());
        Assert.Contains("Analytics: view MainMenu", log.ToString());
        Play("key Escape");
        Assert.Contains("  ExitDialog\n", Screen());
        // While the exit dialog is open, game time stands still.
        Assert.Equal(0, Time.timeScale);
        Play("click MainMenu OnNo", "click MainMenu OnMoreApps");
        Assert.DoesNotContain("ExitDialog", Screen());
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("OpenURL market://search?q=pub:AGame", log.ToString());
        // "Ads" is the remove-ads key. Once it is set, a single frame is enough to hide the
        // RemoveAds button.
        PlayerPrefs.SetInt("Ads", 1);
        Play("frames 1");
        Assert.DoesNotContain("RemoveAds", Screen());
        Play("click MainMenu OnYes");
        Assert.True(UnityPlayer.quit);
    }

    [Fact]
    public void BrowseBikes()
    {
        Play("click MainMenu OnPlay", "click CarSelection OnNext", "click CarSelection OnNext");
        var screen = Screen();
        // The third bike is locked, so it shows its price and the Select button is missing.
        Assert.Contains("  Bike3\n  CarSelection\n  Locked\n  Price \"x 8000\"\n  Speed (16, 5, 1)\n  Handling (9, 5, 1)\n  Durability (12, 5, 1)\n", screen);
        Assert.DoesNotContain("  Select\n", screen);
        // Five OnNext presses in all still show Bike5, so OnNext stops at the last bike. The four
        // OnPrev presses that follow walk back 5, 4, 3, 2 to Bike1.
        Play("click CarSelection OnNext", "click CarSelection OnNext", "click CarSelection OnNext");
        Assert.Contains("  Bike5\n  CarSelection\n  Locked\n  Price \"x 36000\"\n  Speed (30, 5, 1)\n", Screen());
        Play("click CarSelection OnPrev", "click CarSelection OnPrev", "click CarSelection OnPrev", "click CarSelection OnPrev");
        Assert.Contains("  Bike1\n  CarSelection\n  Select\n  Speed (12, 5, 1)\n  Handling (10, 5, 1)\n", Screen());
    }

    [Fact]
    public void BuyBikeWithCash()
    {
        PlayerPrefs.SetInt("TotalCash", 9000);
        // 9000 cash buys Bike3 at 8000 and leaves 1000.
        Play("click MainMenu OnPlay", "click CarSelection OnNext", "click CarSelection OnNext", "click CarSelection OnClickCash");
        Assert.Equal(1, PlayerPrefs.GetInt("bike3"));
        Assert.Contains("  Bike3\n  CarSelection\n  Select\n", Screen());
        Assert.Contains("TotalCash \"1000\"", Screen());

        // With 1000 cash, Bike4 is neither bought nor paid for. The BuyCash dialog takes the
        // bike's place until its cross closes it.
        Play("click CarSelection OnNext", "click CarSelection OnClickCash");
        Assert.Equal(0, PlayerPrefs.GetInt("bike4"));
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalCash"));
        Assert.Contains("  BuyCash\n", Screen());
        Assert.DoesNotContain("Bike4", Screen());
        Play("click CarSelection onClickCross");
        Assert.DoesNotContain("BuyCash", Screen());
        Assert.Contains("  Bike4\n", Screen());
    }

    [Fact]
    public void StorePurchasesGrantOnlyWhenPaid()
    {
        // AppStore answers unpaid, so neither the small cash pack nor unlock-all grants anything.
        Play("click MainMenu OnPlay", "click CarSelection onClickBuySmall", "click CarSelection onClickUnlockAll");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(0, PlayerPrefs.GetInt("bike5"));
        Assert.Contains("Store: bikeunlockall unpaid", log.ToString());

        AppStore.paid = true;
        // Once paid, the medium pack gives 30000 cash. UnlockNow on the third bike unlocks only
        // bike3, and one frame later the Locked marker is gone.
        Play("click CarSelection onClickBuyMedium", "click CarSelection OnNext", "click CarSelection OnNext", "click CarSelection onClickUnlockNow", "frames 1");
        Assert.Equal(30000, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("bike3"), PlayerPrefs.GetInt("bike4")));
        Assert.DoesNotContain("Locked", Screen());
        Play("click CarSelection onClickUnlockAll");
        Assert.Equal(1, PlayerPrefs.GetInt("bike5"));
    }

    [Fact]
    public void TakeTheBike()
    {
        Play("click MainMenu OnPlay", "click CarSelection OnNext", "click CarSelection OnSelect");
        // The selected vehicle is a zero-based child index: one OnNext from the first bike gives
        // 1.
        Assert.Equal(1, GameConstantsLocal.selectedVehicle);
        // MoPub reports "shown" only for an interstitial that was loaded earlier, so the selection
        // ad was loaded before this click.
        Assert.Contains("MoPub: interstitial interstitial_selection shown", log.ToString());
        Assert.StartsWith("LevelSelection\n", Screen());
        Play("click LevelSelection OnBack", "click CarSelection OnBack");
        Assert.StartsWith("MainMenu\n", Screen());
    }

    [Fact]
    public void LevelSelectionTakesUnlockedLevelsOnly()
    {
        // With two levels unlocked, picking level 3 leaves LevelID at 1, as the second SelectLevel
        // below shows.
        PlayerPrefs.SetInt("UnlockedLevel", 2);
        Play("click MainMenu OnPlay", "click CarSelection OnSelect", "click LevelSelection SelectLevel 1");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelID"));
        var screen = Screen();
        Assert.Contains("  1 [2D/LevelSelection/1_2]\n  2 [2D/LevelSelection/2_1]\n  3 [2D/LevelSelection/3_1]\n  Lock3\n", screen);
        Assert.Contains("LevelImage [Level1]", screen);

        Play("click LevelSelection SelectLevel 3");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelID"));
        Assert.Contains("  1 [2D/LevelSelection/1_2]\n", Screen());
        Play("click LevelSelection OnOK", "click LevelSelection OnSelect");
        Assert.StartsWith("Level\n", Screen());
        // levelNumber is LevelID minus one: level 1 gives 0.
        Assert.Equal(0, GameConstantsLocal.levelNumber);
    }

    [Fact]
    public void RideUntilTimeRunsOutThenGameOverCrashed()
    {
        ToLevel();
        Play("frames 10");
        var player = GameObject.Find("Player1").GetComponent<ObjectiveCollision>();
        // After 10 frames, or 0.2 s, the bar reads 1 − 0.003 × 0.2 = 0.9994, which is a drain of
        // 0.003 per second. It is checked to five decimal places.
        Assert.Equal(1 - 0.003 * 0.2, player.survivalBar, 5);
        player.survivalBar = 0.0001f;
        // The nearly empty bar runs out within 60 frames and opens the rewarded-video dialog
        // showing Count 4. Exactly one coroutine of the player's object is running at that point.
        Play("frames 60");
        Assert.Contains("  Count \"4\"\n  RewardedVideoDialog\n", Screen());
        Assert.Single(UnityPlayer.coroutines, c => c.owner == player);
        // With no choice made, 200 more frames (4 s) end the run as Crashed, with 500 cash earned
        // and banked.
        Play("frames 200");
        Assert.StartsWith("GameOver\n", Screen());
        Assert.Equal("Crashed", PlayerPrefs.GetString("GameOver"));
        Assert.Equal((500, 500), (PlayerPrefs.GetInt("LevelCash"), PlayerPrefs.GetInt("TotalCash")));
        Assert.Contains("  Fail\n", Screen());
        Assert.Contains("  LevelCash \"500\"\n", Screen());
    }

    [Fact]
    public void ContinueByRewardedVideoThenASecondCrashEndsTheRun()
    {
        ToLevel();
        Crash();
        Assert.Equal(0, GameConstantsLocal.life);
        Assert.Contains("  RewardedVideoDialog\n", Screen());
        Play("click ObjectiveCollision showVideo");
        // The watched video restores all 10 lives and game time runs at full speed again.
        Assert.Equal((10, 1f), (GameConstantsLocal.life, Time.timeScale));
        Assert.Contains("  LifeBar (1, 1, 1)\n", Screen());
        Assert.DoesNotContain("RewardedVideoDialog", Screen());
        Play("frames 400");
        Assert.StartsWith("Level\n", Screen());
        Assert.DoesNotContain("CaughtAnimation", Screen());

        // The second time lives run out, the run goes on to the caught animation and the
        // explosion, and then to GameOver.
        Crash();
        Play("frames 150");
        Assert.Contains("  CaughtAnimation\n", Screen());
        Assert.Contains("  Explosion\n", Screen());
        Play("frames 200");
        Assert.StartsWith("GameOver\n", Screen());
        Assert.Equal("Crashed", PlayerPrefs.GetString("GameOver"));
    }

    [Fact]
    public void CollectingEveryObjectiveCompletesTheLevel()
    {
        ToLevel();
        // One of the two objectives is taken: the count reads 1/2, a popup appears and the
        // objective object is gone.
        Play("enter Player1 Objective2");
        var screen = Screen();
        Assert.Contains("  Objectives \"1/2\"\n  Display\n", screen);
        Assert.DoesNotContain("Objective2", screen);
        Play("click ObjectiveCollision popupOff");
        Assert.Contains("  Fade\n", Screen());
        Play("frames 4");
        Assert.DoesNotContain("Display", Screen());
        Assert.DoesNotContain("Fade", Screen());

        // Taking the last objective ends the level within one frame. It pays 1000 cash and unlocks
        // level 2.
        Play("enter Player1 Objective1", "frames 1");
        Assert.StartsWith("GameOver\n", Screen());
        Assert.Contains("  Clear\n", Screen());
        Assert.Equal(("LevelComplete", 1000, 1000), (PlayerPrefs.GetString("GameOver"), PlayerPrefs.GetInt("LevelCash"), PlayerPrefs.GetInt("TotalCash")));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
    }

    [Fact]
    public void HelicopterWakesChasesHitsOnceAndBusts()
    {
        ToLevel();
        var helicopter = GameObject.Find("Helicopter").transform;
        Play("frames 100");
        // Until the player enters its trigger, the helicopter stays at x 30.
        Assert.Equal(30, helicopter.position.x);
        Play("enter Player1 Helicopter", "frames 100");
        // Once it is chasing, 2 s of game time bring it to between x 22 and x 24.
        Assert.InRange(helicopter.position.x, 22, 24);
        Play("frames 400");
        Assert.Equal(9, GameConstantsLocal.life);
        Assert.Contains("  LifeBar (0.9, 1, 1)\n", Screen());
        // While the player stays put, the helicopter hits only once, and the run then ends in the
        // caught animation.
        Play("frames 340");
        Assert.Equal(9, GameConstantsLocal.life);
        Assert.Contains("  CaughtAnimation\n", Screen());
        Play("frames 200");
        Assert.StartsWith("GameOver\n", Screen());

        // In a fresh level, moving the player away for 200 frames and then placing it at the
        // helicopter lets a second hit through, taking life from 9 to 8.
        UnityPlayer.Load(4);
        Play("enter Player1 Helicopter", "frames 500");
        Assert.Equal(9, GameConstantsLocal.life);
        var player = GameObject.Find("Player1").transform;
        player.position = new Vector3(-20, 0, 0);
        Play("frames 200");
        player.position = GameObject.Find("Helicopter").transform.position;
        Play("frames 1");
        Assert.Equal(8, GameConstantsLocal.life);
    }

    [Fact]
    public void FiringAtAChaserInRangeBlowsItUp()
    {
        ToLevel();
        Play("enter Player1 Police");
        // Twelve missile clicks after the police car comes in range set it burning, and its agent
        // and all four wheel spinners stop.
        for (int i = 0; i < 12; i++)
            Play("click RocketFire missileOn");
        Assert.Contains("  Police\n", Screen());
        Assert.Contains("  PoliceFire\n", Screen());
        var police = GameObject.Find("Police");
        Assert.False(police.GetComponent<NavMeshAgent>().enabled);
        Assert.All(Enumerable.Range(0, 4), i => Assert.False(police.transform.GetChild(i).GetComponent<WheelRotate>().enabled));
        // 251 frames (5.02 s) later the burnt car is removed.
        Play("frames 251");
        Assert.DoesNotContain("Police", Screen());

        UnityPlayer.Load(4);
        Play("enter Player1 Police", "click GunRotation gunOn", "frames 119");
        Assert.DoesNotContain("PoliceFire", Screen());
        // The gun destroys the car between its 119th and 121st frame of firing, that is, between
        // 2.38 s and 2.42 s.
        Play("frames 2", "click GunRotation gunOff");
        Assert.Contains("  PoliceFire\n", Screen());
        Assert.Contains("iTween: PunchPosition GunRotation z=-0.5 time=0.2 easetype=easeInElastic", log.ToString());
    }

    [Fact]
    public void GameOverScreen()
    {
        PlayerPrefs.SetString("GameOver", "LevelComplete");
        PlayerPrefs.SetInt("LevelID", 1);
        PlayerPrefs.SetInt("UnlockedLevel", 1);
        PlayerPrefs.SetInt("CallRU", 2);
        UnityPlayer.Load(5);
        var screen = Screen();
        Assert.Contains("  RateUsDialog\n", screen);
        // The total time shows 2 to 5 minutes and whole tens of seconds. Clearing level 1 with
        // only level 1 unlocked raises UnlockedLevel to 2.
        Assert.Matches("TotalTime \"[2-5]:[0-5]0\"", screen);
        Assert.Contains("  Next\n", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
        Play("click GameOver OnReview");
        Assert.DoesNotContain("RateUsDialog", Screen());
        Play("click GameOver OnNext");
        // Next goes to LevelID 2, which is zero-based levelNumber 1, in scene 4.
        Assert.Equal((2, 1, 4), (PlayerPrefs.GetInt("LevelID"), GameConstantsLocal.levelNumber, Application.loadedLevel));

        UnityPlayer.Load(5);
        // On the second load CallRU reads 1 and the rate-us dialog stays hidden.
        Assert.Equal(1, PlayerPrefs.GetInt("CallRU"));
        Assert.DoesNotContain("RateUsDialog", Screen());
        Play("click GameOver OnRestart");
        Assert.StartsWith("Level\n", Screen());
        UnityPlayer.Load(5);
        Play("click GameOver OnHome");
        Assert.StartsWith("MainMenu\n", Screen());
    }

    [Theory]
    [InlineData("Time'sUp")]
    [InlineData("Violation1")]
    [InlineData("Violation2")]
    public void GameOverOutcomesTagTheRunAndHideRestartAndNext(string outcome)
    {
        PlayerPrefs.SetString("GameOver", outcome);
        UnityPlayer.Load(5);
        var screen = Screen();
        Assert.Contains("  Tag [2D/GameOver/" + outcome + "]\n", screen);
        // Each of these outcomes shows its own tag image and hides both the Restart_1 and Next
        // buttons.
        Assert.DoesNotContain("Restart_1", screen);
        Assert.DoesNotContain("Next", screen);
    }

    [Fact]
    public void ClearingLevelTenHidesNext()
    {
        PlayerPrefs.SetString("GameOver", "LevelComplete");
        // levelNumber 9 is level 10, and after it Next is hidden.
        GameConstantsLocal.levelNumber = 9;
        UnityPlayer.Load(5);
        Assert.DoesNotContain("Next", Screen());
    }

    [Fact]
    public void ButtonHelper()
    {
        // Each helper is called by name, with the objects it acts on named after it.
        Play("key Escape", "click UIButtonHelper Exit_No ExitDialog", "click UIButtonHelper Toggle_GameObject_ActiveState Music",
            "click UIButtonHelper SetActive_False RemoveAds", "click UIButtonHelper SetActive_True ExitDialog");
        var screen = Screen();
        Assert.Contains("  ExitDialog\n", screen);
        Assert.DoesNotContain("RemoveAds", screen);
        Assert.DoesNotContain("Music", screen);
        Play("click UIButtonHelper Rate_Us ExitDialog Music");
        Assert.DoesNotContain("ExitDialog", Screen());
        Assert.Contains("  Music\n", Screen());
        Assert.Equal("rated", PlayerPrefs.GetString("rateUs"));
        Play("click UIButtonHelper Exit_Yes");
        Assert.True(UnityPlayer.quit);

        PlayerPrefs.SetInt("LevelID", 10);
        // From LevelID 10, LoadNext_Level goes back to level 1 (levelNumber 0) in scene 4.
        Play("click UIButtonHelper Load_Level 5", "click UIButtonHelper LoadNext_Level 4");
        Assert.Equal((1, 0, 4), (PlayerPrefs.GetInt("LevelID"), GameConstantsLocal.levelNumber, Application.loadedLevel));
    }

    [Fact]
    public void AnalyticsEventPickedInTheDropdown()
    {
        // GameAnalytics_Events has no members, so event 3 is sent as the bare number and logged as
        // "3".
        Play("click Dropdown set_value 3", "click EventGenerator SelectedCurrentValue");
        Assert.Contains("Analytics: event 3", log.ToString());
    }

    [Fact]
    public void LevelNumberText()
    {
        ToLevel();
        // After a fresh start with no level picked, the level's number text reads 5.
        Assert.Contains("  LevelNumber \"5\"\n", Screen());
    }

    [Fact]
    public void HeyzapRewardedAd()
    {
        Play("click RewardedVideoScript showRewardedAd");
        // Heyzap only shows an ad that was fetched after Start, so these three states in order
        // show that the ads were started and fetched before the click.
        Assert.Contains("Heyzap: incentivized show\nHeyzap: incentivized incentivized_result_complete\nHeyzap: incentivized hide\n", log.ToString());
    }

    [Fact]
    public void PlayButtonPulses()
    {
        Play("frames 3");
        // Within three frames the Play button's ping-pong pulse is started only once.
        Assert.Single(log.ToString().Split('\n'), l => l.StartsWith("iTween: PunchScale"));
        Assert.Contains("iTween: PunchScale Play x=0.9 time=2 y=0.9 looptype=pingpong", log.ToString());
    }
}
