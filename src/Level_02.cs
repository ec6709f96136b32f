/*
 * Runs a three-enemy level in which the first two tanks patrol and the third holds its defend
 * point. A patrolling tank switches to attacking once the player is within its
 * defendShootingDistance. The level ends when the player is destroyed or all three enemies are
 * gone, and the result is reported after endDelay seconds.
 */
using UnityEngine;

public class Level_02 : MonoBehaviour
{
    public HitableObject enemy_00;
    public HitableObject enemy_01;
    public HitableObject enemy_02;
    public HitableObject player;
    EnemyTankAI enemyAI_00, enemyAI_01, enemyAI_02;
    bool isEnd, isWin;
    float endDelay = 3;

    void Start( )
    {
        Game.Instance.state = Game.GameState.Game;

        enemyAI_00 = enemy_00.GetComponent<EnemyTankAI>();
        enemyAI_01 = enemy_01.GetComponent<EnemyTankAI>();
        enemyAI_02 = enemy_02.GetComponent<EnemyTankAI>();
        enemyAI_00.DefendWay();
        enemyAI_01.DefendWay();
        // This tank stays in DefendPoint, because the checks in Update cover only the first two
        // tanks.
        enemyAI_02.DefendPoint();
        isEnd = false;
        isWin = false;
    }

    void Update()
    {
        if (!isEnd)
        {
            if (player.IsDestroyed)
            {
                isEnd = true;
            }
            else if ((enemy_00 == null || enemy_00.IsDestroyed) && (enemy_01 == null || enemy_01.IsDestroyed) && (enemy_02 == null || enemy_02.IsDestroyed))
            {
                isWin = isEnd = true;
            }
            else
            {
                // Each patrolling tank changes to Attack once, the first time the player comes
                // within range.
                if (enemy_00 != null && !enemy_00.IsDestroyed)
                    if (enemyAI_00._enemyCase == EnemyTankAI.EnemyCase.defendWay)
                        if (Vector3.Distance(player.transform.position, enemy_00.transform.position) < enemyAI_00.defendShootingDistance)
                            enemyAI_00.Attack();

                if (enemy_01 != null && !enemy_01.IsDestroyed)
                    if (enemyAI_01._enemyCase == EnemyTankAI.EnemyCase.defendWay)
                        if (Vector3.Distance(player.transform.position, enemy_01.transform.position) < enemyAI_01.defendShootingDistance)
                            enemyAI_01.Attack();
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
                // Reports once, then removes this controller.
                Destroy(gameObject);
            }
            else
            {
                endDelay -= Time.deltaTime;
            }
        }
    }
}
