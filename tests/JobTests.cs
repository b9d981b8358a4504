/*
 * These tests play the game by sending text commands to Host: clicks, keys held for some frames,
 * tilts, held buttons and bare frames. Host writes scene loads, sounds, animations, prints and
 * quitting into a StringWriter. Each test then checks named objects' components, positions and
 * tags, PlayerPrefs, and that output. Run clears the writer first, so its return value covers only
 * the commands it was given. The small static helpers find objects by name through Host.Named, and
 * the scene fields read back from them (TimeLeft, TotalCarsHit, currentRooms) belong to the
 * running scene's scripts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, driven through the start's scenes as a player does, then the
/// rules those jobs rest on. Each test starts from a fresh engine and fresh PlayerPrefs.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Host writes into this writer for the whole test; Run clears it before each batch of
    /// commands.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for every test, so Host.Start runs once before each test with
    /// that test's writer.
    /// </summary>
    public JobTests() => Host.Start(output);

    /// <summary>
    /// Commands run in the given order, so later ones act on the scene the earlier ones opened. The
    /// text returned holds only what these commands printed.
    /// </summary>
    string Run(params string[] commands)
    {
        // Without this clear, output from earlier commands would still be in the buffer, and
        // asserts that some output is missing would fail.
        output.GetStringBuilder().Clear();
        foreach (var command in commands) Host.Command(command);
        return output.ToString();
    }

    static T Get<T>(string name) => Host.Named(name).GetComponent<T>();
    static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// Uses activeInHierarchy, the same check Button.Press makes before it calls a handler. So
    /// "shown" matches whether a click on the object would count.
    /// </summary>
    static bool Shown(string name) => Host.Named(name).activeInHierarchy;
    static Vector3 Where(string name) => Host.Named(name).transform.position;
    static PlayerController Car => Get<PlayerController>("Player");
    /// <summary>
    /// Returns a tuple so that both keys can be compared in one Assert.Equal.
    /// </summary>
    static (int, int) Prefs(string a, string b) => (PlayerPrefs.GetInt(a), PlayerPrefs.GetInt(b));
    /// <summary>
    /// Returns the sprite names in the order the buttons are given. At the start, Sounds, Missions
    /// and Controls show SoundOn, Mission1 and Mission2.
    /// </summary>
    static string[] Sprites(params string[] buttons) => buttons.Select(b => Get<Button>(b).image.sprite.name).ToArray();

    /// <summary>
    /// SceneManager.LoadScene only asks for the load, and the load happens at the end of a frame.
    /// The frames let the load take place before the test reads the menu.
    /// </summary>
    void OpenMenu()
    {
        SceneManager.LoadScene(0);
        Run("frames 2");
    }

    /// <summary>
    /// PlayMode1 opens the mode panel, PlayCalled loads scene 1 GamePlay, and Start begins the run
    /// in that scene.
    /// </summary>
    void StartRun() => Run("click PlayMode1", "click PlayCalled", "click Start");

    /// <summary>
    /// Putting the pickup on the car and running one frame is enough for it to count. The car does
    /// not have to drive to the pickup.
    /// </summary>
    void Collect(string pickup)
    {
        Host.Named(pickup).transform.position = Where("Player");
        Run("frames 1");
    }

    // Main menu

    [Fact]
    public void MenuShowsTheSavedStateAndStoresTheCarStatsOnce()
    {
        // The first two checks read the state from a fresh start. The prefs are then changed and
        // the menu is reopened to show that it reads them. Car1MaxSpeed stays 99 afterwards, so
        // the menu does not write the stats again once they are stored.
        Assert.Equal(new[] { "SoundOn", "Mission1", "Mission2" }, Sprites("Sounds", "Missions", "Controls"));
        Assert.Equal((50, 5), Prefs("Car1MaxSpeed", "Car5Turbo"));
        foreach (var key in new[] { "Sound", "Missions", "Controls" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("Car1MaxSpeed", 99);
        PlayerPrefs.SetInt("Balance", 7);
        PlayerPrefs.SetInt("XP", 30);
        PlayerPrefs.SetInt("Gems", 2);
        OpenMenu();
        Assert.Equal(new[] { "SoundOff", "Mission2", "Mission1" }, Sprites("Sounds", "Missions", "Controls"));
        Assert.True(AudioListener.pause);
        Assert.Equal(99, PlayerPrefs.GetInt("Car1MaxSpeed"));
        Assert.Equal(("7", "30", "2"), (Text("MainCoins"), Text("MainXP"), Text("MainGems")));
    }

    [Fact]
    public void PlayModeSavesTheModeAndOpensTheModePanel()
    {
        // PlayMode2 is still locked at the start, and Button.Press skips buttons that are not
        // interactable. So GameMode stays unset until the PlayMode4 click.
        Run("click PlayMode2");
        Assert.False(PlayerPrefs.HasKey("GameMode"));
        Run("click PlayMode4");
        Assert.Equal(4, PlayerPrefs.GetInt("GameMode"));
        Assert.True(Shown("ModePanel"));
        Assert.False(Shown("MainPanel"));
    }

    /// <summary>
    /// The two counts are not added together. Hits 6 with drives 15 gives 21, yet mode 3 stays
    /// locked. Mode 2 needs one count above 5, and mode 3 needs one count above 15.
    /// </summary>
    [Theory]
    [InlineData(5, 5, false, false)]
    [InlineData(6, 15, true, false)]
    [InlineData(1, 16, true, true)]
    public void ModesUnlockAtFiveAndFifteenMissionsOfEitherKind(int hits, int drives, bool mode2, bool mode3)
    {
        PlayerPrefs.SetInt("HitsMissionsCompleted", hits);
        PlayerPrefs.SetInt("DriveMissionsCompleted", drives);
        OpenMenu();
        Assert.Equal((mode2, mode3), (Get<Button>("PlayMode2").interactable, Get<Button>("PlayMode3").interactable));
        // Each lock label is shown exactly when its mode is locked.
        Assert.Equal((!mode2, !mode3), (Shown("TextMode2"), Shown("TextMode3")));
    }

    [Fact]
    public void PlaySavesTheSelectedCarsStatsAndLoadsTheRun()
    {
        Assert.Contains("scene: 1 GamePlay", Run("click PlayMode1", "click PlayCalled"));
        Assert.Equal((50, 5), Prefs("MaxSpeed", "Turbo"));
    }

    [Fact]
    public void SettingsToggleMissionsControlsAndSound()
    {
        // Both toggles go to 1 and swap sprites (Missions to Mission2, Controls to Mission1). A
        // second click on each, further down, sets them back.
        Run("click Settings", "click Missions", "click Controls");
        Assert.True(Shown("SettingsPanel"));
        Assert.Equal((1, 1), Prefs("Missions", "Controls"));
        Assert.Equal(new[] { "Mission2", "Mission1" }, Sprites("Missions", "Controls"));
        // The first Sounds click turns sound off and pauses the listener, so no click sound plays.
        // The second click turns it back on and plays ButtonClick.
        Assert.DoesNotContain("sound:", Run("click Sounds"));
        Assert.Equal((1, true), (PlayerPrefs.GetInt("Sound"), AudioListener.pause));
        Assert.Contains("sound: ButtonClick", Run("click Sounds"));
        Run("click Missions", "click Controls", "click CloseSettings");
        Assert.Equal(new[] { "SoundOn", "Mission1", "Mission2" }, Sprites("Sounds", "Missions", "Controls"));
        Assert.Equal((0, 0), Prefs("Missions", "Controls"));
        Assert.False(Shown("SettingsPanel"));
    }

    [Fact]
    public void CreditsCloseOnAnyClick()
    {
        Run("click Credits");
        Assert.True(Shown("CreditsPanel"));
        // Any mouse press closes the credits, not only a close button.
        Run("key Mouse0 1");
        Assert.False(Shown("CreditsPanel"));
    }

    [Fact]
    public void BackClosesTheModePanelElseTogglesTheQuitPromptAndYesQuits()
    {
        // On the mode panel, Escape returns to the main panel. After that, Back toggles the quit
        // prompt open and shut.
        Run("click PlayMode1", "key Escape 1");
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("ModePanel"));
        Run("click Back");
        Assert.True(Shown("QuitPanel"));
        Run("click Back");
        Assert.False(Shown("QuitPanel"));
        Run("click Back", "click No");
        Assert.False(Shown("QuitPanel"));
        // Yes writes "quit" and sets Engine.HasQuit.
        Assert.Contains("quit", Run("click Back", "click Yes"));
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void RewardedAdButtonsOfBothScenesRaiseCallAdAndRewardAd()
    {
        Run("click RewardedAd");
        Assert.Equal((1, 1), Prefs("CallAd", "RewardAd"));
        // Both are cleared to 0 so the second check proves that the GamePlay scene's button sets
        // them again.
        PlayerPrefs.SetInt("CallAd", 0);
        PlayerPrefs.SetInt("RewardAd", 0);
        Run("click PlayMode1", "click PlayCalled", "click RewardedAd");
        Assert.Equal((1, 1), Prefs("CallAd", "RewardAd"));
    }

    // The run

    [Theory]
    [InlineData(0, "DriveMissionsCompleted", "COVER 1500 TO EARN 1 GEM")]
    [InlineData(1, "HitsMissionsCompleted", "HIT 15 CARS TO EARN 1 GEM")]
    public void BeforeTheStartTheMissionAndTheTotalsShow(int missions, string count, string goal)
    {
        // Missions 0 shows the drive goal and 1 the hits goal. The mission title uses the stored
        // count of that kind.
        PlayerPrefs.SetInt("Missions", missions);
        PlayerPrefs.SetInt(count, 3);
        PlayerPrefs.SetInt("Balance", 12);
        PlayerPrefs.SetInt("Gems", 4);
        PlayerPrefs.SetInt("Ranking", 2);
        Run("click PlayMode1", "click PlayCalled", "frames 1");
        Assert.Equal(("MISSON NO. 3", goal), (Text("RunGoalTitle"), Text("RunGoal")));
        Assert.Equal(("12", "4", "2"), (Text("TotalCoins"), Text("TotalGems"), Text("Ranking")));
    }

    [Fact]
    public void StartShowsTheRunStartsTheTrafficAndSetsTheCube2000Ahead()
    {
        StartRun();
        Run("frames 1");
        Assert.True(Shown("RunPanel"));
        Assert.False(Shown("BeforeStartPanel") || Shown("UpperPanel"));
        Assert.True(TrafficGenerator.Instance.IsGameStarted);
        // The cube is placed from the car's starting position, not its current one.
        Assert.Equal(Car.InitPos.z + 2000, Where("TimeResetCube").z);
    }

    [Fact]
    public void TheCarSpeedsUpToMaxSpeedShowsTheDistanceSteersWithinTheRoadAndBrakes()
    {
        StartRun();
        // After 100 frames the car has reached MaxSpeed 50. The distance label shows
        // DistanceCovered rounded.
        Run("frames 100");
        Assert.Equal(50, Car.Speed);
        Assert.True(Car.DistanceCovered > 50);
        Assert.Equal(Mathf.Round(Car.DistanceCovered).ToString(), Text("Distance"));
        // The x ranges mark the road's edges, near -203 and -215, which the car does not pass
        // however long a key is held. The traffic test checks the same bounds.
        Run("key D 100");
        Assert.InRange(Where("Player").x, -203f, -202.8f);
        Run("key A 200");
        Assert.InRange(Where("Player").x, -215.2f, -215f);
        // Five braking frames take the speed from 50 down to 29.
        Run("key Space 5");
        Assert.Equal(29, Car.Speed);
    }

    [Theory]
    [InlineData(0, 0.55f)]
    [InlineData(1, -1.6f)]
    public void TiltSteersWithControls0AndTheHeldButtonsWithControls1(int controls, float moved)
    {
        // Both the tilt and the held Left button are sent in both cases, so the shift shows which
        // input the mode reads. Controls 0 moves 0.55 right with the tilt, and Controls 1 moves
        // 1.6 left with the button.
        PlayerPrefs.SetInt("Controls", controls);
        StartRun();
        var x = Where("Player").x;
        Run("tilt 0.05 0 0", "hold Left 10");
        Assert.Equal(x + moved, Where("Player").x, 2);
    }

    [Fact]
    public void CountdownShowsThenTheContinueOfferStopsTheCarThenTheRunEnds()
    {
        StartRun();
        Run("frames 25");
        Assert.Equal("00:19", Text("Timer"));
        // The continue offer comes once the countdown runs out, and the car slows to a stop there.
        // If nothing is chosen, the results follow some frames later.
        Run("frames 950");
        Assert.True(Shown("ContinuePanel"));
        Assert.False(Shown("RunPanel"));
        Assert.True(Car.Speed <= 1);
        Run("frames 260");
        Assert.True(Shown("ResultsPanel"));
        Assert.True(Car.IsGameOver);
    }

    [Fact]
    public void ContinueSpendsOneGemForSpeed50AndAFreshCountdownAndNeedsAGem()
    {
        StartRun();
        // With 0 gems the click leaves the offer open. With 1 gem the gem is spent and the run
        // resumes. TimeLeft is 30 minus one frame of 0.02 seconds, the same frame step the pickup
        // test uses.
        Run("frames 960");
        PlayerPrefs.SetInt("Gems", 0);
        Run("click Continue");
        Assert.True(Shown("ContinuePanel"));
        PlayerPrefs.SetInt("Gems", 1);
        Run("click Continue");
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
        Assert.True(Shown("RunPanel"));
        Assert.False(Shown("ContinuePanel"));
        Assert.Equal(50, Car.Speed);
        Assert.Equal(29.98f, GamePlayManager.Instance.TimeLeft, 3);
    }

    [Fact]
    public void ResultsShowTheDistancesAndCoinsAndTheXpIsPostedForARank()
    {
        PlayerPrefs.SetInt("Balance", 5);
        // A large XP total makes the posted rank 1. The XP gained equals the covered distance, or
        // one less, because the label shows a rounded value.
        PlayerPrefs.SetInt("XP", 1000000);
        StartRun();
        Run("frames 1250");
        Assert.True(Shown("ResultsPanel"));
        var coins = GamePlayManager.Instance.CoinsCount;
        var covered = int.Parse(Text("CoveredDistance"));
        Assert.True(covered > 500 && coins > 0);
        // With no earlier best, the best distance equals this run's distance. The coins of the run
        // are added to Balance.
        Assert.Equal((Text("CoveredDistance"), coins.ToString()), (Text("BestDistance"), Text("ResultsCoins")));
        Assert.Equal(5 + coins, PlayerPrefs.GetInt("Balance"));
        Assert.InRange(PlayerPrefs.GetInt("XP") - 1000000 - covered, -1, 0);
        Assert.Equal((1, "1"), (PlayerPrefs.GetInt("Ranking"), Text("Ranking")));
        Assert.Contains("scene: 1 GamePlay", Run("click PlayAgain"));
    }

    [Fact]
    public void PauseFreezesTheRunResumeGoesOnRestartAndHomeReload()
    {
        StartRun();
        Run("frames 10", "click Pause");
        Assert.True(Shown("PausePanel"));
        // Neither the car's z nor TimeLeft changes during 50 paused frames.
        var frozen = (Where("Player").z, GamePlayManager.Instance.TimeLeft);
        Run("frames 50");
        Assert.Equal(frozen, (Where("Player").z, GamePlayManager.Instance.TimeLeft));
        Run("click Resume", "frames 5");
        Assert.True(Shown("RunPanel"));
        Assert.True(Where("Player").z > frozen.Item1);
        Assert.Contains("scene: 1 GamePlay", Run("click Pause", "click Restart"));
        // Restarting from the pause menu leaves time running at normal speed. That is why Start
        // can be clicked straight after the reload.
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("scene: 0 MainMenu", Run("click Start", "click Pause", "click Home"));
    }

    [Fact]
    public void ACoinIsCountedWithASoundThenRemovedAfterOneSecond()
    {
        StartRun();
        var coin = Host.Named("Coin");
        // The coin is placed 2 units ahead of the car.
        coin.transform.position = Where("Player") + new Vector3(0, 0, 2);
        // Braking keeps the car behind the coin, so it stays in view.
        Assert.Contains("sound: CoinsCollect", Run("key Space 10"));
        Assert.Equal("1", Text("Coins"));
        // The coin is still active 45 frames (0.9 s) after it was taken and gone after 60 (1.2 s),
        // which fits a one-second delay.
        Run("key Space 35");
        Assert.True(coin.activeInHierarchy);
        Run("key Space 15");
        Assert.False(coin.activeInHierarchy);
    }

    [Fact]
    public void MagnetPullsCoinsWithinTenTowardTheCarForMagnetTime()
    {
        StartRun();
        Collect("MagnetPickup");
        Assert.True(Car.IsMagnetActive && Shown("MagnetWave"));
        var coin = Host.Named("Coin");
        // Eight units is inside the magnet's range of ten, and one frame brings the coin within 6.
        // After 510 more frames (10.2 s) the magnet has run out.
        coin.transform.position = Where("Player") + new Vector3(0, 0, 8);
        Run("frames 1");
        Assert.True(Vector3.Distance(Where("Player"), coin.transform.position) < 6);
        Run("frames 510");
        Assert.False(Car.IsMagnetActive || Shown("MagnetWave"));
    }

    [Fact]
    public void ShieldGuardsTheCarForShieldTime()
    {
        StartRun();
        Collect("ShieldPickup");
        Assert.Equal("PlayerGuard", Host.Named("Player").tag);
        Run("frames 510");
        Assert.Equal("Player", Host.Named("Player").tag);
        Assert.False(Shown("ShieldWave"));
    }

    [Fact]
    public void TurboGivesSpeed70AndMaxSpeedPlus20ForTurboTimeThen50()
    {
        StartRun();
        Collect("TurboPickup");
        // MaxSpeed rises from 50 to 70 for the turbo, and the Guard tag also protects the car
        // during it.
        Assert.Equal((70f, 70f, "PlayerGuard"), (Car.Speed, Car.MaxSpeed, Host.Named("Player").tag));
        Run("frames 255");
        Assert.Equal((50f, 50f, "Player"), (Car.Speed, Car.MaxSpeed, Host.Named("Player").tag));
    }

    [Fact]
    public void TimerAddsFiveSecondsAndPickupsMoveAtTrafficSpeed()
    {
        StartRun();
        var z = Where("TimerPickup").z;
        Run("frames 10");
        // Pickups move each frame by 0.02 times the traffic car speed. Ten frames give 0.2 ×
        // speed.
        Assert.Equal(z + 10 * 0.02f * trafficCar.Instance.speed, Where("TimerPickup").z, 3);
        var left = GamePlayManager.Instance.TimeLeft;
        Collect("TimerPickup");
        Assert.Equal(left + 5 - 0.02f, GamePlayManager.Instance.TimeLeft, 3);
    }

    /// <summary>
    /// Max speeds of 50 and 60 reset the clock to 30 seconds. Above 60, such as 61, it resets to
    /// 21.
    /// </summary>
    [Theory]
    [InlineData(50, 30)]
    [InlineData(60, 30)]
    [InlineData(61, 21)]
    public void TheCubeResetsTheTimeByMaxSpeedMovesOnAndPlaysItsNotice(int maxSpeed, float seconds)
    {
        PlayerPrefs.SetInt("Car1MaxSpeed", maxSpeed);
        StartRun();
        var cube = Host.Named("TimeResetCube");
        cube.transform.position = Where("Player");
        var z = cube.transform.position.z;
        Assert.Contains("animation: TimeResetNotice TimerAnim", Run("frames 1"));
        Assert.Equal(seconds, GamePlayManager.Instance.TimeLeft);
        Assert.Equal(z + 2000, cube.transform.position.z);
    }

    /// <summary>
    /// TotalCarsHit is set directly so the hits goal can be met without hitting cars. The frame
    /// counts are enough for each goal.
    /// </summary>
    [Theory]
    [InlineData(0, "DriveMissionsCompleted", 560)]
    [InlineData(1, "HitsMissionsCompleted", 180)]
    public void AMetGoalAddsOneMissionOfItsKindAndOneGem(int missions, string count, int frames)
    {
        PlayerPrefs.SetInt("Missions", missions);
        StartRun();
        GamePlayManager.Instance.TotalCarsHit = 1;
        Run("frames " + frames);
        Assert.Equal((2, 1), Prefs(count, "Gems"));
    }

    [Theory]
    [InlineData(1, "Mode1Room(Clone)")]
    [InlineData(3, "Mode3Room(Clone)")]
    [InlineData(4, "Mode1Room(Clone)")]
    public void RoomsOfTheChosenModeAreAddedAheadAndRemovedBehind(int mode, string room)
    {
        // Sixteen hit missions unlock mode 3, so every listed mode can be clicked. Mode 4 uses the
        // Mode1 rooms.
        PlayerPrefs.SetInt("HitsMissionsCompleted", 16);
        OpenMenu();
        Run("click PlayMode" + mode, "click PlayCalled", "click Start");
        var rooms = Get<GroundController>("Player").currentRooms;
        var first = rooms[0];
        Run("frames 350");
        // The first room is both deactivated and dropped from currentRooms, while new rooms keep
        // appearing ahead of the car.
        Assert.False(first.activeInHierarchy || rooms.Contains(first));
        Assert.True(rooms.Last().transform.position.z > Where("Player").z);
        Assert.All(rooms.Append(first), r => Assert.Equal(room, r.name));
    }

    [Fact]
    public void CSwitchesToModeTwoRoomsAndThePassedRoadBlockMovesAhead()
    {
        StartRun();
        // C prints "Road Change", and the rooms added after it are Mode2 rooms. The road blocks
        // end at z 300 and 500.
        Assert.Contains("print: Road Change", Run("key C 1", "frames 400"));
        Assert.Equal("Mode2Room(Clone)", Get<GroundController>("Player").currentRooms.Last().name);
        Assert.Equal((300f, 500f), (Where("RoadBlock1").z, Where("RoadBlock2").z));
    }

    /// <summary>
    /// Counts only active objects that have a trafficCar component.
    /// </summary>
    static List<trafficCar> Traffic() =>
        Engine.SceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<trafficCar>()).Where(c => c != null).ToList();

    [Fact]
    public void AfterTheStartTrafficIsPutAheadOnTheRoadAndDrivesAtItsSpeed()
    {
        // Before Start, one traffic car is present. A second one appears after Start, within the
        // road's x bounds and more than 100 units ahead of the car.
        Run("click PlayMode1", "click PlayCalled", "frames 200");
        Assert.Single(Traffic());
        Run("click Start", "frames 105");
        var car = Traffic().Last();
        Assert.Equal(2, Traffic().Count);
        Assert.InRange(car.transform.position.x, -215f, -203f);
        Assert.True(car.transform.position.z > Where("Player").z + 100);
        var z = car.transform.position.z;
        Run("frames 10");
        Assert.Equal(z + 0.2f * car.speed, car.transform.position.z, 3);
    }

    [Fact]
    public void BoostGivesSpeed80AndMarksTheGeneratorBoosted()
    {
        StartRun();
        Run("click Boost");
        Assert.Equal(80, Car.Speed);
        Assert.True(TrafficGenerator.Instance.IsBoosted);
    }

    [Fact]
    public void PickupsAreRemovedOnceOutOfView()
    {
        StartRun();
        var coin = Host.Named("Coin");
        var room = coin.transform.parent.gameObject;
        // Steering left for 210 frames leaves the coin behind and out of view. The coin is
        // deactivated while its room parent stays, and no coin is counted.
        Run("key A 210");
        Assert.False(coin.activeInHierarchy);
        Assert.True(room.activeInHierarchy);
        Assert.Equal("0", Text("Coins"));
    }

    [Fact]
    public void CoinsCollectionPullsCoinsWithinTenAndMgnetCollectableFindsThePlayer()
    {
        StartRun();
        var coin = Host.Named("Coin");
        // Each coin finds the player's transform by itself.
        Assert.Same(Host.Named("Player").transform, coin.GetComponent<MgnetCollectable>().Player);
        var player = Where("Player");
        coin.transform.position = player + new Vector3(0, 0, 8);
        // A coin 8 units ahead is pulled to 5.5, which is 2.5 nearer. A coin 11 units away is
        // outside the range of ten and does not move.
        Get<CoinsCollection>("Player").magneticCoins();
        Assert.Equal(player.z + 5.5f, coin.transform.position.z, 3);
        coin.transform.position = player + new Vector3(0, 0, 11);
        Get<CoinsCollection>("Player").magneticCoins();
        Assert.Equal(player.z + 11, coin.transform.position.z, 3);
    }
}
