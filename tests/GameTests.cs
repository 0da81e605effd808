/*
 * Checks gameplay rules one scene at a time by stepping fixed frames through Play: waves and
 * rounds, bubble motion, ship movement and health, weapons and shots, parallax, collisions and
 * buoyancy. Play.Scene seeds the random generator with 7, so spawns repeat from run to run.
 * Expected numbers count whole frames of the default 0.02 s step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void WavesSpawnAcrossTheViewAtTheSpawnersHeight()
    {
        Play.Scene("Game");
        BubbleSpawner spawner = Play.Find<BubbleSpawner>();
        // Seconds adds one frame past the interval plus 0.04 s, so exactly one wave of amtToSpawn
        // bubbles is expected.
        Play.Seconds(spawner.spawnInterval + 0.04f);
        Bubble[] bubbles = Object.FindObjectsOfType<Bubble>();
        Assert.Equal(spawner.amtToSpawn, bubbles.Length);
        // Bubbles must lie within the camera's half width, with 0.1 to spare, and at most 0.2
        // above the spawner.
        float halfWidth = CameraUtils.GetCameraWidth(Camera.main) / 2f;
        Assert.All(bubbles, b => Assert.InRange(b.transform.position.x, -halfWidth - 0.1f, halfWidth + 0.1f));
        Assert.All(bubbles, b => Assert.InRange(b.transform.position.y, spawner.transform.position.y, spawner.transform.position.y + 0.2f));
        Assert.All(bubbles, b => Assert.Contains(b.bubbleData, spawner.bubbleTypes));
    }

    [Fact]
    public void RoundsShrinkTheIntervalAndGrowTheWave()
    {
        Play.Scene("Game");
        BubbleSpawner spawner = Play.Find<BubbleSpawner>();
        spawner.Diff = 1f;
        spawner.spawnInterval = 100f;
        Play.Seconds(2.1f);
        // After about two seconds two rounds are expected: the interval is multiplied by 0.99 and
        // then by 0.98, and the wave grows to three.
        Assert.Equal(2, spawner.rounds);
        Assert.Equal(100f * 0.99f * 0.98f, spawner.spawnInterval, 3);
        Assert.Equal(3, spawner.amtToSpawn);
        // From round 99, one more second brings the count to 100 while the interval keeps its
        // two-round value.
        spawner.rounds = 99;
        Play.Seconds(1f);
        Assert.Equal(100, spawner.rounds);
        Assert.Equal(100f * 0.99f * 0.98f, spawner.spawnInterval, 3);
    }

    [Fact]
    public void BubbleTakesItsDataPulsesTurnsAndRises()
    {
        Play.Scene("Game");
        // A Large bubble takes its data's colour and 200 health before any frame runs.
        Bubble bubble = Play.Bubble("Large", new Vector3(0f, -7f, 0f));
        Assert.Equal(bubble.bubbleData.bubbleColor, bubble.GetComponent<SpriteRenderer>().color);
        Assert.Equal(200f, Play.Health(bubble));
        Play.Frames(1);
        float scale = bubble.transform.localScale.x;
        Assert.InRange(scale, 1.4f, 1.4f * 1.5f);
        float turn = bubble.transform.rotation.eulerAngles.z;
        Play.Seconds(1f);
        // It starts at y = -7 and must be near -5 after about one second, so it rises about two
        // units per second.
        Assert.InRange(bubble.transform.position.y, -5.1f, -4.9f);
        Assert.NotEqual(turn, bubble.transform.rotation.eulerAngles.z);
        Assert.NotEqual(scale, bubble.transform.localScale.x);
        bubble.movementSpeed = 0f;
        float sway = 0f;
        // With rising stopped, 500 frames (10 s) are watched for the widest sideways swing, which
        // must be real but under 1.3.
        for (int i = 0; i < 500; i++)
        {
            Play.Frames(1);
            sway = System.Math.Max(sway, System.Math.Abs(bubble.transform.position.x));
        }
        Assert.InRange(sway, 0.01f, 1.3f);
    }

    [Fact]
    public void ShipMovesFacesItsWayAndStaysInView()
    {
        Play.Scene("Game");
        ShipController ship = Play.Find<ShipController>();
        Input.axes["Horizontal"] = 1f;
        Play.Frames(50);
        // At full right input, 50 frames (1 s) move the ship about 5 units, and flipX is set while
        // it moves right.
        Assert.Equal(5f, ship.transform.position.x, 1);
        Assert.True(ship.GetComponent<SpriteRenderer>().flipX);
        Play.Seconds(5f);
        // It then stops at half the view width: orthographicSize 5 times aspect 1920 / 1080 = 16 /
        // 9 gives about 8.889.
        Assert.Equal(5f * 16f / 9f, ship.transform.position.x, 3);
        Input.axes["Horizontal"] = -1f;
        Play.Frames(1);
        Assert.False(ship.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void HealthRegeneratesWithItsUpgradeLevels()
    {
        Play.Scene("Game");
        ShipController ship = Play.Find<ShipController>();
        ship.currHealth = 100f;
        Play.Seconds(1.2f);
        // From 100 health, 1.2 s must add 1.06; the raised upgrade levels then grow the maximum
        // and must add 2 × 1.6 over the next 1.2 s.
        Assert.Equal(101.06f, ship.currHealth, 3);
        ship.weaponManager.maxHealthLevel = 3;
        ship.weaponManager.HealthRegenAmountLevel = 10;
        ship.weaponManager.HealthRegenSpeedLevel = 20;
        Play.Seconds(1.2f);
        Assert.Equal(300f * 1.186f, ship.maxHealthAft, 3);
        Assert.Equal(101.06f + 2 * 1.6f, ship.currHealth, 3);
    }

    [Fact]
    public void WeaponsEquipSwitchFireAndAim()
    {
        Play.Scene("Game");
        ShipController ship = Play.Find<ShipController>();
        WeaponManager manager = ship.weaponManager;
        Assert.Same(ship.weapons[0], manager.currentWeapon.weaponProperties);
        Input.keysDown.Add(KeyCode.Alpha2);
        Play.Frames(2);
        Assert.Same(ship.weapons[1], manager.currentWeapon.weaponProperties);
        Assert.Equal("20", manager.ammoDisplay.text);
        // The aim point is turned into screen coordinates, so ScreenToWorldPoint maps the mouse
        // back onto world (4, -4).
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(4f, -4f, 0f));
        Input.mouseButtons.Add(0);
        Play.Frames(1);
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        Assert.Equal(19, manager.currentWeapon.currentAmmo);
        Play.Frames(1);
        // The ammo text shows 19 one frame after the count drops.
        Assert.Equal("19", manager.ammoDisplay.text);
        Vector3 aim = new Vector3(4f, -4f, 0f) - manager.currentWeapon.transform.position;
        float angle = Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg - 90f + 33.95f;
        // The expected angle is the aim's atan2 in degrees, minus 90, plus 33.95, brought into 0
        // to 360 to match eulerAngles.
        Assert.Equal((angle + 360f) % 360f, manager.currentWeapon.transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void CooldownAndAmmoGateFiringAndAmmoRefills()
    {
        Play.Scene("Game");
        Play.Frames(1);
        WeaponManager manager = Play.Find<WeaponManager>();
        Weapon weapon = manager.currentWeapon;
        Input.mouseButtons.Add(0);
        Play.Frames(2);
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        // With the cooldown cleared but no ammo, holding fire must add no shot.
        weapon.fireCooldown = 0f;
        weapon.currentAmmo = 0;
        Play.Frames(1);
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        Input.mouseButtons.Clear();
        // With the button released, ammo is expected back at 1 after 0.5 / 1.094 s.
        Play.Seconds(0.5f / 1.094f);
        Assert.Equal(1, weapon.currentAmmo);
    }

    [Fact]
    public void KeyTwoWithOneWeaponKeepsTheWeapon()
    {
        Play.Scene("Game");
        ShipController ship = Play.Find<ShipController>();
        ship.weapons = new[] { ship.weapons[0] };
        Weapon weapon = ship.weaponManager.currentWeapon;
        Input.keysDown.Add(KeyCode.Alpha2);
        Play.Frames(1);
        // With a single weapon, key 2 must keep the same weapon object.
        Assert.Same(weapon, ship.weaponManager.currentWeapon);
    }

    [Fact]
    public void FanShotsSpreadAndTakeTheirLevels()
    {
        Play.Scene("Game");
        WeaponManager manager = Play.Find<WeaponManager>();
        manager.FanLevel = 3;
        manager.BulletSpeedLevel = 2;
        manager.BulletSizeLevel = 3;
        manager.BulletDamageLevel = 4;
        manager.BulletPierceLevel = 5;
        Play.Frames(1);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(3f, -5f, 0f));
        Input.mouseButtons.Add(0);
        Play.Frames(1);
        Projectile[] shots = Object.FindObjectsOfType<Projectile>();
        Vector3 from = shots[0].transform.position;
        // Angles come from each shot's Target as seen from the first shot's position and are
        // compared with the middle one: 22.5 degrees apart at fan level 3.
        float[] angles = shots.Select(s => Mathf.Atan2(s.Target.y - from.y, s.Target.x - from.x) * Mathf.Rad2Deg).ToArray();
        Assert.Equal(new[] { -22.5f, 0f, 22.5f }, angles.Select(a => (float)System.Math.Round(a - angles[1], 2)));
        // Speed 12 × 1.116 = 13.392 and damage 50 × 1.248 = 62.4 are expected on every shot.
        Assert.All(shots, s => Assert.Equal(12f * 1.116f, s.speed, 3));
        Assert.All(shots, s => Assert.Equal(50f * 1.248f, s.damage, 3));
        Assert.All(shots, s => Assert.Equal(5, s.pierceLevel));
        Assert.All(shots, s => Assert.Equal(1.18f, s.transform.localScale.x, 3));
        Input.mouseButtons.Clear();
        Play.Frames(1);
        Vector3 flown = shots[1].transform.position - from;
        // One frame later the middle shot has moved speed × step: 13.392 × 0.02 ≈ 0.268 units.
        Assert.Equal(12f * 1.116f * Time.fixedDeltaTime, flown.magnitude, 3);
    }

    [Fact]
    public void ShotVanishesAfterItsLifetime()
    {
        Play.Scene("Game");
        Projectile shot = Play.Shot(new Vector3(3f, -3f, 0f), 50f);
        // The shot must still exist at 2.9 s and be gone 0.2 s later.
        Play.Seconds(2.9f);
        Assert.True(shot);
        Play.Seconds(0.2f);
        Assert.False(shot);
    }

    [Fact]
    public void ParallaxLayersEaseTowardTheMouse()
    {
        Play.Scene("Game");
        MouseParallax.ParallaxLayer layer = Play.Find<MouseParallax>().layers[1];
        // With the mouse at the right edge and halfway up, the layer has only started moving after
        // one frame and settles at (0.5, 0.25, 10) after 10 s.
        Input.mousePosition = new Vector3(Screen.width, Screen.height / 2f, 0f);
        Play.Frames(1);
        Assert.InRange(layer.layer.position.x, 0.001f, 0.1f);
        Play.Seconds(10f);
        Assert.Equal(0.5f, layer.layer.position.x, 2);
        Assert.Equal(0.25f, layer.layer.position.y, 2);
        Assert.Equal(10f, layer.layer.position.z);
    }

    [Fact]
    public void HitBubblePopsWithScoreParticlesAndItsLogLine()
    {
        Play.Scene("Game");
        Bubble bubble = Play.Bubble("Golden", new Vector3(5f, -3f, 0f));
        Play.Shot(new Vector3(5f, -3f, 0f), 100f);
        // Output is captured over two frames to find the special bubble's log line; the 100-damage
        // shot pops the Golden bubble for 50 points.
        string log = Play.Output(() => Play.Frames(2));
        Assert.False(bubble);
        Assert.Equal(50, ScoreManager.Instance.score);
        Assert.Contains(Engine.objects, o => o.name == "Pop Particles");
        Assert.Contains("Special bubble popped! Duration: 5s", log);
    }

    [Fact]
    public void ProjectileAndBubbleTakeEachOthersHealth()
    {
        Play.Scene("Game");
        Bubble weak = Play.Bubble("Common", new Vector3(5f, -3f, 0f));
        Projectile first = Play.Shot(new Vector3(5f, -3f, 0f), 30f);
        Bubble strong = Play.Bubble("Large", new Vector3(-5f, -3f, 0f));
        Projectile second = Play.Shot(new Vector3(-5f, -3f, 0f), 50f);
        Play.Frames(1);
        // After one frame the 30-damage shot leaves the Common bubble at 70 and its own health at
        // 7.2, and the Large bubble falls from 200 to 150. One frame later only the second shot is
        // gone, and nothing has scored.
        Assert.Equal(70f, Play.Health(weak), 3);
        Assert.Equal(7.2f, first.healthPoint, 3);
        Assert.Equal(150f, Play.Health(strong), 3);
        Play.Frames(1);
        Assert.True(first);
        Assert.False(second);
        Assert.True(strong);
        Assert.Equal(0, ScoreManager.Instance.score);
    }

    [Fact]
    public void RammingBubbleCostsTheShipItsHealthAndPops()
    {
        Play.Scene("Game");
        ShipController ship = Play.Find<ShipController>();
        Bubble bubble = Play.Bubble("Common", ship.transform.position);
        Play.Frames(1);
        // Contact costs the ship 100 of its 300 starting health in one frame, and the bubble is
        // gone the next frame.
        Assert.Equal(200f, ship.currHealth, 3);
        Play.Frames(1);
        Assert.False(bubble);
    }

    [Fact]
    public void EdgesRemoveBubblesWithoutScoreAndProjectiles()
    {
        Play.Scene("Game");
        // A bubble above the top and a shot past the left edge (half width about 8.889) are both
        // removed with no score, and pop particles appear.
        Bubble bubble = Play.Bubble("Common", new Vector3(0f, 6.5f, 0f));
        Projectile shot = Play.Shot(new Vector3(-10.5f, 0f, 0f), 50f);
        Play.Frames(2);
        Assert.False(bubble);
        Assert.False(shot);
        Assert.Equal(0, ScoreManager.Instance.score);
        Assert.Contains(Engine.objects, o => o.name == "Pop Particles");
    }

    [Fact]
    public void ShipFloatsAtTheWaterLineAndFallsOutOfTheWater()
    {
        Play.Scene("Game");
        Play.Find<BubbleSpawner>().spawnInterval = 1000f;
        Rigidbody2D body = Play.Find<ShipController>().GetComponent<Rigidbody2D>();
        Play.Seconds(5f);
        // With waves held back, 5 s lets the ship settle at 0.5 − 9.81 / 10.5 with no vertical
        // speed.
        Assert.Equal(0.5f - 9.81f / 10.5f, body.transform.position.y, 2);
        Assert.Equal(0f, body.velocity.y, 2);
        body.transform.position = new Vector3(0f, 3f, 0f);
        Play.Frames(1);
        body.velocity = new Vector2();
        Play.Frames(5);
        // Lifted to y = 3 and stopped, five steps must give −9.81 × 5 × 0.02 = −0.981, which is
        // gravity alone.
        Assert.Equal(-9.81f * 5 * Time.fixedDeltaTime, body.velocity.y, 3);
    }
}
