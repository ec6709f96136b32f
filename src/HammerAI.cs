/*
 * Declares only a mode enum with the same four values as EnemyTankAI's.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class HammerAI : MonoBehaviour
{
    public enum EnemyCase
    {
        wait,
        attack,
        defendPoint,
        defendWay
    }
}
