/*
 * One row of the lock list: it shows the app at index, syncs the toggle from its locked flag on
 * start and on every re-enable, and saves as soon as it is toggled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManageAppRow : MonoBehaviour 
{
	public Image thumbnail;
	public Text title;
	public Toggle toggle;
	public int index;

	void Start () 
	{
		thumbnail.sprite = Game.instance.apps [index].thumbnail;
		title.text = Game.instance.apps [index].title;
		toggle.isOn = Game.instance.apps [index].locked;
	}

	void OnEnable()
	{
		toggle.isOn = Game.instance.apps [index].locked;
	}

	void Update () 
	{
	
	}

	public void OnToggle()
	{
		Game.instance.apps [index].locked = toggle.isOn;
		Game.instance.Save ();
	}
}
