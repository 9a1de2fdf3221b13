using UnityEngine;
using System.Collections;

/// <summary>
/// One page of the menu. Enable shows it, sets its background and shows its items; Disable hides
/// the items and then the page. Each app in autoSpawnApps gets a MenuApp item made from appTemplate.
/// A click waits for the item's click animation before the item acts.
/// </summary>
public class MenuScreen : MonoBehaviour
{
	public int[] autoSpawnApps = new int[0];
	public MenuApp appTemplate;
	public Transform appParent;
	public Sprite background;
	public float backgroundFadeTime = 0.5f;
	private bool spawned;
	private bool busy;

	public void Enable (bool animated)
	{
		gameObject.SetActive (true);
		busy = false;

		if (!spawned)
		{
			spawned = true;
			for (int i = 0; i < autoSpawnApps.Length; i++)
			{
				MenuApp app = Instantiate (appTemplate);
				app.transform.SetParent (appParent);
				app.index = autoSpawnApps [i];
				app.parentScreen = this;
			}
		}

		MenuController.instance.SetBackground (background, backgroundFadeTime);
		foreach (MenuItemBehaviour item in GetComponentsInChildren<MenuItemBehaviour> ())
			item.Enable (animated);
	}

	public void Disable (bool animated)
	{
		StartCoroutine (DisableRoutine (animated));
	}

	private IEnumerator DisableRoutine (bool animated)
	{
		busy = true;
		if (animated)
		{
			MenuController.Animation hide = MenuController.instance.GetAnimationByName ("Hide");
			foreach (MenuItemBehaviour item in GetComponentsInChildren<MenuItemBehaviour> ())
				item.Animate (hide);
			yield return new WaitForSeconds (hide.time);
		}
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows the items again without animation, so changed locks show.
	/// </summary>
	public void Refresh ()
	{
		foreach (MenuItemBehaviour item in GetComponentsInChildren<MenuItemBehaviour> ())
			item.Enable (false);
	}

	public void ClickMenuItem (MenuItemBehaviour item)
	{
		if (busy)
			return;
		StartCoroutine (ClickRoutine (item));
	}

	private IEnumerator ClickRoutine (MenuItemBehaviour item)
	{
		busy = true;
		yield return new WaitForSeconds (MenuController.instance.GetAnimationByName ("Click").time);
		busy = false;
		item.Action ();
	}
}
