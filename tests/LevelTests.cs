using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelSelectShowsProgressAndLoadsOnlyOpenLevels()
    {
        Play.Level(0).game.Win();
        Play.Unload();
        SelectLevel select = Scenes.LevelSelect();
        Host.Frame();
        Assert.Equal(new[] { "complete", "", "closed" }, System.Array.ConvertAll(select.texts, t => t.text));
        Assert.True(select.buttons[1].enabled);
        Assert.False(select.buttons[2].enabled);
        Assert.Equal(200f / 255, select.buttons[2].GetComponent<UnityEngine.UI.Image>().color.a);

        select.LoadLevel(2);
        Assert.Null(Host.Frame());
        select.LoadLevel(1);
        Assert.Equal("Loading", Host.Frame());
        Assert.Equal(1, LevelsManager.CurrentLevel);

        Scenes.LevelSelect();
        Host.Frame();
        Host.SetInput(null, KeyCode.None, KeyCode.Escape);
        Assert.Equal("MainMenu", Host.Frame());
    }

    [Fact]
    public void Level00EnemyAttacksAndItsDestructionWins()
    {
        LevelScene scene = Play.Level(0);
        Assert.Equal(EnemyTankAI.EnemyCase.attack, scene.enemies[0].GetComponent<EnemyTankAI>()._enemyCase);

        scene.enemies[0].SendMessage("Hit", 1000f);
        Play.Frames(145);
        Assert.Equal(Game.GameState.Game, scene.game.state);
        Play.Frames(10);
        Assert.Equal(Game.GameState.Win, scene.game.state);
        Assert.True(LevelsManager.CheckLevelComplete(0));
    }

    [Fact]
    public void Level00PlayerDestroyedLoses()
    {
        LevelScene scene = Play.Level(0);
        scene.player.SendMessage("Hit", 1000f);
        Play.Frames(155);
        Assert.Equal(Game.GameState.Lose, scene.game.state);
    }

    [Fact]
    public void Level01DefendersDriveTheirRoutesThenAttack()
    {
        LevelScene scene = Play.Level(1);
        EnemyTankAI ai = scene.enemies[0].GetComponent<EnemyTankAI>();
        Assert.Equal(EnemyTankAI.EnemyCase.defendWay, ai._enemyCase);
        Play.Frames(300);
        Assert.Equal(ai.defendWP.route[1].position, ai.defendWP.target.position);
        Assert.Equal(EnemyTankAI.EnemyCase.defendWay, ai._enemyCase);

        int frames = 0;
        while (ai._enemyCase == EnemyTankAI.EnemyCase.defendWay && frames++ < 1000)
            Host.Frame();
        Assert.Equal(EnemyTankAI.EnemyCase.attack, ai._enemyCase);
        float distance = Vector3.Distance(ai.transform.position, scene.player.transform.position);
        Assert.InRange(distance, ai.defendShootingDistance - 1, ai.defendShootingDistance);
    }

    [Fact]
    public void Level02DefenderStopsAtItsPointAndLosingRecordsNothing()
    {
        LevelScene scene = Play.Level(2);
        EnemyTankAI ai = scene.enemies[2].GetComponent<EnemyTankAI>();
        Assert.Equal(EnemyTankAI.EnemyCase.defendPoint, ai._enemyCase);
        Play.Frames(500);
        Assert.InRange(Vector3.Distance(ai.transform.position, ai.defendPoint.position), 0, ai.stopRadius);
        Assert.Equal(0, ai.tankController.CurrentSpeed, 2);

        scene.player.SendMessage("Hit", 1000f);
        Play.Frames(155);
        Assert.Equal(Game.GameState.Lose, scene.game.state);
        Assert.False(LevelsManager.CheckLevelComplete(2));
    }
}
