/*
 * Drives an enemy tank in one of four modes and fires at the player when the shot lines up.
 * Attack, DefendPoint, DefendWay and Wait set the mode. Each physics step, FixedUpdate runs that
 * mode's routine, which rebuilds a navmesh path at most once per nmpResetTime, picks a steering
 * point on it and passes it to Move; TryShoot then gives the turret a target and fires. Move turns
 * the point into steering and throttle and reverses for a few seconds when a capsule cast finds an
 * obstacle ahead. All modes share the path and its timer.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class EnemyTankAI : MonoBehaviour
{

    public enum EnemyCase
    {
        wait,
        attack,
        defendPoint,
        defendWay
    }
    //Стадия выполнения действия
    public EnemyCase _enemyCase;

    //путевые точки действий
    public WaypointProgressTracker attackWP, defendWP;
    //для управления бронетехникой
    public TankController tankController;

    public Transform defendPoint;
    public Transform target;
    // расчёт пути до цели
    NavMeshPath nmp;
    /// <summary>
    /// This counts down to the next path rebuild. It starts at 0, so the very first step already
    /// rebuilds the path.
    /// </summary>
    float timer;
    public float nmpResetTime = 1;// шаг расчёта пути
    public float stopRadius = 2;
    /// <summary>
    /// Path corners closer than this are passed over when the steering point is chosen.
    /// </summary>
    public float nextPointRadius = 10;
    public float brakeRadius = 8;        // дистанция до цели, на которой танк начнёт замедляться
    /// <summary>
    /// While moveBack is set and moveBackTimer is still positive, Move keeps reversing without
    /// taking a new obstacle result.
    /// </summary>
    bool moveBack;
    float moveBackTimer;

    int obstacleLayerMask;
    float obstacleRayDist = 0.5f;                                            // Если до препятствия меньше этой дистанции, начать разворот
    public CapsuleCollider rayCapsule;                              // Для построения луча
    Vector3 obstacleRayPos0, obstacleRayPos1;
    Vector3 obstacleRayPos = new Vector3(0, 1, 1);                                  // Начало луча относительно данного объекта
    float obstacleCapsuleRadius;                                    // Радиус капсулы
    public int[] obstacleLayers;                                             // Слои препятствий
    public int staticEnvironmentLayer;                              // Статические объекты
    public int playerLayer;

    public EnemyShooting shooting;                                    // Объект, обрабатывающий стрельбу
    public HitableObject player;                                                   // Ссылка на игрока
    public float attackShootingDistance;                            // Дистанция, при которой начинать стрелять в движении
    public float defendShootingDistance;                            // Дистанция, при которой начинать стрелять в точке

    private void Awake()
    {
        _enemyCase = EnemyCase.wait;
    }

    void Start()
    {
        tankController = gameObject.GetComponent<TankController>();
        nmp = new NavMeshPath();

        obstacleLayerMask = 0;
        for (int i = 0; i < obstacleLayers.Length; i++)
        {
            // The & 31 keeps each layer index inside an int's bit range; for example, layers 8 and
            // 9 give 256 | 512 = 768.
            obstacleLayerMask |= 1 << (obstacleLayers[i] & 31);
        }
        // The capsule's two end centres are stored as points in this tank's local space, half the
        // height either side along its up axis, so CheckObstacle can carry them along with the
        // tank.
        obstacleRayPos0 = rayCapsule.transform.localPosition - rayCapsule.height * 0.5f * transform.InverseTransformDirection(rayCapsule.transform.up);
        obstacleRayPos1 = rayCapsule.transform.localPosition + rayCapsule.height * 0.5f * transform.InverseTransformDirection(rayCapsule.transform.up);
        obstacleCapsuleRadius = rayCapsule.radius;
    }
    void FixedUpdate()
    {
        if (timer >= 0)
        {
            timer -= Time.fixedDeltaTime;
        }

        // The distance to the player is measured once per step and passed to TryShoot for its
        // range checks.
        float d_pl = Vector3.Distance(transform.position, player.transform.position);

        switch (_enemyCase)
        {
            case EnemyCase.wait:
                break;//нет действий

            case EnemyCase.attack:
                //двигаться вперёд по путевым точкам
                GetAttackPos();
                TryShoot(attackShootingDistance, d_pl);
                break;

            case EnemyCase.defendPoint:
                //двигаться в точку до тех пор, пока не достигнет цели
                GetDefendPos();
                TryShoot(defendShootingDistance, d_pl);
                break;

            case EnemyCase.defendWay:
                //двигаться вперёд по путевым точкам до тех пор,
                //пока не достигнет конца
                GetDefendWay();
                TryShoot(defendShootingDistance, d_pl);
                break;
        }

        // Draws the current path in red for debugging.
        for (int i = 0; i < nmp.corners.Length - 1; i++)
            Debug.DrawLine(nmp.corners[i], nmp.corners[i + 1], Color.red);
    }

    void TryShoot(float maxPlayerDistance, float playerDistance)
    {
        // The turret gets a target only when the player has a Turret and is inside the given
        // range; otherwise the target is cleared and EnemyTurret aims straight ahead.
        Turret t = player.GetComponent<Turret>();
        if (t != null)
        {
            shooting.turret.target = (playerDistance < maxPlayerDistance) ? t.turretTForm : null;
        }
        if (shooting.turret.target != null)
        {
            if (shooting.ShootAvailable)
            {
                Ray ray = new Ray(shooting.turret.gunTForm.position, -shooting.turret.gunTForm.up);
                // Only static scenery or the player can block the ray. A shot is taken only if the
                // player is the first thing hit within 1.5 times the player's distance and the
                // muzzle is within 5 degrees of the player's turret.
                int mask = (1 << staticEnvironmentLayer) | (1 << playerLayer);
                Debug.DrawRay(ray.origin, ray.direction);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit, playerDistance * 1.5f, mask))
                {
                    if (hit.collider.gameObject.layer == playerLayer)
                    {
                        float curAngle = Vector3.Angle(player.GetComponent<Turret>().turretTForm.position - shooting.turret.gunTForm.position, shooting.particlePoint.forward);
                        if (curAngle < 5f)
                        {
                            shooting.Shoot();
                        }
                    }
                }
            }
        }
    }

    void GetDefendPos()
    {
        Vector3 point = defendPoint.position;
        bool f = false;
        float v = Vector3.Distance(point, transform.position);
        // Inside stopRadius no path is built and f stays false, so the tank halts.
        if (v > stopRadius)
        {
            if (timer < 0)
            {
                // An area mask of -1 allows every navmesh area; the result stays in nmp for the
                // following steps until the timer runs out again.
                NavMesh.CalculatePath(transform.position, point, -1, nmp);
                timer = nmpResetTime;
            }

            f = false;
            // Walks the corners after the start. The steering point becomes the first corner
            // farther away than nextPointRadius, pulled back toward the previous corner, or the
            // last corner when all of them are near.
            for (int i = 1; i < nmp.corners.Length; i++)
            {
                float d = Vector3.Distance(nmp.corners[i], transform.position);
                point = nmp.corners[i];
                f = true;
                if (d > nextPointRadius)
                {
                    float dist = Vector3.Distance(nmp.corners[i], nmp.corners[i - 1]);
                    // Lerp clamps t to 0..1. For example, d 25, nextPointRadius 10 and a segment
                    // of 30 give t 0.5, the segment's midpoint; a t of 1 or more gives the
                    // previous corner.
                    point = Vector3.Lerp(nmp.corners[i], nmp.corners[i - 1], (d - nextPointRadius) / dist);
                    break;
                }
                if (i == nmp.corners.Length - 1)
                {
                    break;
                }
            }
        }

        if (f)
        {
            Move(point);
        }
        else
        {
            // With no usable corner, or with the tank already at the point, every input is zero.
            tankController.Move(0, 0, 0, 0);
        }
    }

    void GetDefendWay()
    {
        if (timer < 0)
        {
            // Uses the same corner walk as GetDefendPos, but aims at the defend tracker's target
            // and has no stop radius.
            NavMesh.CalculatePath(transform.position, defendWP.target.position, -1, nmp);
            timer = nmpResetTime;
        }

        Vector3 point = defendWP.target.position;
        bool f = false;
        for (int i = 1; i < nmp.corners.Length; i++)
        {
            float d = Vector3.Distance(nmp.corners[i], transform.position);
            //корректируем путь
            point = nmp.corners[i];
            f = true;
            if (d > nextPointRadius)
            {
                float dist = Vector3.Distance(nmp.corners[i], nmp.corners[i - 1]);
                point = Vector3.Lerp(nmp.corners[i], nmp.corners[i - 1], (d - nextPointRadius) / dist);
                break;
            }
            if (i == nmp.corners.Length - 1)
            {
                break;
            }
        }
        //если путь составлен, то продолжим движение по
        //заданному направлению
        if (f)
        {
            Move(point);
        }
        else
        {
            //выключение всех моторов и обнуление пути
            tankController.Move(0, 0, 0, 0);
            // Fewer than two corners leave no segment to follow, so the path is dropped until the
            // next rebuild.
            nmp.ClearCorners();
        }
    }

    void GetAttackPos()
    {
        if (timer < 0)
        {
            // Follows the attack tracker's target; when the path yields no point, the tank stops
            // and the path is cleared.
            NavMesh.CalculatePath(transform.position, attackWP.target.position, -1, nmp);
            timer = nmpResetTime;
        }

        Vector3 point = attackWP.target.position;
        bool f = false;
        for (int i = 1; i < nmp.corners.Length; i++)
        {
            float d = Vector3.Distance(nmp.corners[i], transform.position);
            point = nmp.corners[i];
            f = true;
            if (d > nextPointRadius)
            {
                float dist = Vector3.Distance(nmp.corners[i], nmp.corners[i - 1]);
                point = Vector3.Lerp(nmp.corners[i], nmp.corners[i - 1], (d - nextPointRadius) / dist);
                break;
            }
            if (i == nmp.corners.Length - 1)
            {
                break;
            }
        }

        if (f)
        {
            Move(point);
        }
        else
        {
            tankController.Move(0, 0, 0, 0);
            nmp.ClearCorners();
        }
    }

    void Move(Vector3 point)
    {
        // An obstacle ahead starts a 3 second reverse; while that runs, new checks do not change
        // the direction.
        bool f = CheckObstacle();
        if (moveBack && moveBackTimer > 0)
            moveBackTimer -= Time.fixedDeltaTime;
        else
        {
            moveBack = f;
            if (moveBack)
                moveBackTimer = 3;
        }
            
        // The target is taken into tank-local space and flattened to XZ. The angle is measured
        // from local forward, and the sign of w.x chooses left or right for hor.
        Vector3 w = transform.InverseTransformPoint(point);
        Vector2 x = new Vector2(w.x, w.z).normalized;
        float angle = Vector2.Angle(x, Vector2.up);
        // Throttle is full with nothing ahead, half when an obstacle is ahead but the tank is not
        // reversing, and full while reversing; moveBack flips its sign later.
        float vert = f ? moveBack ? 1 : 0.5f : 1;
        // A turn sharper than the steer limit taken above half speed brakes with -1 instead.
        if (angle > tankController.MaxSteerAngle && !moveBack)
        {
            if (tankController.CurrentSpeed > tankController.MaxSpeed * 0.5f)
            {
                vert = -1;
            }
        }

        // Steering grows linearly up to the limit; with MaxSteerAngle 30, a 15 degree angle gives
        // hor of plus or minus 0.5.
        float hor = Mathf.Clamp(angle, 0, tankController.MaxSteerAngle) / tankController.MaxSteerAngle * Mathf.Sign(w.x);
        // A target more than 100 degrees off at under a tenth of MaxSpeed reverses this step.
        // moveBackTimer is not set here, so the next call takes the obstacle result again.
        if (angle > 100 && !moveBack)
        {
            if (tankController.CurrentSpeed < tankController.MaxSpeed * 0.1f)
            {
				moveBack = true;
            }
        }

        if (_enemyCase == EnemyCase.defendPoint)
        {
            float pointDist = Vector3.Distance(defendPoint.transform.position, transform.position);
            if (pointDist < brakeRadius)
            {
                // Near the defend point, throttle falls with the distance left. With brakeRadius 8
                // and 4 units left, k is 0.5 and vert is 0.5, and any forward speed above a
                // quarter of MaxSpeed makes vert -1 to brake.
                float k = pointDist / brakeRadius;

                vert = k;

                if (tankController.CurrentSpeed > (0.5f * k * tankController.MaxSpeed))
                {
                    if (!moveBack && vert > 0) vert = -1;
                }
                else if (tankController.CurrentSpeed < (-0.25f * k * tankController.MaxSpeed))
                {
                    if (moveBack && vert > 0) vert = -1;
                }
            }
        }

        // Reversing negates both steering and throttle.
        if (moveBack)
            tankController.Move(-hor, -vert, -vert, 0);
        else
            tankController.Move(hor, vert, vert, 0);
    }

    //Узнаем о препятствиях
    bool CheckObstacle()
    {
        return Physics.CapsuleCast(transform.TransformPoint(obstacleRayPos0), transform.TransformPoint(obstacleRayPos1),
            obstacleCapsuleRadius, transform.forward, obstacleRayDist, obstacleLayerMask);
    }

    /// <summary>
    /// Each mode switch enables only the tracker whose target that mode follows, or none at all.
    /// </summary>
    public void Attack()
    {
        defendWP.enabled = false;
        attackWP.enabled = true;
        _enemyCase = EnemyCase.attack;
    }

    public void DefendPoint()
    {
        defendWP.enabled = false;
        attackWP.enabled = false;
        _enemyCase = EnemyCase.defendPoint;
    }

    public void DefendWay()
    {
        attackWP.enabled = false;
        defendWP.enabled = true;
        _enemyCase = EnemyCase.defendWay;
    }

    public void Wait()
    {
        defendWP.enabled = false;
        attackWP.enabled = false;
        _enemyCase = EnemyCase.wait;
    }
}
