using UnityEngine;
using UnityStandardAssets.Cameras;

// Башня игрока: наводится, как башня врага, на точку, куда смотрит камера
public class Turret : EnemyTurret
{
    public float lookDistance = 1000f;      // дальность точки прицеливания

    void Awake()
    {
        target = new GameObject("TurretTarget").transform;
    }

    void Update()
    {
        target.position = TankCam.Instance.lastCameraPosition + TankCam.Instance.lastCameraForward * lookDistance;
    }
}
