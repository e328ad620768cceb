/*
 * Plays the engine or star clip once on this object's AudioSource when asked, but only while the
 * saved SOUND setting is exactly "ON".
 */
using UnityEngine;

public class SoundManger : MonoBehaviour
{
	public static SoundManger instance;
	public AudioClip engineSound;
	public AudioClip starSound;

	void Awake()
	{
		// The last SoundManger to wake replaces any earlier one here.
		instance = this;
	}

	public void EngineSound()
	{
		Play(engineSound);
	}

	public void StarSound()
	{
		Play(starSound);
	}

	// The SOUND setting that UIManager saves takes effect here.
	void Play(AudioClip clip)
	{
		if (PlayerPrefs.GetString("SOUND") == "ON") {
			GetComponent<AudioSource>().PlayOneShot(clip);
		}
	}
}
