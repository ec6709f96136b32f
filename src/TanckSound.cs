/*
 * Plays a looping 3D engine sound whose volume follows the tank's controls. When sound is
 * disabled, the component removes itself at Start. Otherwise it reads a TankController on the same
 * object each fixed step and eases the volume toward 1 while any input is non-zero, and toward 0
 * otherwise. Update mutes the source whenever the game state is not Game.
 */
using UnityEngine;

public class TanckSound : MonoBehaviour
{
    private AudioSource engineLoop;             // источник звука двигателя
    public AudioClip engineSound;               // звуковой файл двигателя
    private TankController tankScript;          // скрипт танка
    private float volume;                       // текущая громкость звука
    private float volumeChangeSpeed;            // скорость изменения громкости звука

    void Start()
    {
        if (Sounds.SoundEnabled)
        {
            engineLoop = gameObject.AddComponent<AudioSource>();
            engineLoop.playOnAwake = false;
            engineLoop.loop = true;
            engineLoop.volume = 0;
            engineLoop.spatialBlend = 1f;
            engineLoop.minDistance = 60;
            engineLoop.clip = engineSound;
            engineLoop.Play();
            // If there is no TankController, tankScript stays null and the next FixedUpdate
            // removes both this component and the source.
            tankScript = GetComponent<TankController>();
        }
        else
        {
            Destroy(this);
        }
    }


    void FixedUpdate()
    {
        if (tankScript != null)
        {
            // The length of the accel, brake and steer vector is used only to test whether any of
            // them is non-zero.
            float value = Mathf.Sqrt(tankScript.AccelInput * tankScript.AccelInput + tankScript.BrakeInput * tankScript.BrakeInput + tankScript.CurrentSteerAngle * tankScript.CurrentSteerAngle);
            // The smooth time is 5 fixed steps when rising and 30 when falling. With a 0.02 s step
            // that is 0.1 s against 0.6 s, so the engine fades in faster than it dies out.
            volume = Mathf.SmoothDamp(volume, value > 0.0001f ? 1 : 0, ref volumeChangeSpeed, Time.fixedDeltaTime * (value > 0.0001f ? 5 : 30));
            engineLoop.volume = volume;
        }
        else
        {
            Destroy(this);
            if (engineLoop != null)
            {
                Destroy(engineLoop);
            }
        }
    }

    void Update()
    {
        // Only muting is toggled here; volume smoothing keeps running in FixedUpdate.
        if (Game.Instance.state == Game.GameState.Game)
        {
            if ((engineLoop != null) && engineLoop.mute)
            {
                engineLoop.mute = false;
            }
        }
        else if ((engineLoop != null) && (!engineLoop.mute))
        {
            engineLoop.mute = true;
        }
    }
}
