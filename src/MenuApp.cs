/*
 * Menu tile for one app: Start fills its sprite and title, Enable greys it and shows the lock
 * while it is locked, and Action loads the app.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuApp : MenuItemBehaviour 
{
	public int index;
	public MenuScreen parentScreen;

	protected override void Start ()
	{
		base.Start ();
		if (thumbnail == null)
			thumbnail = GetComponent<Image> ();
		thumbnail.sprite = Game.instance.apps [index].thumbnail;
		title = GetComponentInChildren<Text> ();
		title.text = Game.instance.apps [index].title;
	}

	public override void Enable (bool animated)
	{
		base.Enable (animated);

		if (Game.instance.apps [index].locked) 
		{
			thumbnail.color = Color.gray;
			lockImage.enabled = true;
		} 
		else 
		{
			thumbnail.color = Color.white;
			lockImage.enabled = false;
		}
	}

	public override void Click ()
	{
		base.Click ();
		source.Stop ();
		source.Play ();

		// The lock image doubles as the locked flag, so a locked tile still plays its click but
		// never reaches the parent screen.
		if (lockImage.enabled)
			return;
		
		parentScreen.ClickMenuItem (this);
	}

	public override void Action ()
	{
		base.Action ();
		Game.instance.LoadApp (index);
	}
}
