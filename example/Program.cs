// Старт игры: то, что делает плеер Unity - загружает сцены и гоняет кадры, а игрок жмёт на экран
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads the starting level from the first argument, or uses 0. Each pass rebuilds the level
    /// select, runs one frame, prints the three texts and button states, then clicks the current
    /// level. If the frame after the click returns "Loading", the level is played. Otherwise, or
    /// once level reaches 3, Escape is sent and Main returns.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.LoadResources();
        // int.Parse throws on a non-numeric argument. A value of 3 or more skips the click and
        // goes straight to the Escape branch.
        int level = args.Length > 0 ? int.Parse(args[0]) : 0;
        while (true)
        {
            SelectLevel select = Scenes.LevelSelect();
            // This first frame runs Awake and Start of the freshly built select screen, so the
            // texts and button states are printed only after it.
            Host.Frame();
            Console.WriteLine("Level select:");
            for (int i = 0; i < 3; i++)
                Console.WriteLine("  level {0}: \"{1}\", button {2}", i, select.texts[i].text, select.buttons[i].enabled ? "enabled" : "disabled");
            if (level < 3)
            {
                Console.WriteLine("Click level " + level);
                select.LoadLevel(level);
                // Frame returns the scene name that Application.LoadLevel asked for during that
                // frame, or null. Anything other than "Loading" means the click started no level.
                if (Host.Frame() == "Loading")
                {
                    // A win moves on to LevelsManager.CurrentLevel + 1. A loss or timeout gives 3,
                    // which ends the loop on the next pass. Winning level 2 also gives 3.
                    level = Play(LevelsManager.CurrentLevel) ? LevelsManager.CurrentLevel + 1 : 3;
                    continue;
                }
                Console.WriteLine("  nothing is loaded");
            }
            Console.WriteLine("Escape");
            Host.SetInput(null, KeyCode.None, KeyCode.Escape);
            Console.WriteLine("Loaded: " + Host.Frame());
            return;
        }
    }

    // уровень n до конца: игрок тянет вид к ближайшему врагу, раз жмёт Zoom и стреляет, когда кнопка выстрела включена
    public static bool Play(int n)
    {
        Console.WriteLine("Level " + n);
        LevelScene scene = Scenes.Level(n);
        Touch touch = new Touch();
        bool dragging = false;
        // At 0.02 s per frame, 30000 frames cap a level at 600 seconds of game time.
        for (int frame = 0; frame < 30000; frame++)
        {
            if (frame == 50)
                scene.cam.Zoom();
            HitableObject enemy = Nearest(scene);
            // lastCameraForward stays zero until the camera rig has run its first LateUpdate, so
            // no steering happens before then.
            if (enemy != null && scene.cam.lastCameraForward.magnitude > 0)
            {
                Vector3 to = enemy.transform.position - scene.player.transform.position, look = scene.cam.lastCameraForward;
                float error = Yaw(to) - Yaw(look);
                // Wraps the yaw difference into [-180, 180] so the drag turns the short way. For
                // example, an enemy at 170° seen while looking at -170° gives 340, which becomes
                // -20.
                error = error > 180 ? error - 360 : error < -180 ? error + 360 : error;
                // A new drag starts from the screen centre, (640, 360) for a 1280×720 screen, only
                // when the view is off by more than 1°.
                if (!dragging && Math.Abs(error) > 1)
                {
                    touch = new Touch { fingerId = 1, phase = TouchPhase.Began, position = new Vector2(Screen.width / 2, Screen.height / 2) };
                    dragging = true;
                }
                else if (dragging)
                {
                    touch.phase = Math.Abs(error) < 0.3f ? TouchPhase.Ended : TouchPhase.Moved;
                    // The finger moves 3 pixels per degree of error, capped at 20 pixels per
                    // frame. An error of 4° moves it 12 pixels, while 10° is clamped to 20. Below
                    // 0.3° the touch ends, and a new drag needs more than 1° again.
                    touch.position.x += Mathf.Clamp(error * 3, -20, 20);
                    dragging = touch.phase == TouchPhase.Moved;
                }
                Host.SetInput(new[] { touch });
            }
            // Frame 0 is skipped because the level's scripts have not yet run Awake and Start.
            // After that, an enabled shoot button is taken as the signal that a shot can be fired.
            if (frame > 0 && scene.game.shootButton.enabled && scene.shooting != null)
                scene.shooting.Shoot();
            Host.Frame();
            // Every 50 frames, which is once per second of game time.
            if (frame % 50 == 0)
                Report(scene, frame / 50);
            if (scene.game.state != Game.GameState.Game)
                break;
        }
        Report(scene, -1);
        Console.WriteLine("Level {0}: {1}", n, scene.game.state);
        // Requesting the select scene and running one more frame destroys this level's root
        // objects before anything else is built.
        Application.LoadLevel("SelectLevel");   // кнопка меню на экране итога
        Host.Frame();
        return scene.game.state == Game.GameState.Win;
    }

    // курс направления в градусах, по часовой стрелке от оси z
    public static float Yaw(Vector3 direction)
    {
        // Atan2(x, z) measures from +z toward +x. For example, (1,0,0) gives 90, (0,0,-1) gives
        // 180 and (-1,0,0) gives -90.
        return (float)(Math.Atan2(direction.x, direction.z) * 180 / Math.PI);
    }

    /// <summary>
    /// Skips null and destroyed enemies and returns null when none remain. On equal distances the
    /// earlier entry is kept.
    /// </summary>
    static HitableObject Nearest(LevelScene scene)
    {
        HitableObject nearest = null;
        foreach (HitableObject enemy in scene.enemies)
            if (enemy != null && !enemy.IsDestroyed && (nearest == null ||
                Vector3.Distance(enemy.transform.position, scene.player.transform.position) < Vector3.Distance(nearest.transform.position, scene.player.transform.position)))
                nearest = enemy;
        return nearest;
    }

    static void Report(LevelScene scene, int second)
    {
        // A second of -1 marks the final report line, printed as "end".
        string line = second < 0 ? "  end " : string.Format("  {0,3}s", second);
        line += string.Format("  player {0,3:F0} hp {1}", scene.player.health, scene.player.transform.position);
        foreach (HitableObject enemy in scene.enemies)
        {
            // An enemy without an EnemyTankAI component is printed as "destroyed" instead of its
            // AI case.
            EnemyTankAI ai = enemy == null ? null : enemy.GetComponent<EnemyTankAI>();
            line += enemy == null ? " | removed" : string.Format(" | {0} {1,3:F0} hp {2} {3}", enemy.gameObject.name, enemy.health, enemy.transform.position, ai == null ? "destroyed" : ai._enemyCase.ToString());
        }
        Console.WriteLine(line);
    }
}
