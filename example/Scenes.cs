// Сцены игры, построенные в коде, как их собрал бы дизайнер уровней в редакторе Unity
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;

/// <summary>
/// Holds the references that Level fills in and that Program reads and drives each frame.
/// </summary>
public class LevelScene
{
    public Game game;
    public TankCam cam;
    public HitableObject player;
    public Shooting shooting;
    public HitableObject[] enemies;
}

public static class Scenes
{
    /// <summary>
    /// Layers 8–10 are user layers, and 2 is Unity's built-in Ignore Raycast layer. Layer masks
    /// elsewhere are built as 1 &lt;&lt; layer.
    /// </summary>
    public const int PlayerLayer = 8, EnemyLayer = 9, EnvironmentLayer = 10, IgnoreRaycastLayer = 2;

    /// <summary>
    /// Each call makes a new clip that carries only its name.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to the parent. With a
    /// null parent it is a world position.
    /// </summary>
    static GameObject Obj(string name, Transform parent, Vector3 localPosition, int layer = 0)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    // приватное поле [SerializeField], как его задаёт сцена
    static void Serialized(object component, string field, object value)
    {
        // GetField on the runtime type finds only private fields that the type itself declares,
        // not ones declared in a base class. A wrong name makes GetField return null, and SetValue
        // then throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    // ресурсы игры (папка Resources)
    public static void LoadResources()
    {
        // Wires the UISounds component to its own AudioSource, then registers the object as a
        // resource. Registering removes it from the scene and makes Resources.Load find it under
        // "UISounds". The "Sounds/click" clip is registered the same way.
        GameObject ui = new GameObject("UISounds");
        ui.AddComponent<UISounds>().audioSource = ui.AddComponent<AudioSource>();
        Host.Asset(ui, "UISounds");
        Host.Asset(Clip("click"), "Sounds/click");
    }

    public static SelectLevel LevelSelect()
    {
        // Builds three buttons spaced 300 units apart. Each has an Image, a Button and a child
        // Text that starts empty. Program reads the texts only after a frame has run.
        SelectLevel select = new GameObject("SelectLevel").AddComponent<SelectLevel>();
        select.buttons = new Button[3];
        select.texts = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject button = Obj("Level" + i, select.transform, new Vector3(300 * i, 0, 0));
            button.AddComponent<Image>();
            select.buttons[i] = button.AddComponent<Button>();
            select.texts[i] = Obj("Text", button.transform, Vector3.zero).AddComponent<Text>();
        }
        return select;
    }

    /// <summary>
    /// The effect type must have public fields named light, lightTime and lifeTime, or GetField
    /// returns null and SetValue throws. The child light starts at intensity 4. The result is an
    /// asset, so it sits outside the scene and serves as a template. Level passes 0.2/0.5 for the
    /// muzzle flash and 1/3 for the explosion.
    /// </summary>
    static GameObject Effect<T>(string name, float lightTime, float lifeTime) where T : MonoBehaviour, new()
    {
        GameObject go = new GameObject(name);
        Light light = Obj("Light", go.transform, Vector3.zero).AddComponent<Light>();
        light.intensity = 4;
        MonoBehaviour effect = go.AddComponent<T>();
        typeof(T).GetField("light").SetValue(effect, light);
        typeof(T).GetField("lightTime").SetValue(effect, lightTime);
        typeof(T).GetField("lifeTime").SetValue(effect, lifeTime);
        return Host.Asset(go);
    }

    /// <summary>
    /// layers lists what the bullet can hit. Player bullets hit the enemy and environment layers,
    /// enemy bullets the player and environment layers. Each bullet deals 25 damage against the
    /// tanks' 100 health.
    /// </summary>
    static GameObject BulletPrefab(GameObject hitParticle, params int[] layers)
    {
        GameObject go = new GameObject("Bullet");
        Bullet bullet = go.AddComponent<Bullet>();
        bullet.layers = layers;
        bullet.damage = 25;
        bullet.velocity = 80;
        bullet.lifeTime = 2;
        bullet.explosionRadius = 4;
        bullet.hitParticlePrefab = hitParticle;
        return Host.Asset(go);
    }

    // танк: корпус с коллайдером, башня с пушкой, полоса здоровья, точка взрыва, звук двигателя
    static HitableObject Tank<T>(string name, Vector3 position, float yaw, int layer, GameObject explosion, out Transform muzzle) where T : EnemyTurret, new()
    {
        // A null parent makes position a world position. Yaw 0 faces +z, and the enemies use 180
        // to face back toward the player at the origin.
        GameObject go = Obj(name, null, position, layer);
        go.transform.rotation = Quaternion.Euler(0, yaw, 0);
        go.AddComponent<CapsuleCollider>().radius = 3;
        go.AddComponent<Rigidbody>().mass = 30;
        go.AddComponent<TankController>();
        Renderer hull = go.AddComponent<Renderer>();
        hull.materials = new[] { new Material() };

        T turret = go.AddComponent<T>();
        turret.turretTForm = Obj("Turret", go.transform, new Vector3(0, 1.5f, 0)).transform;
        turret.turretTForm.localRotation = Quaternion.Euler(270, 0, 0);
        turret.gunTForm = Obj("Gun", turret.turretTForm, new Vector3(0, -1, 0.3f)).transform;
        muzzle = Obj("Muzzle", turret.gunTForm, new Vector3(0, -3, 0)).transform;
        muzzle.localRotation = Quaternion.Euler(90, 0, 0);
        // The minimum vertical angle is -8 over the whole 0–360 range. The maximum is 15 except
        // near 180, where it dips to 5. For example, 165 gives 10 by linear interpolation between
        // the keys.
        turret.minVerticalAngles = new AnimationCurve(new Keyframe(0, -8), new Keyframe(360, -8));
        turret.maxVerticalAngles = new AnimationCurve(new Keyframe(150, 15), new Keyframe(180, 5), new Keyframe(210, 15));

        HitableObject hitable = go.AddComponent<HitableObject>();
        // Every tank starts at full health, 100 of 100.
        hitable.maxHealth = hitable.health = 100;
        hitable.lifeTime = 5;
        hitable.renderers = new[] { hull };
        hitable.explosionParticlePrefab = explosion;
        hitable.explosionPoints = new[] { Obj("ExplosionPoint", go.transform, new Vector3(0, 2, 0)).transform };
        hitable.hitSound = Clip("hit");
        hitable.destroyedHitSound = Clip("destroyedHit");
        hitable.explosionSound = Clip("explosion");
        hitable.healthBarTransform = Obj("HealthBar", go.transform, new Vector3(0, 5, 0)).transform;
        hitable.healthBarBackground = Obj("Background", hitable.healthBarTransform, Vector3.zero).transform;
        hitable.healthBarForeground = Obj("Foreground", hitable.healthBarTransform, Vector3.zero).transform;
        hitable.healthBarBackground.localScale = hitable.healthBarForeground.localScale = new Vector3(3, 0.3f, 1);
        go.AddComponent<TanckSound>().engineSound = Clip("engine");
        return hitable;
    }

    /// <summary>
    /// The route needs at least one point, or route[0] throws. The target object starts on the
    /// first waypoint, and a separate world object is made for each waypoint. The tracker starts
    /// disabled, so it does not advance the target until something enables it.
    /// </summary>
    static WaypointProgressTracker Tracker(GameObject tank, params Vector3[] route)
    {
        WaypointProgressTracker tracker = tank.AddComponent<WaypointProgressTracker>();
        tracker.target = Obj(tank.name + "Target", null, route[0]).transform;
        tracker.route = new Transform[route.Length];
        for (int i = 0; i < route.Length; i++)
            tracker.route[i] = Obj("Waypoint", null, route[i]).transform;
        tracker.enabled = false;
        return tracker;
    }

    /// <summary>
    /// Writes the tank into scene.enemies[i], so the array must already be sized, as Level does
    /// with n + 1. Its turret turns at 30/15, slower than the player's 60/20, and it reloads in 3
    /// seconds against the player's 2.
    /// </summary>
    static EnemyTankAI Enemy(LevelScene scene, int i, Vector3 position, GameObject bullet, GameObject flash, GameObject explosion,
        Vector3[] attackRoute, Vector3[] defendRoute, Vector3 defendPoint)
    {
        Transform muzzle;
        HitableObject hitable = scene.enemies[i] = Tank<EnemyTurret>("Enemy_0" + i, position, 180, EnemyLayer, explosion, out muzzle);
        GameObject go = hitable.gameObject;
        EnemyTurret turret = go.GetComponent<EnemyTurret>();
        turret.turretRotationSpeed = 30;
        turret.gunRotationSpeed = 15;

        EnemyShooting shooting = go.AddComponent<EnemyShooting>();
        shooting.turret = turret;
        shooting.particlePoint = muzzle;
        shooting.shootParticlePrefab = flash;
        shooting.bulletPrefab = bullet;
        shooting.bulletReloadTime = 3;
        shooting.shootSound = Clip("shoot");

        // The capsule sits 3.5 units ahead of the hull centre on layer 2, which is not among the
        // obstacleLayers below.
        CapsuleCollider rayCapsule = Obj("RayCapsule", go.transform, new Vector3(0, 1, 3.5f), IgnoreRaycastLayer).AddComponent<CapsuleCollider>();
        rayCapsule.transform.localRotation = Quaternion.Euler(0, 0, 90);
        rayCapsule.radius = 1.5f;
        rayCapsule.height = 4;

        EnemyTankAI ai = go.AddComponent<EnemyTankAI>();
        // Each route gets its own tracker and its own target object. Both targets share the name
        // tank.name + "Target".
        ai.attackWP = Tracker(go, attackRoute);
        ai.defendWP = Tracker(go, defendRoute);
        ai.defendPoint = Obj(go.name + "DefendPoint", null, defendPoint).transform;
        ai.rayCapsule = rayCapsule;
        // EnemyLayer is included, so other enemy tanks count as obstacles as well as rocks and the
        // player.
        ai.obstacleLayers = new[] { EnvironmentLayer, PlayerLayer, EnemyLayer };
        ai.staticEnvironmentLayer = EnvironmentLayer;
        ai.playerLayer = PlayerLayer;
        ai.shooting = shooting;
        ai.player = scene.player;
        ai.attackShootingDistance = 70;
        ai.defendShootingDistance = 60;
        // The enemy's list holds the AI, turret, shooting and engine sound. The player's list
        // below has only shooting and sound.
        hitable.objects = new Object[] { ai, turret, shooting, go.GetComponent<TanckSound>() };
        return ai;
    }

    /// <summary>
    /// A point on the ground plane, with y always 0.
    /// </summary>
    static Vector3 V(float x, float z) { return new Vector3(x, 0, z); }

    // сцена уровня n: игра и интерфейс, препятствия, танк игрока, камера, враги и скрипт уровня
    public static LevelScene Level(int n)
    {
        // Builds a new set of prefabs and objects on every call. n = 0 gives one enemy, n = 1
        // gives two, and any larger n gives three. The enemies array still has n + 1 slots, so n =
        // 5 leaves slots 3–5 null; Program's Nearest and Report skip those.
        LevelScene scene = new LevelScene();
        GameObject hitParticle = new GameObject("HitParticle");
        hitParticle.AddComponent<HitParticle>().lifeTime = 1;
        // Registering the hit particle as an asset takes it out of the scene, so it serves only as
        // a template for bullets.
        Host.Asset(hitParticle);
        GameObject flash = Effect<ShootExplosion>("ShootExplosion", 0.2f, 0.5f);
        GameObject explosion = Effect<Explosion00>("Explosion00", 1, 3);
        GameObject playerBullet = BulletPrefab(hitParticle, EnemyLayer, EnvironmentLayer);
        GameObject enemyBullet = BulletPrefab(hitParticle, PlayerLayer, EnvironmentLayer);

        scene.game = new GameObject("Game").AddComponent<Game>();
        GameObject button = Obj("ShootButton", scene.game.transform, Vector3.zero);
        button.AddComponent<Image>();
        scene.game.shootButton = button.AddComponent<Button>();
        scene.game.playerHealthBar = Obj("PlayerHealthBar", scene.game.transform, Vector3.zero).AddComponent<Image>();

        // The rocks sit on the environment layer. Bullets, the camera's wall-clip check and the AI
        // obstacle checks all include that layer.
        foreach (Vector3 rock in new[] { V(-25, 45), V(30, 75), V(-5, -35) })
            Obj("Rock", null, rock, EnvironmentLayer).AddComponent<CapsuleCollider>().radius = 3;

        Transform muzzle;
        // The player starts at the origin facing +z, toward the enemies, which spawn at positive
        // z.
        scene.player = Tank<Turret>("Player", Vector3.zero, 0, PlayerLayer, explosion, out muzzle);
        scene.player.isPlayer = true;
        Turret turret = scene.player.GetComponent<Turret>();
        turret.turretRotationSpeed = 60;
        turret.gunRotationSpeed = 20;
        scene.shooting = scene.player.gameObject.AddComponent<Shooting>();
        scene.shooting.turret = turret;
        scene.shooting.particlePoint = muzzle;
        scene.shooting.shootParticlePrefab = flash;
        scene.shooting.bulletPrefab = playerBullet;
        scene.shooting.bulletReloadTime = 2;
        scene.shooting.shootSound = Clip("shoot");
        scene.player.objects = new Object[] { scene.shooting, scene.player.GetComponent<TanckSound>() };

        // Builds the hierarchy CameraRig → Pivot (3 units up) → Camera (10 units back). Both
        // camera scripts find the Camera in their Awake and take its parent as the pivot, so this
        // hierarchy must exist before the first frame runs.
        GameObject rig = Obj("CameraRig", null, Vector3.zero);
        Transform pivot = Obj("Pivot", rig.transform, new Vector3(0, 3, 0)).transform;
        ProtectCameraFromWallClip wallClip = rig.AddComponent<ProtectCameraFromWallClip>();
        wallClip.layers = new[] { EnvironmentLayer };
        scene.cam = rig.AddComponent<TankCam>();
        scene.cam.cam = Obj("Camera", pivot, new Vector3(0, 0, -10)).AddComponent<Camera>();
        scene.cam.camScript = wallClip;
        Serialized(scene.cam, "m_TurnSmoothing", 0f);
        // Zoom 0 follows the hull from 10 units back at a field of view of 60. Zoom 1 sits on the
        // turret 4 units back at 30 with half the sensitivity. The field names are used as TankCam
        // declares them.
        scene.cam.zooms = new[]
        {
            new ZoomStats { relativeMouseSencity = 200, pivotHeight = 3, camDistance = 10, fildOfView = 60, pointOfView = scene.player.transform },
            new ZoomStats { relativeMouseSencity = 100, pivotHeight = 2.5f, camDistance = 4, fildOfView = 30, pointOfView = turret.turretTForm }
        };

        GameObject level = new GameObject("Level_0" + n);
        scene.enemies = new HitableObject[n + 1];
        if (n == 0)
        {
            // Level 0 has a single enemy 110 units ahead. Its attack route zigzags toward the
            // player, and its defend route and defend point are both at (0, 100).
            Enemy(scene, 0, V(0, 110), enemyBullet, flash, explosion, new[] { V(15, 85), V(-10, 60), V(0, 35) }, new[] { V(0, 100) }, V(0, 100));
            Level_00 level00 = level.AddComponent<Level_00>();
            level00.enemy = scene.enemies[0];
            level00.player = scene.player;
            return scene;
        }
        // Levels 1 and 2 share these first two enemies. They are created before the n == 1 check.
        Enemy(scene, 0, V(-50, 120), enemyBullet, flash, explosion, new[] { V(-10, 35) }, new[] { V(-40, 95), V(-25, 65), V(-15, 45) }, V(-40, 95));
        Enemy(scene, 1, V(50, 130), enemyBullet, flash, explosion, new[] { V(10, 35) }, new[] { V(40, 100), V(15, 50) }, V(40, 100));
        if (n == 1)
        {
            Level_01 level01 = level.AddComponent<Level_01>();
            level01.enemy_00 = scene.enemies[0];
            level01.enemy_01 = scene.enemies[1];
            level01.player = scene.player;
            return scene;
        }
        // Level 2's third enemy defends from 80 units instead of the default 60.
        Enemy(scene, 2, V(70, 90), enemyBullet, flash, explosion, new[] { V(20, 35) }, new[] { V(60, 70) }, V(45, 55)).defendShootingDistance = 80;
        Level_02 level02 = level.AddComponent<Level_02>();
        level02.enemy_00 = scene.enemies[0];
        level02.enemy_01 = scene.enemies[1];
        level02.enemy_02 = scene.enemies[2];
        level02.player = scene.player;
        return scene;
    }
}
