/*
 * Each enable restarts playState from its first frame along with the audio, unless audio is still
 * playing; disabling stops the audio.
 */
using UnityEngine;

public class Posture : MonoBehaviour
{
	private AudioSource source;
	private Animator anim;
	public string playState = string.Empty;

	private void OnEnable ()
	{
		source = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
		Play ();
	}

	private void OnDisable ()
	{
		source.Stop();
	}

	private void Update ()
	{
	}

	public void Play ()
	{
		if (source.isPlaying) {
			return;
		}

		anim.Play (playState, 0, 0);
		source.Play();
	}
}
