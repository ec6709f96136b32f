using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TankTests
{
    static GameObject Rock(Vector3 position, float radius)
    {
        GameObject rock = new GameObject("Rock");
        rock.layer = Scenes.EnvironmentLayer;
        rock.transform.position = position;
        rock.AddComponent<CapsuleCollider>().radius = radius;
        return rock;
    }

    [Fact]
    public void PlayerShotSpawnsBulletAndFlashAndWaitsForReload()
    {
        LevelScene scene = Play.Level(0);
        Image fill = scene.game.shootButton.GetComponent<Image>();
        Vector3 barrel = -scene.shooting.turret.gunTForm.up;
        scene.shooting.Shoot();
        Host.Frame();
        Assert.Equal(barrel, Assert.Single(Play.Find<Bullet>()).direction);
        Assert.Single(Play.Find<ShootExplosion>());
        Assert.False(scene.game.shootButton.enabled);
        Assert.InRange(fill.fillAmount, 0, 0.05f);

        Play.Frames(49);
        Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
        scene.shooting.Shoot();
        Host.Frame();
        Assert.Empty(Play.Find<ShootExplosion>());
        Play.Frames(50);
        Assert.True(scene.game.shootButton.enabled);
        Assert.Equal(1, fill.fillAmount);
        scene.shooting.Shoot();
        Host.Frame();
        Assert.Single(Play.Find<ShootExplosion>());
        Assert.False(scene.game.shootButton.enabled);
    }

    [Fact]
    public void BulletDamagesBodyStruckAndSplashesOthersThenEnds()
    {
        LevelScene scene = Play.Level(1);
        HitableObject struck = scene.enemies[0], near = scene.enemies[1];
        foreach (HitableObject enemy in scene.enemies) enemy.GetComponent<EnemyTankAI>().Wait();
        near.transform.position = struck.transform.position + new Vector3(3.2f, 0, -2.4f);
        Object.Instantiate(scene.shooting.bulletPrefab, struck.transform.position + new Vector3(0, 1.8f, -4), Quaternion.identity)
            .GetComponent<Bullet>().direction = Vector3.forward;
        Play.Frames(2);
        Assert.Equal(75, struck.health);
        Assert.InRange(near.health, 75.1f, 99.9f);
        Assert.Single(Play.Find<HitParticle>());
        Assert.Empty(Play.Find<Bullet>());

        Object.Instantiate(scene.shooting.bulletPrefab, new Vector3(0, 10, 0), Quaternion.identity).GetComponent<Bullet>().direction = Vector3.up;
        Play.Frames(100);
        Assert.Single(Play.Find<Bullet>());
        Play.Frames(2);
        Assert.Empty(Play.Find<Bullet>());
    }

    [Fact]
    public void HitLowersHealthAndAtZeroTheTankExplodesAndIsRemoved()
    {
        LevelScene scene = Play.Level(1);
        HitableObject enemy = scene.enemies[0];
        Transform bar = enemy.healthBarForeground;
        enemy.SendMessage("Hit", 40f);
        Assert.Equal(60, enemy.health);
        Assert.Equal(3 * 0.6f, bar.localScale.x, 4);

        enemy.SendMessage("Hit", 60f);
        Host.Frame();
        Assert.True(enemy.IsDestroyed);
        Assert.Single(Play.Find<Explosion00>());
        Assert.Equal(0.196f, enemy.renderers[0].materials[0].color.r);
        Assert.Null(enemy.GetComponent<EnemyTankAI>());
        Assert.True(bar == null);
        Play.Frames(249);
        Assert.False(enemy == null);
        Play.Frames(2);
        Assert.True(enemy == null);

        scene.player.SendMessage("Hit", 30f);
        Assert.Equal(0.7f, scene.game.playerHealthBar.fillAmount, 4);
    }

    [Fact]
    public void EnemyDrivesToItsTargetBacksUpFromObstacleAndShootsOnlyOnAClearLine()
    {
        LevelScene scene = Play.Level(0);
        EnemyTankAI ai = scene.enemies[0].GetComponent<EnemyTankAI>();
        float before = Vector3.Distance(ai.transform.position, ai.attackWP.target.position);
        Play.Frames(50);
        Assert.True(Vector3.Distance(ai.transform.position, ai.attackWP.target.position) < before - 2);

        Rock(ai.transform.TransformPoint(new Vector3(0, 1, 6.2f)), 1);
        Play.Frames(80);
        Assert.True(ai.tankController.CurrentSpeed < 0);

        ai.transform.position = new Vector3(0, 0, 40);
        ai.defendPoint.position = ai.transform.position;
        ai.DefendPoint();
        ai.shooting.turret.turretAngle = 90;
        GameObject rock = Rock(new Vector3(0, 1.5f, 20), 2);
        Play.Frames(200);
        Assert.True(ai.shooting.ShootAvailable);
        Object.Destroy(rock);
        Play.Frames(5);
        Assert.False(ai.shooting.ShootAvailable);
    }

    [Fact]
    public void TurretsTurnTowardTheirTargetsAtTheirSpeedsWithinTheGunCurves()
    {
        LevelScene scene = Play.Level(0);
        EnemyTankAI ai = scene.enemies[0].GetComponent<EnemyTankAI>();
        ai.Wait();
        EnemyTurret turret = ai.shooting.turret;
        turret.target = new GameObject("Target").transform;
        turret.target.position = ai.transform.TransformPoint(new Vector3(50, 30, 0));
        Play.Frames(50);
        Assert.Equal(30, turret.turretAngle, 1);
        Play.Frames(150);
        Assert.Equal(90, Program.Yaw(-turret.gunTForm.up) - Program.Yaw(ai.transform.forward) + 360, 0);
        Assert.Equal(turret.maxVerticalAngles.Evaluate(turret.turretAngle), turret.gunAngle, 2);

        Turret player = scene.shooting.turret as Turret;
        Play.Drag(640, 360, 384);
        float look = Program.Yaw(scene.cam.lastCameraForward);
        Play.Frames(25);
        Assert.InRange(Program.Yaw(-player.gunTForm.up), 26, 30.01f);
        Play.Frames(60);
        Assert.Equal(look, Program.Yaw(-player.gunTForm.up), 0);
    }

    [Fact]
    public void EnemyGunAimsWithinItsLimitsAndWaitsForReload()
    {
        LevelScene scene = Play.Level(0);
        EnemyGun gun = new GameObject("EnemyGun").AddComponent<EnemyGun>();
        gun.turret = new GameObject("Turret").transform;
        gun.turret.parent = gun.transform;
        gun.gun = gun.shootPoint = gun.particlePoint = new GameObject("Gun").transform;
        gun.gun.parent = gun.turret;
        gun.vector = new GameObject("Vector").transform;
        gun.vector.parent = gun.transform;
        gun.target = new GameObject("Target").transform;
        gun.target.position = new Vector3(100, -20, 0);
        gun.turretRotationSpeed = 90;
        gun.gunRotationSpeed = 30;
        gun.minVerticalAngle = -5;
        gun.maxVerticalAngle = 20;
        gun.maxHorizontalAngle = 45;
        gun.bulletReloadTime = 1;
        gun.bulletPref = scene.shooting.bulletPrefab;
        gun.shootParticlePrefab = scene.shooting.shootParticlePrefab;

        Play.Frames(25);
        Assert.Equal(45, gun.turretAngle, 0);
        Play.Frames(50);
        Assert.Equal(90, gun.turretAngle, 0);
        Assert.Equal(0, gun.gunAngle);
        gun.target.position = new Vector3(10, 100, 0);
        Play.Frames(50);
        Assert.Equal(20, gun.gunAngle);

        gun.Shoot();
        gun.Shoot();
        Host.Frame();
        Assert.Single(Play.Find<Bullet>());
        Play.Frames(50);
        gun.Shoot();
        Host.Frame();
        Assert.Equal(2, Play.Find<Bullet>().Count);
    }
}
