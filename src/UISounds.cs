/*
 * Plays the interface click sound from one instance kept across scene loads; if none has woken
 * yet, the first click creates it from the UISounds prefab.
 */
using UnityEngine;

public class UISounds : MonoBehaviour {

	private static UISounds Instance;
	public AudioSource audioSource;

	public static void PlayClick()
	{
		if (Sounds.SoundEnabled == false) return; //выходим если в настройках отключен звук
		
		if (Instance == null)
		{
			LoadInstance();
		}
		
		Instance.PlayWithAudioSource("Sounds/click");
	}

	private static void LoadInstance()
	{
		GameObject p =  Instantiate(Resources.Load<GameObject>("UISounds"));
		Instance = p.GetComponent<UISounds>();
		DontDestroyOnLoad(p);
	}

	private void Play(string clipName)
	{
		AudioClip clip = Resources.Load<AudioClip>(clipName);
		audioSource.PlayOneShot(clip);
	}

	private void PlayWithAudioSource(string clipName)
	{
		AudioClip clip = Resources.Load<AudioClip>(clipName);

		// Setting the clip and calling Play restarts the sound, so quick clicks cut each other off
		// rather than overlap.
		Instance.audioSource.clip = clip;
		audioSource.Play();
	}
	
	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

}
