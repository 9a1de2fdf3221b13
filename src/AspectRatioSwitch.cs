/*
 * Once at start, shows the wide layout when the aspect ratio is 1.6 or more (16:9 is 1.78), and
 * the narrow one otherwise.
 */
using UnityEngine;

public class AspectRatioSwitch : MonoBehaviour 
{
	public GameObject narrowScreen;
	public GameObject wideScreen;

	void Start () 
	{
		if(Camera.main.aspect >= 1.6f)
		{
			narrowScreen.SetActive(false);
			wideScreen.SetActive(true);
		}
		else
		{
			narrowScreen.SetActive(true);
			wideScreen.SetActive(false);
		}
	}

	void Update () 
	{
	
	}
}
