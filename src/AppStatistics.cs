/*
 * Each frame adds unscaled play time and today's date to one app's record, then saves everything
 * on destroy.
 */
using UnityEngine;

public class AppStatistics : MonoBehaviour 
{
	public int index;

	void Start () 
	{
	
	}

	void OnDestroy()
	{
		Game.instance.Save ();
	}

	void Update () 
	{
		Game.instance.apps[index].totalPlayTime += Time.unscaledDeltaTime;
		Game.instance.apps [index].lastPlayed = System.DateTime.Now.ToString("MMMM d, yyyy");
	}
}
