/*
 * Destroys its GameObject once lifeTime, counted down in fixed-timestep steps, drops below zero.
 */
using UnityEngine;

public class HitParticle : MonoBehaviour
{
    public float lifeTime = 4f;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (lifeTime < 0)
        {
            Destroy(gameObject);
        }
        else
        {
            lifeTime -= Time.fixedDeltaTime;
        }
    }

}
