/*
 * Fires the tank gun and drives the reload indicator. Shoot spawns the muzzle effect and a bullet,
 * gives the bullet its direction, and starts the reload timer. It also disables the shoot button.
 * Update counts the reload down only while the game state is Game, so reloading pauses in other
 * states. While it counts, it fills the button's Image from 0 to 1.
 */
using UnityEngine;

public class Shooting : MonoBehaviour
{
    public Turret turret;                   // башня
    public Transform particlePoint;         // точка пуска пули - трансформ на стволе пушки
    public GameObject shootParticlePrefab;  // префаб эффекта выстрела
    public GameObject bulletPrefab;         // префаб пули
    public float bulletReloadTime;          // время перезарядки пушки

    /// <summary>
    /// Starts negative so the first Shoot call fires at once.
    /// </summary>
    private float timer = -1;               // интервал до следующего выстрела
    private float valeuKoeff;               // 1/bulletReloadTime

    public AudioClip shootSound;            // звуковой файл выстрела
    private AudioSource audioSource;        // источник звука 

    // Use this for initialization
    void Start()
    {
        valeuKoeff = 1f / bulletReloadTime;
        if (Sounds.SoundEnabled)
        {
            // The AudioSource exists only if sound was enabled at Start; Shoot and OnDestroy check
            // for null.
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSource.loop = false;
            audioSource.volume = 1f;
            audioSource.spatialBlend = 1f;
            audioSource.minDistance = 60f;
            audioSource.clip = shootSound;
        }
    }

    void Update()
    {
        if ((Game.Instance != null) && (Game.Instance.state == Game.GameState.Game))
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                // Fill is 1 − timer/reload. For example, with reload 2 and timer 0.5 the fill is
                // 0.75.
                float value = Mathf.Clamp01(1 - timer * valeuKoeff);
                // Once the timer reaches zero, the fill is forced to exactly 1 and the button is
                // enabled again.
                if (timer <=  0)
                {
                    value = 1;
                    Game.Instance.shootButton.enabled = true;
                }
                Game.Instance.shootButton.gameObject.GetComponent<UnityEngine.UI.Image>().fillAmount = value;
            }
        }
    }

    /// <summary>
    /// Выполняет выстрел
    /// </summary>
    public void Shoot()
    {
        if (timer > 0) return;      // если орудие не перезаряжено - выходим
        Game.Instance.shootButton.enabled = false;
        timer = bulletReloadTime;
        Instantiate(shootParticlePrefab, particlePoint.transform.position, particlePoint.transform.rotation);
        GameObject bullet = Instantiate(bulletPrefab, turret.gunTForm.position, particlePoint.rotation);
        // The bullet travels along the gun transform's negative up axis, not along the rotation it
        // was spawned with.
        bullet.GetComponent<Bullet>().direction = -turret.gunTForm.up;
        if (audioSource != null)
        {
            audioSource.Play();
        }
    }

    void OnDestroy()
    {
        if (audioSource != null)
        {
            Destroy(audioSource);
        }
    }
}
