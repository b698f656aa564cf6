using UnityEngine;

/// <summary>
/// The shared sound player, made once by InitGlobalObject and kept across scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;
	public AudioClip clickSound;
	private AudioSource audioSource;

	void Awake ()
	{
		Instance = this;
		audioSource = GetComponent<AudioSource> ();
	}

	public void PlayClickSound ()
	{
		PlaySound (clickSound);
	}

	public void PlaySound (AudioClip clip)
	{
		audioSource.PlayOneShot (clip);
	}
}
