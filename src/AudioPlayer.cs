/*
 * Plays one clip from an inspector-set list on the object's AudioSource, chosen by index.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

	AudioSource audioSource;
	public AudioClip[] clips;

	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
	}

	public void Play(int index)
	{
		audioSource.Stop();
		audioSource.clip = clips[index];
		audioSource.Play();
	}
}
