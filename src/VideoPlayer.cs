/*
 * Plays the video at an index of ids full screen: offline it opens only the network window; online
 * it shows a wait window a second before playing and closes it afterwards.
 */
using UnityEngine;
using System.Collections;

public class VideoPlayer : MonoBehaviour
{
	public string[] ids;
	public UIWindow networkWindow;
	public UIWindow waitWindow;

	public void Play (int index)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			networkWindow.OpenWindow ();
			return;
		}

		StartCoroutine (PlayRoutine (index));
	}

	IEnumerator PlayRoutine (int index)
	{
		waitWindow.OpenWindow ();

		yield return new WaitForSeconds (1);

		Handheld.PlayFullScreenMovie (YoutubeVideo.Instance.RequestVideo (ids [index], 720));

		yield return new WaitForSeconds (0.1f);

		waitWindow.CloseWindow ();
	}
}
