/*
 * Menu tile that opens another menu screen, locked like MenuApp but judged by the apps that screen
 * spawns.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCategory : MenuItemBehaviour 
{
	public int screenId = -1;
	public MenuScreen parentScreen;

	public override void Enable (bool animated)
	{
		base.Enable (animated);

		// Locked only if the target screen spawns apps and all of them are locked; apps 2 and 5
		// with 5 unlocked stay open. Screens that spawn none are left as the base Enable set them.
		if (MenuController.instance.screens [screenId].autoSpawnApps.Length > 0) 
		{
			bool hasAny = false;
			for (int i = 0; i < MenuController.instance.screens [screenId].autoSpawnApps.Length; i++) 
			{
				if (!Game.instance.apps [MenuController.instance.screens [screenId].autoSpawnApps [i]].locked) 
				{
					hasAny = true;
					break;
				}
			}

			if (hasAny) 
			{
				thumbnail.color = Color.white;
				lockImage.enabled = false;
			} 
			else 
			{
				thumbnail.color = Color.gray;
				lockImage.enabled = true;
			}
		}
	}

	public override void Click ()
	{
		base.Click ();
		source.Stop ();
		source.Play ();

		if (lockImage.enabled)
			return;
		
		parentScreen.ClickMenuItem (this);
	}

	public override void Action ()
	{
		base.Action ();
		MenuController.instance.OpenScreen (screenId);
	}
}
