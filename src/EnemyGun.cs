/*
 * Aims a two-axis gun at a target each physics step and fires bullets with a reload delay.
 * FixedUpdate points a helper transform at the target, measures the horizontal and vertical angles
 * to it in this object's space, and moves turretAngle and gunAngle toward them no faster than the
 * rotation speeds allow. Update counts the reload timer down while the game is running, and Shoot
 * refuses to fire until that timer has run out.
 */
using UnityEngine;

public class EnemyGun : MonoBehaviour
{
    public Transform turret;
    public Transform gun;
    public Transform vector;

    public Transform target;

    public Transform shootPoint;
    public Transform particlePoint;
    public AudioSource audioSource;

    public float turretRotationSpeed;
    public float gunRotationSpeed;

    public float minVerticalAngle;
    public float maxVerticalAngle;
    public float maxHorizontalAngle;
    public float bulletReloadTime;

    public float turretAngle;
    public float gunAngle;

    public GameObject bulletPref;
    public GameObject shootParticlePrefab;

    float timer = -1;

    public AudioClip shootSound;
    public float shootSoundVolume = 0.5f;
    // Use this for initialization
    void Start( )
    {
	
    }

    void FixedUpdate()
    {
        if(Game.Instance.state == Game.GameState.Game)
        {
            // The helper is turned toward the target using this object's up, so its forward
            // becomes the aim direction; both forwards are then taken into local space and
            // flattened to the XZ plane.
            vector.LookAt(target, transform.up);
        	Vector3 vectorPoint = transform.InverseTransformDirection(vector.forward);
        	Vector3 tPoint = transform.InverseTransformDirection(turret.forward);
        	Vector2 v = new Vector2(vectorPoint.x, vectorPoint.z);
    	    Vector2 t = new Vector2(tPoint.x, tPoint.z);
    	    float angle = Vector2.Angle(v, t);
    	    tPoint = transform.InverseTransformDirection(turret.right);
            Vector2 tr = new Vector2(tPoint.x, tPoint.z);
    		float dot = Vector2.Dot(tr, v);
            // The step is capped by the speed, and the sign of the dot with the turret's right
            // picks the turning side. With speed 90 and a step of 0.02 the turret moves at most
            // 1.8 degrees, so a 1 degree gap closes in one step.
            turretAngle += Mathf.Min(turretRotationSpeed * Time.fixedDeltaTime, angle) * Mathf.Sign(dot);
            if(turretAngle < 0) turretAngle += 360;
            if(turretAngle > 360) turretAngle -= 360;
            turret.localRotation = Quaternion.Euler(0, turretAngle, 0);
    		// This is the signed elevation of the aim direction above the horizontal plane minus
    		// the current gunAngle, which is the vertical gap still to cover.
    		angle = Mathf.Sign( vectorPoint.y) * Vector3.Angle(vectorPoint, new Vector3(vectorPoint.x, 0, vectorPoint.z)) - gunAngle;
            gunAngle += Mathf.Sign(angle) * Mathf.Min(gunRotationSpeed * Time.fixedDeltaTime, Mathf.Abs(angle));
            // Within maxHorizontalAngle of straight ahead, the gun may dip to minVerticalAngle;
            // otherwise its lower limit is 0. With a value of 30, that means turretAngle below 30
            // or above 330.
            float k = turretAngle > 360 - maxHorizontalAngle ? minVerticalAngle :
                turretAngle < maxHorizontalAngle ? minVerticalAngle :
                0;

            gunAngle = Mathf.Clamp(gunAngle, k, maxVerticalAngle);
            gun.localRotation = Quaternion.Euler(-gunAngle, 0, 0);
        }
    }

    void Update()
    {
        if (Game.Instance != null && Game.Instance.state == Game.GameState.Game )
        {
            if (timer >= 0)
            {
                timer -= Time.deltaTime;
            }
        }
    }

    public void Shoot()
    {
        // The timer starts at -1 and only drops while the game is running, so after a shot the gun
        // is blocked for bulletReloadTime of game time.
        if (timer > 0) return;
        timer = bulletReloadTime;

        Instantiate(shootParticlePrefab, particlePoint.transform.position, particlePoint.transform.rotation);

        GameObject obj = Instantiate(bulletPref, shootPoint.position, shootPoint.rotation);
        obj.GetComponent<Bullet>().direction = gun.transform.forward;
    }
}
