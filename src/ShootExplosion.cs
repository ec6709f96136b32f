/*
 * Fades a muzzle-flash light over the second half of lightTime and then destroys it. The whole
 * effect is removed once lifeTime runs out. Unlike Explosion00, it also works when no light is
 * assigned.
 */
using UnityEngine;

public class ShootExplosion : MonoBehaviour
{
    public Light light;
    public float lightTime;
    public float lifeTime;
    private float koeff;
    private float timer;
    private float lightIntensity;

    // Use this for initialization
    void Start()
    {
        timer = lightTime;
        koeff = 2f / lightTime;
        if (light != null)
        {
            lightIntensity = light.intensity;
        }
        else
        {
            // A negative timer fails both light branches in Update, so a missing light is never
            // read or scaled.
            timer = -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (timer > 0.5f * lightTime)
        {
            timer -= Time.deltaTime;
        }
        else if (timer > 0f)
        {
            timer -= Time.deltaTime;
            // Each frame scales the current intensity by timer·2/lightTime, which is below 1 in
            // this half, so the fade speeds up.
            light.intensity = Mathf.Clamp(light.intensity * timer * koeff, 0f, 10f);
        }
        else if (light != null)
        {
            Destroy(light.gameObject);
        }
        if (lifeTime > 0)
        {
            lifeTime -= Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
