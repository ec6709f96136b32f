using UnityEngine;
using Xunit;

public class ViewAndSoundTests
{
    [Fact]
    public void TankCamZoomsThroughViewsAndTurnsOnlyOnDragsOutsideNoTouchZones()
    {
        LevelScene scene = Play.Level(0);
        scene.cam.Zoom();
        Host.Frame();
        // One zoom step moves to the narrow view: 30 degree field of view, pivot raised to 2.5 and
        // camera at local z -4, compared to four decimals.
        Assert.Equal(30, scene.cam.cam.fieldOfView);
        Assert.Equal(2.5f, scene.cam.camScript.pivotLocalPos.y);
        Assert.Equal(-4, scene.cam.cam.transform.localPosition.z, 4);
        // No frame runs before these asserts, so a second zoom returns to level 0 at once.
        scene.cam.Zoom();
        Assert.Equal(0, scene.cam.zoomLevel);
        Assert.Equal(60, scene.cam.cam.fieldOfView);
        Assert.Equal(10, scene.cam.camScript.camDistance);
        GameObject wall = new GameObject("Wall");
        wall.layer = Scenes.EnvironmentLayer;
        wall.transform.position = new Vector3(0, 3, -6);
        wall.AddComponent<CapsuleCollider>().radius = 1;
        Host.Frame();
        // An environment-layer collider behind the camera pulls it in from its full distance, so z
        // must land between -5 and -4.
        Assert.InRange(scene.cam.cam.transform.localPosition.z, -5, -4);
        Object.Destroy(wall);

        // Both drags start in screen regions that must not turn the camera, so yaw stays at 0.
        Play.Drag(100, 100, 200);
        Play.Drag(1200, 100, 200);
        Assert.Equal(0, Program.Yaw(scene.cam.lastCameraForward), 3);
        Play.Drag(640, 360, 100);
        // The expected yaw is the drag length times 200 over the screen width times 1.5; with a
        // 1280 pixel width, 100 * 200 / 1280 * 1.5 = 23.4375 degrees.
        Assert.Equal(100 * 200f / Screen.width * 1.5f, Program.Yaw(scene.cam.lastCameraForward), 2);
    }

    [Fact]
    public void EngineVolumeFollowsTheTankAndMutesOutOfGame()
    {
        LevelScene scene = Play.Level(2);
        AudioSource enemyEngine = Play.Sound(scene.enemies[2], "engine"), playerEngine = Play.Sound(scene.player, "engine");
        Play.Frames(100);
        Assert.True(enemyEngine.volume > 0.9f);
        // The player's own engine stays silent while enemy 2's engine starts loud and later fades
        // below 0.1.
        Assert.Equal(0, playerEngine.volume);
        Play.Frames(400);
        Assert.True(enemyEngine.volume < 0.1f);
        Assert.False(enemyEngine.mute);
        scene.game.Lose();
        // Muting happens only after a frame runs following the loss.
        Host.Frame();
        Assert.True(enemyEngine.mute);
    }

    [Fact]
    public void ClickPlaysTheClickClipOnlyWithSoundOn()
    {
        Play.Unload();
        UISounds.PlayClick();
        Host.Frame();
        AudioSource source = Assert.Single(Play.Find<UISounds>()).audioSource;
        Assert.Equal(Resources.Load<AudioClip>("Sounds/click"), source.played[source.played.Count - 1]);
        int played = source.played.Count;
        // The sound flag is global, so the finally block turns it back on even if an assert fails.
        Sounds.SoundEnabled = false;
        try
        {
            UISounds.PlayClick();
            Assert.Equal(played, source.played.Count);
        }
        finally
        {
            Sounds.SoundEnabled = true;
        }
    }

    [Fact]
    public void EffectsFadeTheirLightsAndEndAtTheirLifetime()
    {
        LevelScene scene = Play.Level(0);
        Explosion00 explosion = Object.Instantiate(scene.player.explosionParticlePrefab).GetComponent<Explosion00>();
        ShootExplosion flash = Object.Instantiate(scene.shooting.shootParticlePrefab).GetComponent<ShootExplosion>();
        HitParticle particle = Object.Instantiate(scene.shooting.bulletPrefab.GetComponent<Bullet>().hitParticlePrefab).GetComponent<HitParticle>();
        Light explosionLight = explosion.light, flashLight = flash.light;
        Play.Frames(20);
        // Unity objects compare equal to null once destroyed, so each check asks whether that part
        // has already ended.
        Assert.True(flashLight == null && flash != null);
        Assert.Equal(4, explosionLight.intensity);
        Play.Frames(15);
        Assert.True(explosionLight.intensity < 4 && flash == null && particle != null);
        Play.Frames(20);
        Assert.True(explosionLight == null && particle == null && explosion != null);
        Play.Frames(100);
        Assert.True(explosion == null);
    }
}
