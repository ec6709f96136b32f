/*
 * Gives an object health, reacts to hits and turns it into a wreck when health runs out. Hit
 * lowers health and updates the world-space bar, plus the game's health bar for the player. At
 * zero it spawns explosions, darkens materials, destroys the listed objects and marks the object
 * destroyed. FixedUpdate then counts lifeTime down and removes the wreck, while a live object
 * keeps its bar facing the camera.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityEngine.UI;

public class HitableObject : MonoBehaviour
{
    public float maxHealth;
    public float health;
    public float lifeTime;

    bool isDestroyed;
    public bool IsDestroyed { get { return isDestroyed; } }

    public Renderer[] renderers;
    public Object[] objects;

    public GameObject explosionParticlePrefab;
    public Transform[] explosionPoints;

    public AudioClip hitSound;
    public AudioClip destroyedHitSound;
    public AudioClip explosionSound;
    AudioSource audioSource;

    public Transform healthBarTransform;
    public Transform healthBarBackground;
    public Transform healthBarForeground;

    /// <summary>
    /// Starting scale and position of the bar parts, captured in Start; the foreground is sized
    /// relative to them.
    /// </summary>
    Vector3 hBBGStartPos, hBFGStartPos, hBBGStartScale, hBFGStartScale;

    public bool isPlayer;

	// Use this for initialization
	void Start () {
        if (healthBarTransform != null)
        {
            healthBarTransform.LookAt(TankCam.Instance.cam.transform.position);

            hBBGStartScale = healthBarBackground.localScale;
            hBBGStartPos = healthBarBackground.localPosition;

            hBFGStartScale = healthBarForeground.localScale;
            hBFGStartPos = healthBarForeground.localPosition;
        }
        if (Sounds.SoundEnabled)
        {
            // The source is created only when sound is on, and it starts with the hit clip.
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSource.loop = false;
            audioSource.volume = 0.5f;
            audioSource.spatialBlend = 1.0f;
            audioSource.minDistance = 60.0f;
            audioSource.clip = hitSound;
        }
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (Game.Instance.state == Game.GameState.Game)
        {
            if (isDestroyed)
            {
                // lifeTime only runs down while the game is running, so a paused wreck stays in
                // place.
                lifeTime -= Time.fixedDeltaTime;
                if (lifeTime < 0)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                if (healthBarTransform != null)
                    healthBarTransform.LookAt(TankCam.Instance.cam.transform.position);
            }
        }
	}

    public void Hit(float value)
    {
        if (Sounds.SoundEnabled)
        {
            audioSource.Play();
        }

        if (!isDestroyed)
        {
            health -= value;
            if (health <= 0)
            {
                foreach (Transform tr in explosionPoints)
                {
                    GameObject particle = Instantiate(explosionParticlePrefab, tr.position, tr.rotation);
                    // Parenting to the point makes the effect follow the wreck.
                    particle.transform.parent = tr;
                }

                if (audioSource != null)
                    audioSource.clip = destroyedHitSound;
                if(Sounds.SoundEnabled && explosionSound != null)
                {
                    audioSource.PlayOneShot(explosionSound, 1.0f);
                }
                isDestroyed = true;
                Color c = new Color(0.196f, 0.196f, 0.196f);

                foreach (Renderer rend in renderers)
                {
                    // Renderer.materials hands back this renderer's own material copies, so the
                    // tint does not reach other objects that share the material.
                    foreach (Material m in rend.materials)
                    {
                        m.color = c;
                    }
                }

                foreach (Object o in objects)
                {
                    Destroy(o);
                }

                if (healthBarTransform != null)
                    Destroy(healthBarTransform.gameObject);
            }
            else
            {
                if (healthBarTransform != null)
                {
                    // For example, k 0.75 scales the foreground to 75% of its width and shifts it
                    // by 0.125 of its start width, so it shrinks toward one end.
                    float k = health / maxHealth;

                    healthBarForeground.localScale = Vector3.Scale(new Vector3(k, 1, 1), hBFGStartScale);
                    healthBarForeground.localPosition = hBFGStartPos + Vector3.Scale(new Vector3((1 - k) * 0.5f, 0, 0), hBFGStartScale);
                }
            }

            if (isPlayer)
            {
                // Runs on every hit that lands before destruction, the fatal one included.
                float k = health / maxHealth;
                Game.Instance.playerHealthBar.fillAmount = k;
            }
        }
    }
}
