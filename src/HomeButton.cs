/*
 * Button handler that fades back to the Home scene.
 */
using UnityEngine;

public class HomeButton : MonoBehaviour
{
	public void Click()
	{
		Game.instance.LoadScene ("Home");
	}
}
