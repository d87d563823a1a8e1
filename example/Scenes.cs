// The game's five scenes, built in code with the objects their scripts look up or bind (no scene files, no art).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Fills build indices 1 to 5 with a name and a builder. Application.LoadLevel(string) looks a
    /// scene up by that name, so LoadLevel("GameOver") in TargetObjectives reaches index 5.
    /// </summary>
    public static void Register()
    {
        UnityPlayer.scenes[1] = ("MainMenu", MainMenu);
        UnityPlayer.scenes[2] = ("CarSelection", CarSelection);
        UnityPlayer.scenes[3] = ("LevelSelection", LevelSelection);
        UnityPlayer.scenes[4] = ("Level", Level);
        UnityPlayer.scenes[5] = ("GameOver", GameOver);
    }

    /// <summary>
    /// A null parent leaves the object at the root. SetActive(false) on a parent also hides its
    /// children, since activeInHierarchy checks up the parent chain.
    /// </summary>
    static GameObject Obj(string name, bool active = true, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Makes a new object with that name and returns the component, not the object.
    /// </summary>
    static T Add<T>(string name, bool active = true, GameObject parent = null) where T : Component, new() =>
        Obj(name, active, parent).AddComponent<T>();

    /// <summary>
    /// Adding a RectTransform replaces the default Transform. The x and y scale stand for the bar's
    /// amount: Speed 12 shows as (12, 5, 1) in show output.
    /// </summary>
    static RectTransform Bar(string name, float x, float y) => Obj(name).AddComponent<RectTransform>().With(r => r.localScale = new Vector3(x, y, 1));

    /// <summary>
    /// Runs the setter on the object and hands the same object back, so its setup fits inside one
    /// expression.
    /// </summary>
    static T With<T>(this T o, System.Action<T> set)
    {
        set(o);
        return o;
    }

    static void MainMenu()
    {
        // Each field gets its own object, and the exit dialog and the music start inactive.
        var menu = Add<MainMenu>("MainMenu");
        menu.exitDialog = Obj("ExitDialog", false);
        menu.removeAds = Obj("RemoveAds");
        menu.buttonClick = Add<AudioSource>("ClickSound");
        menu.music = Obj("Music", false);
        Add<ScaleAnimation>("Play");
        // The dropdown lives on its own object and is bound into the EventGenerator's dd field.
        Add<EventGenerator>("EventGenerator").dd = Add<Dropdown>("Dropdown");
        Add<RewardedVideoScript>("RewardedVideo");
        Add<UIButtonHelper>("UIButtonHelper");
    }

    static void CarSelection()
    {
        var camera = Obj("Main Camera");
        // The five bikes are inactive children of the camera, created in order Bike1 to Bike5, so
        // child index 0 is Bike1.
        for (int i = 1; i <= 5; i++)
            Obj("Bike" + i, false, camera);
        var selection = Add<CarSelection>("CarSelection");
        selection.locked = Obj("Locked", false);
        // The price text is a child of the locked panel, so it is hidden whenever that panel is.
        selection.cash = Add<Text>("Price", parent: selection.locked);
        selection.select = Obj("Select");
        selection.speedAmount = Bar("Speed", 12, 5);
        selection.handlingAmount = Bar("Handling", 10, 5);
        selection.durabilityAmount = Bar("Durability", 8, 5);
        selection.purchaseCash = Obj("BuyCash", false);
        selection.totalCash = Add<Text>("TotalCash");
        selection.Ph = Add<PurchaseHandler>("PurchaseHandler");
        selection.buttonClick = Add<AudioSource>("ClickSound");
        selection.loading = Obj("Loading", false);
    }

    static void LevelSelection()
    {
        // Level buttons are named "1" to "10". Each has an Image, a Button and an active lock
        // child named Lock1 to Lock10.
        for (int i = 1; i <= 10; i++)
        {
            var button = Add<Image>(i.ToString()).gameObject;
            button.AddComponent<Button>();
            Obj("Lock" + i, true, button);
        }
        var selection = Add<LevelSelection>("LevelSelection");
        selection.buttonClick = Add<AudioSource>("ClickSound");
        selection.loading = Obj("Loading", false);
        selection.locked = Obj("LockedDialog", false);
        // The sprite for level i sits at array index i-1; for example, levelimgs[0] is named
        // Level1.
        selection.levelimgs = Enumerable.Range(1, 10).Select(i => new Sprite { name = "Level" + i }).ToArray();
        selection.LevelImg = Add<Image>("LevelImage").gameObject;
    }

    static void Level()
    {
        // VehicleManagerCargo is made before the players, and its Awake activates its child at
        // GameConstantsLocal.selectedVehicle. The players below are its only children, created in
        // order, so index 0 is Player1.
        var vehicles = Add<VehicleManagerCargo>("VehicleManagerCargo");
        // Two objectives must be collected, and TargetObjectives adds the reward of 1000 to
        // TotalCash once both are in. Two objective colliders are made further down.
        var objectives = Add<TargetObjectives>("Objectives").With(t => { t.totalObjectives = 2; t.levelReward = 1000; });
        objectives.countText = objectives.gameObject.AddComponent<Text>();
        var popup = Obj("Display", false);
        var fade = Add<Image>("Fade", false);
        var caught = Obj("CaughtAnimation", false);
        var survival = Bar("SurvivalBar", 1, 1);
        var life = Bar("LifeBar", 1, 1);
        var count = Add<Text>("Count");
        var videoDialog = Obj("RewardedVideoDialog", false);
        var sound = Add<AudioSource>("Sound");
        for (int i = 1; i <= 5; i++)
        {
            // Players start inactive and tagged User. Only the one that Awake activates is found
            // by FindWithTag("User"), which the MoPub stub uses to deliver rewarded-video answers.
            var player = Obj("Player" + i, false, vehicles.gameObject, "User");
            player.AddComponent<Rigidbody>();
            player.AddComponent<Collider>();
            // All five players share the same UI objects and use one audio source for both the
            // blast and the click.
            player.AddComponent<ObjectiveCollision>().With(o =>
            {
                o.tObjectives = objectives;
                o.blast = o.buttonClick = sound;
                o.Display = popup;
                o.image = fade;
                o.CaughtAnimation = caught;
                o.survivalTime = survival;
                o.bike_life = life;
                o.count = count;
                o.rewardedVideoDialog = videoDialog;
            });
            // The explosion is a child of the player, not of VehicleManagerCargo, so it does not
            // shift the player indices.
            Obj("Explosion", false, player);
        }
        // Objectives and traffic are told apart only by tag, and each has a BoxCollider.
        Obj("Objective1", tag: "OBJ").AddComponent<BoxCollider>();
        Obj("Objective2", tag: "OBJ1").AddComponent<BoxCollider>();
        Obj("Traffic", tag: "TrafficCar").AddComponent<BoxCollider>();
        // The police car starts 30 units along z and the helicopter 30 units along x.
        Chaser("Police", "Car1", new Vector3(0, 0, 30), vehicles);
        Chaser("Helicopter", "Heli1", new Vector3(30, 0, 0), vehicles);

        var rocket = Add<RocketFire>("RocketFire");
        rocket.fireEffect = Obj("MissileFire", false);
        rocket.vehicle = vehicles.gameObject;
        // The missile and the bullet are inactive templates with a Rigidbody. Instantiate in the
        // UnityEngine stub copies their components and their inactive state.
        rocket.missile = Obj("Missile", false).With(m => m.AddComponent<Rigidbody>());
        rocket.spooner = Obj("MissileMuzzle");
        // The Ahead marker sits 10 units along z.
        rocket.look = Obj("Ahead").With(a => a.transform.position = new Vector3(0, 0, 10));
        rocket.missileSpeed = 2000;
        var gun = Add<GunRotation>("GunRotation");
        gun.fireEffect = Obj("GunFire", false);
        gun.bullet = Obj("Bullet", false).With(b => b.AddComponent<Rigidbody>());
        gun.spooner = Obj("GunMuzzle");
        gun.bulletSpeed = 3000;
        Add<Text>("LevelNumber").gameObject.AddComponent<SetCurrentLevelText>();
    }

    static void Chaser(string name, string tag, Vector3 position, VehicleManagerCargo vehicles)
    {
        var chaser = Obj(name, tag: tag);
        chaser.transform.position = position;
        var agent = chaser.AddComponent<NavMeshAgent>();
        agent.enabled = false;
        chaser.AddComponent<BoxCollider>();
        // Each chaser's NavmeshTarget gets the chaser's own agent and the vehicle manager.
        chaser.AddComponent<NavmeshTarget>().With(n => { n.navMeshAgent = agent; n.oC = vehicles; });
        // Four wheel children are named after the chaser, PoliceWheel1 to PoliceWheel4 for
        // example, and each spins on its own.
        for (int i = 1; i <= 4; i++)
            Add<WheelRotate>(name + "Wheel" + i, parent: chaser);
        Obj(name + "Fire", false, chaser);
    }

    static void GameOver()
    {
        var gameOver = Add<GameOver>("GameOver");
        // The rate-us dialog and the clear and fail panels start inactive.
        gameOver.rateUsDialog = Obj("RateUsDialog", false);
        gameOver.removeAds = Obj("RemoveAds");
        gameOver.buttonClick = Add<AudioSource>("ClickSound");
        gameOver.clear = Obj("Clear", false);
        gameOver.fail = Obj("Fail", false);
        gameOver.totalTime = Add<Text>("TotalTime");
        gameOver.levelCash = Add<Text>("LevelCash");
        gameOver.totalCash = Add<Text>("TotalCash");
        // Next, Tag and Restart_1 are bound to no field, so they can be reached only by name. They
        // start active, which GameObject.Find requires.
        Obj("Next");
        Add<Image>("Tag");
        Obj("Restart_1");
        Add<UIButtonHelper>("UIButtonHelper");
    }
}
