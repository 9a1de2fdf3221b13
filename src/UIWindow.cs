using UnityEngine;
using System.Collections;

/// <summary>
/// A window panel over the screen. Game.state is Wait while a window is open; it goes back to Run
/// a frame after the last one closes, so the key press that closed it reaches no other Back.
/// </summary>
public class UIWindow : MonoBehaviour
{
	public GameObject window;

	protected virtual void Start ()
	{
	}

	public void OpenWindow ()
	{
		window.SetActive (true);
		Game.instance.state = Game.State.Wait;
	}

	public virtual void CloseWindow ()
	{
		window.SetActive (false);
		StartCoroutine (RunRoutine ());
	}

	private IEnumerator RunRoutine ()
	{
		yield return null;
		foreach (UIWindow w in FindObjectsOfType<UIWindow> ())
		{
			if (w.window.activeInHierarchy)
				yield break;
		}
		Game.instance.state = Game.State.Run;
	}
}
