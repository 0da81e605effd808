// The host's part: builds the MainMenu and Game scenes in code, as their scene assets hold them,
// and lists them in the build settings, MainMenu first.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene by hand and registers them with Engine. Each build method runs from
/// Engine.Load after the previous scene's objects are cleared. It fills in every field the scene's
/// scripts read, so a field left unset here stays at its default when those scripts run.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The order matters: Engine.Register records the first name it gets as the scene Run
        // loads. Swapping these two lines would start play in Game and skip the menu.
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("Game", Game);
    }

    public static void MainMenu()
    {
        Add<Camera>("Main Camera", new Vector3(0f, 0f, -10f));
        // The handler gets an array of ten row objects, not row components. Program.cs calls
        // GetComponent<LeaderBoardIndividual>() on each entry to read it back.
        LeaderBoardHandler board = Add<LeaderBoardHandler>("Leaderboard", new Vector3());
        board.leaderboardObj = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Rows step down 0.6 from y = 3, so row 1 sits at 3 and row 10 at 3 - 9 * 0.6 = -2.4,
            // above the Play button at -3.5.
            LeaderBoardIndividual row = Add<LeaderBoardIndividual>("Row " + (i + 1), new Vector3(0f, 3f - i * 0.6f, 0f));
            // Each row's four labels start as "-" and are separate top-level objects, each placed
            // at the origin by Text.
            row.Name = Text("Name", "-");
            row.Lv = Text("Level", "-");
            row.Score = Text("Score", "-");
            row.Date = Text("Date", "-");
            board.leaderboardObj[i] = row.gameObject;
        }
        SceneManager play = Add<SceneManager>("Play", new Vector3(0f, -3.5f, 0f));
        // sceneAsset is a non-public instance field, so it is set through reflection. The string
        // must match the name given to Engine.Register in Register. If the field is renamed,
        // GetField returns null and this line throws.
        typeof(SceneManager).GetField("sceneAsset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(play, "Game");
        // The object names "Play" and "Exit" are what Player.Click searches for, so renaming
        // either object breaks the scripted player.
        play.gameObject.AddComponent<Button>().onClick.AddListener(play.ChangeScene);
        SceneManager exit = Add<SceneManager>("Exit", new Vector3(0f, -4.5f, 0f));
        exit.gameObject.AddComponent<Button>().onClick.AddListener(exit.ExitGame);
    }

    public static void Game()
    {
        Add<Camera>("Main Camera", new Vector3(0f, 0f, -10f));
        MouseParallax parallax = Add<MouseParallax>("Background", new Vector3());
        parallax.layers = new[] { Layer("Sky", 20f, 0.2f), Layer("Far Waves", 10f, 0.5f) };

        // A 40 by 10 trigger centred at y = -5 spans y -10 to 0, so the water surface is at y = 0.
        Collider2D water = Add<Collider2D>("Water", new Vector3(0f, -5f, 0f));
        water.gameObject.tag = "Water";
        water.size = new Vector2(40f, 10f);
        water.isTrigger = true;

        // One particle prefab is shared by the four edges and by every bubble. Engine.Prefab keeps
        // it out of the scene list, so it gets no frame calls.
        GameObject particles = Engine.Prefab("Pop Particles");
        // Each edge is a trigger strip. Top covers y 6 to 8 and bottom y -11 to -9. Left covers x
        // -12 to -10 and right x 10 to 12, framing the play area.
        Edge("Top Edge", particles, new Vector3(0f, 7f, 0f), new Vector2(40f, 2f));
        Edge("Bottom Edge", particles, new Vector3(0f, -10f, 0f), new Vector2(40f, 2f));
        Edge("Left Edge", particles, new Vector3(-11f, 0f, 0f), new Vector2(2f, 30f));
        Edge("Right Edge", particles, new Vector3(11f, 0f, 0f), new Vector2(2f, 30f));

        // The ship's 1.5 by 1 collider centred at y = -0.4 covers y -0.9 to 0.1, so it starts
        // overlapping the water's top edge at y = 0.
        ShipController ship = Add<ShipController>("Ship", new Vector3(0f, -0.4f, 0f));
        ship.gameObject.tag = "Ship";
        ship.gameObject.AddComponent<SpriteRenderer>();
        ship.gameObject.AddComponent<Collider2D>().size = new Vector2(1.5f, 1f);
        ship.gameObject.AddComponent<Rigidbody2D>();
        Buoyancy buoyancy = ship.gameObject.AddComponent<Buoyancy>();
        buoyancy.buoyancyStrength = 10.5f;
        buoyancy.waterDrag = 100f;
        // The chained assignment starts the ship at full health, 300 of 300.
        ship.currHealth = ship.maxHealth = 300f;
        // Add sets the position before the parent is assigned, so (0, -0.7, 0) is stored as-is.
        // Once parented, it reads as an offset from the ship, here 0.7 below the ship's position.
        ship.firePoint = Add<Transform>("Fire Point", new Vector3(0f, -0.7f, 0f));
        ship.firePoint.parent = ship.transform;
        Transform weaponHolder = Add<Transform>("Weapon Holder", new Vector3(0f, -0.6f, 0f));
        weaponHolder.parent = ship.transform;

        // The weapon manager shares the ship's fire point and weapon holder, so both scripts work
        // from the same transforms.
        WeaponManager weaponManager = Add<WeaponManager>("Weapon Manager", new Vector3());
        weaponManager.weaponHolder = weaponHolder;
        weaponManager.firePoint = ship.firePoint;
        weaponManager.ammoDisplay = Text("Ammo", "");
        ship.weaponManager = weaponManager;
        // The arguments after the type are damage, fire rate, max ammo, reload time and projectile
        // speed. The harpoon gun has 50, 4, 10, 0.5 and 12; the laser has 25, 8, 20, 0.3 and 20.
        ship.weapons = new[]
        {
            Weapon("Harpoon Gun", WeaponType.Firearm, 50, 4f, 10, 0.5f, 12f),
            Weapon("Laser", WeaponType.Laser, 25, 8f, 20, 0.3f, 20f)
        };

        // The bubble is a prefab, outside the scene. Its trigger collider keeps the default size,
        // and copies made from it carry the particle reference set next.
        GameObject bubble = Engine.Prefab("Bubble");
        bubble.tag = "Bubble";
        bubble.AddComponent<SpriteRenderer>();
        bubble.AddComponent<Collider2D>().isTrigger = true;
        Bubble bubbleScript = bubble.AddComponent<Bubble>();
        bubbleScript.particleSystemBubble = particles;
        BubbleSpawner spawner = Add<BubbleSpawner>("Bubble Spawner", new Vector3(0f, -7f, 0f));
        spawner.bubblePrefab = bubble;
        // The arguments after the name are size, health, points, colour and whether the bubble is
        // special. Only the golden bubble is special.
        spawner.bubbleTypes = new[]
        {
            Data("Small", 0.6f, 40f, 5, new Color(0.6f, 0.9f, 1f), false),
            Data("Common", 1f, 100f, 10, new Color(0.4f, 0.7f, 1f), false),
            Data("Large", 1.4f, 200f, 20, new Color(0.2f, 0.4f, 0.9f), false),
            Data("Golden", 0.8f, 60f, 50, new Color(1f, 0.85f, 0.2f), true)
        };
        spawner.spawnInterval = 1.5f;
        spawner.spawnTimeDif = 0.01f;
        spawner.Diff = 10f;
        spawner.amtToSpawn = 2;
        spawner.amtToSpawnPerLevel = 1;
        spawner.amtToSpawnDif = 2;

        ScoreManager scoreManager = Add<ScoreManager>("Score Manager", new Vector3());
        scoreManager.InfoDisplay = Text("Status", "");
        scoreManager.ship = ship;
        scoreManager.spawner = spawner;

        ExperienceBar experienceBar = Add<ExperienceBar>("Experience Bar", new Vector3());
        experienceBar.xpSlider = experienceBar.gameObject.AddComponent<Slider>();
        experienceBar.weaponManager = weaponManager;
        // The upgrade UI is a bare object that starts inactive. Player watches its activeSelf to
        // know when to click an upgrade panel.
        experienceBar.upgradeUI = new GameObject("Upgrade UI");
        experienceBar.upgradeUI.SetActive(false);
        // Each entry turns a fresh UpgradeScript into a delegate bound to that instance. This
        // builds ten panels in this order, each tied to one upgrade method.
        Func<UpgradeScript, UnityAction>[] upgrades =
        {
            u => u.UpgradeFanLevel, u => u.UpgradeBulletSpeedLevel, u => u.UpgradeFireCooldownLevel,
            u => u.UpgradeReloadSpeedLevel, u => u.UpgradeBulletSizeLevel, u => u.UpgradeBulletPierceLevel,
            u => u.UpgradeBulletDamageLevel, u => u.UpgrademaxHealthLevel, u => u.UpgradeHealthRegenSpeedLevel,
            u => u.UpgradeHealthRegenAmountLevel
        };
        // Every panel is its own prefab with its own UpgradeScript. It is named after the bound
        // method, for example "UpgradeFanLevel", and its button calls that method on that
        // instance.
        experienceBar.UpgradePannel = upgrades.Select(upgrade =>
        {
            GameObject panel = Engine.Prefab("Upgrade Panel");
            UnityAction apply = upgrade(panel.AddComponent<UpgradeScript>());
            panel.name = apply.Method.Name;
            panel.AddComponent<Button>().onClick.AddListener(apply);
            return panel;
        }).ToArray();
        // This creates three slots at x = -4, 0 and 4, four apart. Spawned gets three matching
        // entries, which Player indexes with Random.Range(0, 3).
        experienceBar.Location = Enumerable.Range(0, 3).Select(i => Add<Transform>("Location", new Vector3(i * 4f - 4f, 0f, 0f))).ToArray();
        experienceBar.Spawned = new GameObject[3];
        scoreManager.experienceBar = experienceBar;

        LoseCanvas loseCanvas = Add<LoseCanvas>("Lose Canvas", new Vector3());
        loseCanvas.score = Text("Lose Score", "");
        loseCanvas.inputName = Text("Name Input", "");
        loseCanvas.sm = scoreManager;
        loseCanvas.bs = spawner;
        // The Submit button is a separate top-level object, so it stays in the scene while the
        // lose canvas is inactive. Player.Click finds it by the name "Submit".
        Add<Button>("Submit", new Vector3(0f, -2f, 0f)).onClick.AddListener(loseCanvas.SendToLeader);
        // The canvas is deactivated only after its fields are set. ScoreManager holds the object
        // so it can be shown later.
        loseCanvas.gameObject.SetActive(false);
        scoreManager.losecanvas = loseCanvas.gameObject;
    }

    /// <summary>
    /// A new GameObject already carries a Transform. For T = Transform, Add therefore returns that
    /// one instead of adding a second; other types get a new component.
    /// </summary>
    static T Add<T>(string name, Vector3 position) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = position;
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    static TMP_Text Text(string name, string text)
    {
        TMP_Text label = Add<TMP_Text>(name, new Vector3());
        label.text = text;
        return label;
    }

    static MouseParallax.ParallaxLayer Layer(string name, float depth, float parallaxFactor)
    {
        // Depth goes into z, so the layer's distance is kept in its position. Its x and y start at
        // the origin.
        SpriteRenderer layer = Add<SpriteRenderer>(name, new Vector3(0f, 0f, depth));
        return new MouseParallax.ParallaxLayer { layer = layer.transform, parallaxFactor = parallaxFactor };
    }

    static void Edge(string name, GameObject particles, Vector3 position, Vector2 size)
    {
        // An edge is a Destructor with a trigger collider of the given size, and it shares the
        // particle prefab.
        Destructor edge = Add<Destructor>(name, position);
        edge.ps1 = particles;
        Collider2D trigger = edge.gameObject.AddComponent<Collider2D>();
        trigger.size = size;
        trigger.isTrigger = true;
    }

    /// <summary>
    /// Each weapon builds two prefabs: the model, named after the weapon, and "&lt;name&gt;
    /// Projectile".
    /// </summary>
    static WeaponProperties Weapon(string name, WeaponType type, int damage, float fireRate, int maxAmmo, float reloadTime, float projectileSpeed)
    {
        GameObject model = Engine.Prefab(name);
        model.AddComponent<SpriteRenderer>();
        model.AddComponent<Weapon>();
        GameObject projectile = Engine.Prefab(name + " Projectile");
        projectile.tag = "Projectile";
        projectile.AddComponent<SpriteRenderer>();
        Collider2D trigger = projectile.AddComponent<Collider2D>();
        trigger.size = new Vector2(0.3f, 0.3f);
        trigger.isTrigger = true;
        // Gravity scale 0 keeps Engine's physics step from adding -9.81 per second to the
        // projectile's vertical speed.
        projectile.AddComponent<Rigidbody2D>().gravityScale = 0f;
        Projectile shot = projectile.AddComponent<Projectile>();
        shot.typeofbullet = new[] { new Sprite(), new Sprite(), new Sprite() };
        shot.lifetime = 3f;
        // Every weapon gets the same range, 3, and placeholder icon and sound objects.
        return new WeaponProperties
        {
            weaponName = name, weaponType = type, damage = damage, fireRate = fireRate, maxAmmo = maxAmmo,
            reloadTime = reloadTime, weaponPrefab = model, weaponIcon = new Sprite(), projectilePrefab = projectile,
            projectileSpeed = projectileSpeed, range = 3f, shootSounds = new AudioClip()
        };
    }

    static BubbleData Data(string name, float size, float health, int points, Color color, bool special)
    {
        return new BubbleData
        {
            bubbleName = name, size = size, health = health, points = points, bubbleColor = color,
            popSound = new AudioClip(), isSpecialBubble = special, specialEffectDuration = special ? 5f : 0f
        };
    }
}
