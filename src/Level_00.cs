/*
 * Runs a one-enemy level. It sets the game running and sends the enemy to attack; once either tank
 * is destroyed, it waits endDelay seconds, reports a win or a loss, and removes itself.
 */
using UnityEngine;

public class Level_00 : MonoBehaviour
{
    public HitableObject enemy;
    public HitableObject player;
    EnemyTankAI enemyAI;
    bool isEnd;
    bool isWin;
    float endDelay = 3;

    void Start()
    {
        Game.Instance.state = Game.GameState.Game;

        enemyAI = enemy.GetComponent<EnemyTankAI>();
        enemyAI.Attack();
        isEnd = false;
        isWin = false;
    }

    void Update()
    {
        if (!isEnd)
        {
            // The player is checked first, so when both are destroyed the level counts as lost.
            if (player.IsDestroyed)
            {
                isEnd = true;
            }
            else if (enemy.IsDestroyed)
            {
                isWin = isEnd = true;
            }
        }
        else
        {
            if (endDelay < 0)
            {
                if (isWin)
                {
                    Game.Instance.Win();
                }
                else
                {
                    Game.Instance.Lose();
                }
                // Removing this object stops any further Win or Lose calls.
                Destroy(gameObject);
            }
            else
            {
                endDelay -= Time.deltaTime;
            }
        }
    }
}
