// The host's part of the two scenes, which Unity would load from its scene files: it creates the
// objects that the scripts look up and fills their fields as the scenes would. It holds no game rule.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A button that is held: a press and a release, as the scene's pointer events give them.</summary>
public class HeldButton : Button
{
    /// <summary>
    /// The host's hold command calls these in its first and last frame. Left and Right get an empty
    /// onClick, so click on them does nothing.
    /// </summary>
    public Action Down, Up;
}

public static class Scenes
{
    /// <summary>
    /// These indexes and names are what a scene load is matched against. Engine.Reset clears the
    /// list, so this has to run again after each Reset.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(0, "MainMenu", MainMenu);
        Engine.AddScene(1, "GamePlay", GamePlay);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent: the
    /// player's camera sits 5 above and 10 behind it. Components added to an object made inactive
    /// get no Awake, Start or Update until it, or a copy of it, is active.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, z);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Names a bare asset so that the sound lines and show print a readable name.
    /// </summary>
    static T Named<T>(T asset, string name) where T : UnityEngine.Object
    {
        asset.name = name;
        return asset;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each button also gets an Image in button.image, which show reads for the sprite name.
    /// </summary>
    static T Click<T>(string name, Transform parent, Action onClick) where T : Button, new()
    {
        var o = Make(name, parent);
        var button = o.AddComponent<T>();
        button.image = o.AddComponent<Image>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Only the first name starts active; for the menu that is MainPanel, with the other five
    /// hidden.
    /// </summary>
    static GameObject[] Panels(Transform canvas, params string[] names) => names.Select((n, i) => Make(n, canvas, active: i == 0)).ToArray();

    /// <summary>
    /// Camera.main finds the camera by its MainCamera tag. Its z is the line behind which objects
    /// get OnBecameInvisible, and the returned AudioSource is handed to the menu as Source.
    /// </summary>
    static AudioSource MainCamera(Transform parent, float y, float z)
    {
        var camera = Make("MainCamera", parent, 0, y, z);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera.AddComponent<AudioSource>();
    }

    /// <summary>
    /// A null tag keeps the object's tag as it is, which is Untagged for a new object.
    /// </summary>
    static GameObject Collide(GameObject o, float radius, string tag = null)
    {
        o.AddComponent<Collider>().radius = radius;
        o.tag = tag ?? o.tag;
        return o;
    }

    /// <summary>A private [SerializeField] value, as the scene file sets it.</summary>
    static void Serialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>Scene 0: the main menu.</summary>
    static void MainMenu()
    {
        var source = MainCamera(null, 0, -10);
        var canvas = Make("Canvas").transform;
        var menu = Make("MenuManager").AddComponent<MainMenuManager>();
        // Each menu button passes its own object name to MainButtonCLick, so renaming one changes
        // the id the manager receives.
        Button MenuButton(string pid, GameObject panel) => Click<Button>(pid, panel.transform, () => menu.MainButtonCLick(pid));

        // The panel indexes used below are 0 MainPanel, 1 ModePanel, 2 LoadingPanel, 3
        // SettingsPanel, 4 CreditsPanel and 5 QuitPanel.
        var panels = menu.MenuPanels = Panels(canvas, "MainPanel", "ModePanel", "LoadingPanel", "SettingsPanel", "CreditsPanel", "QuitPanel");
        menu.Source = source;
        menu.ButtonClick = Named(new AudioClip(), "ButtonClick");
        menu.SoundOn = Named(new Sprite(), "SoundOn");
        menu.SoundOff = Named(new Sprite(), "SoundOff");
        menu.Mission1 = Named(new Sprite(), "Mission1");
        menu.Mission2 = Named(new Sprite(), "Mission2");
        menu.MainCoins = Label("MainCoins", panels[0].transform);
        menu.MainXP = Label("MainXP", panels[0].transform);
        menu.MainGems = Label("MainGems", panels[0].transform);
        menu.SelectionCoins = Label("SelectionCoins", panels[1].transform);
        menu.SelectionXP = Label("SelectionXP", panels[1].transform);
        menu.SelectionGems = Label("SelectionGems", panels[1].transform);
        Label("Loading", panels[2].transform, "LOADING...");
        Label("CreditsText", panels[4].transform, "CREDITS");
        Label("QuitText", panels[5].transform, "QUIT THE GAME?");

        var locks = menu.gameObject.AddComponent<LockScript>();
        // These buttons must exist before the two FindChild lookups below, which search only
        // MainPanel's direct children.
        foreach (var pid in new[] { "PlayMode1", "PlayMode2", "PlayMode3", "PlayMode4", "Settings", "Credits" }) MenuButton(pid, panels[0]);
        locks.PlayMode2 = panels[0].transform.FindChild("PlayMode2").GetComponent<Button>();
        locks.PlayMode3 = panels[0].transform.FindChild("PlayMode3").GetComponent<Button>();
        locks.TextMode2 = Label("TextMode2", panels[0].transform, "5 MISSIONS TO UNLOCK").gameObject;
        locks.TextMode3 = Label("TextMode3", panels[0].transform, "15 MISSIONS TO UNLOCK").gameObject;
        // Calls the manager directly rather than through MainButtonCLick.
        Click<Button>("RewardedAd", panels[0].transform, menu.ShowUnityRewardedAd);
        MenuButton("PlayCalled", panels[1]);
        menu.SoundsBtn = MenuButton("Sounds", panels[3]);
        menu.MissionsBtn = MenuButton("Missions", panels[3]);
        menu.ControlsBtn = MenuButton("Controls", panels[3]);
        MenuButton("CloseSettings", panels[3]);
        MenuButton("Yes", panels[5]);
        MenuButton("No", panels[5]);
        // A child of the canvas rather than of a panel, so hiding panels never hides it.
        MenuButton("Back", canvas.gameObject);
    }

    /// <summary>Scene 1, "GamePlay": the run.</summary>
    static void GamePlay()
    {
        // Room templates and template cars live under this inactive object, so they get no
        // messages and no collisions. A copy made by Instantiate has no parent and keeps the
        // template's own active flag, so the copy runs.
        var prefabs = Make("Prefabs", active: false).transform;
        var coinSound = Named(new AudioClip(), "CoinsCollect");
        // x -209 is the x that the room contents, the traffic and the road blocks below also use.
        // The Player tag is what trafficCar checks on a hit.
        var player = Collide(Make("Player", null, -209), 1, "Player");
        // As a child, the camera moves with the player, 5 up and 10 behind.
        MainCamera(player.transform, 5, -10);
        var canvas = Make("Canvas").transform;

        // Every pickup has a collider, its tag and a CoinsTrigger, and all of them share one sound
        // clip.
        GameObject Pickup(string name, string tag, Transform room, float x, float z, float radius)
        {
            var o = Collide(Make(name, room, x, 0, z), radius, tag);
            o.AddComponent<CoinsTrigger>().CoinsCollect = coinSound;
            return o;
        }
        // Builds a room template of the given length. It has coins at local z 0, 10 and 20 on the
        // Coins layer (8 in the stub's layer table), and four power-ups placed from z -45 to -30.
        GameObject Room(string name, float length)
        {
            var room = Make(name, prefabs);
            Make("floor", room.transform).transform.localScale = new Vector3(12, 1, length);
            for (int i = 0; i < 3; i++)
            {
                var coin = Pickup("Coin", "Coins", room.transform, -209, 10 * i, 0.5f);
                coin.layer = LayerMask.NameToLayer("Coins");
                coin.AddComponent<MgnetCollectable>();
            }
            Pickup("MagnetPickup", "Magnet", room.transform, -213, -45, 1);
            Pickup("ShieldPickup", "Shield", room.transform, -205, -40, 1);
            Pickup("TurboPickup", "Turbo", room.transform, -213, -35, 1);
            Pickup("TimerPickup", "Timer", room.transform, -205, -30, 1);
            return room;
        }
        GameObject TrafficCar(string name, Transform parent, float speed, float z)
        {
            var car = Collide(Make(name, parent, -209, 0, z), 1.5f);
            car.AddComponent<trafficCar>().speed = speed;
            return car;
        }

        var game = Make("GamePlayManager").AddComponent<GamePlayManager>();
        // Only BeforeStartPanel starts shown; indexes 0 to 4 follow the order given here.
        var panels = game.MenuPanels = Panels(canvas, "BeforeStartPanel", "RunPanel", "ResultsPanel", "PausePanel", "ContinuePanel");
        Transform before = panels[0].transform, run = panels[1].transform, results = panels[2].transform, pause = panels[3].transform;
        // As with MenuButton, the object name is the id passed to GamePlayBtnClick.
        Button GameButton(string pid, Transform panel) => Click<Button>(pid, panel, () => game.GamePlayBtnClick(pid));
        var upper = game.UpperPanel = Make("UpperPanel", canvas);
        game.Player = player;
        game.TotalDistance = 500;
        game.TotalCarsHit = 5;
        game.ButtonClick = Named(new AudioClip(), "ButtonClick");
        game.RunGoalTitle = Label("RunGoalTitle", before);
        game.RunGoal = Label("RunGoal", before);
        game.Coins = Label("Coins", run);
        game.Distance = Label("Distance", run);
        game.Timer = Label("Timer", run);
        game.TotalCoins = Label("TotalCoins", upper.transform);
        game.TotalGems = Label("TotalGems", upper.transform);
        game.Ranking = Label("Ranking", upper.transform);
        game.PreCompleteSlider = Make("PreCompleteSlider", panels[4].transform).AddComponent<Slider>();
        // show then prints this slider as its value "of 5".
        game.PreCompleteSlider.maxValue = 5;

        var car = player.AddComponent<PlayerController>();
        // Five car bodies, all active, under the player.
        car.Cars = Enumerable.Range(1, 5).Select(i => Make("Car" + i, player.transform)).ToArray();
        car.PlayerParticles = new[] { "MagnetWave", "TurboWave", "ShieldWave" }.Select(n => Make(n, player.transform, active: false)).ToArray();
        car.BigFoot = Make("BigFoot", player.transform, active: false);
        car.DistCoveredText = Label("DistCoveredText", run);
        car.PausedText = Label("PausedText", pause);
        car.RunGoalText = Label("RunGoalText", pause);
        car.RunGoalTitle = Label("ResultsTitle", results);
        car.BestDistance = Label("BestDistance", results);
        car.CoveredDistance = Label("CoveredDistance", results);
        car.Coins = Label("ResultsCoins", results);
        // These are private fields of PlayerController, so they are set by reflection.
        Serialized(car, "ShieldTime", 10f);
        Serialized(car, "MagnetTime", 10f);

        player.AddComponent<CoinsCollection>();
        var ground = player.AddComponent<GroundController>();
        ground.Mode1Rooms = new[] { Room("Mode1Room", 100) };
        ground.Mode2Rooms = new[] { Room("Mode2Room", 120) };
        ground.Mode3Rooms = new[] { Room("Mode3Room", 140) };
        // The mode 1 rooms are the starting pool, and currentRooms starts empty.
        ground.availableRooms = ground.Mode1Rooms;
        ground.currentRooms = new List<GameObject>();

        var traffic = Make("TrafficGenerator").AddComponent<TrafficGenerator>();
        // Both are templates under the inactive Prefabs, with speeds 10 and 8. TrafficGenerator
        // copies a random one every SpawnInterval seconds, SpawnDistance ahead of the player.
        traffic.TrafficCars = new[] { TrafficCar("RedCar", prefabs, 10, 0), TrafficCar("BlueCar", prefabs, 8, 0) };
        traffic.SpawnInterval = 2;
        traffic.SpawnDistance = 120;
        // One car is already on the road, active and with no parent, at z 60.
        TrafficCar("TrafficCar", null, 10, 60);
        Make("Leaderboard").AddComponent<Leaderboard>();

        // Far down the road at z 2000, with a wide radius of 7.
        var cube = Collide(Make("TimeResetCube", null, -209, 0, 2000), 7);
        car.CubeTimeReset = cube.transform;
        var notice = Make("TimeResetNotice", canvas);
        notice.AddComponent<Animation>();
        cube.AddComponent<CubeTrigger>().TimeResestNotif = notice;
        // Two blocks 200 apart on z; the loop points each at the other and gives both a
        // BlockDistance of 400.
        var blocks = new[] { Make("RoadBlock1", null, -209, 0, -100), Make("RoadBlock2", null, -209, 0, 100) };
        for (int i = 0; i < 2; i++)
        {
            var swip = Collide(blocks[i], 7).AddComponent<Roadswip>();
            swip.otherRoadBlock = blocks[1 - i];
            swip.BlockDistance = 400;
        }

        Click<Button>("Start", before, game.StartGame);
        GameButton("Pause", run);
        Click<Button>("Boost", run, car.BoostUp);
        // Steering comes only from the held-button actions wired on the next line.
        var left = Click<HeldButton>("Left", run, () => { });
        (left.Down, left.Up) = (car.LeftDown, car.LeftUp);
        var right = Click<HeldButton>("Right", run, () => { });
        (right.Down, right.Up) = (car.RightDown, car.RightUp);
        GameButton("Resume", pause);
        GameButton("Restart", pause);
        GameButton("Home", pause);
        GameButton("PlayAgain", results);
        // This is a second Home. Named prefers the active one, so "click Home" reaches the button
        // on whichever of PausePanel and ResultsPanel is shown.
        GameButton("Home", results);
        GameButton("Continue", panels[4].transform);
        Click<Button>("RewardedAd", upper.transform, game.ShowUnityRewardedAd);
    }
}
