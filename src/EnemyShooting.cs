/*
 * Fires bullets from a turret's gun with a reload cooldown and plays a positional shot sound when
 * sound is on. Update counts the timer down, ShootAvailable reports when it has reached zero, and
 * Shoot restarts it.
 */
using UnityEngine;

public class EnemyShooting : MonoBehaviour
{
    public EnemyTurret turret;
    public Transform particlePoint;

    public GameObject shootParticlePrefab;
    public GameObject bulletPrefab;

    float timer = -1;
    public float bulletReloadTime;

    public AudioClip shootSound;
    AudioSource audioSource;

    public bool ShootAvailable { get { return timer <= 0; } }

    // Use this for initialization
    void Start()
    {
        // The source is added only when sound is enabled, so Shoot and OnDestroy check it for
        // null.
        if (Sounds.SoundEnabled)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSource.loop = false;
            audioSource.volume = 1.0f;
            audioSource.spatialBlend = 1.0f;
            audioSource.minDistance = 60.0f;
            audioSource.clip = shootSound;
        }
	
    }
	
    // Update is called once per frame
    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
    }

    public void Shoot()
    {
        if (timer > 0) return;
        timer = bulletReloadTime;

        Instantiate(shootParticlePrefab, particlePoint.transform.position, particlePoint.transform.rotation);

        GameObject obj = Instantiate(bulletPrefab, turret.gunTForm.position, particlePoint.rotation);
        // The barrel axis is the gun's negative up, the same axis EnemyTurret aims along and
        // EnemyTankAI casts its aiming ray along.
        obj.GetComponent<Bullet>().direction = -turret.gunTForm.up;

        if (audioSource != null)
        {
            audioSource.Play();
        }
    }

    private void OnDestroy()
    {
        if (audioSource != null)
        {
            Destroy(audioSource);
        }
    }
}
