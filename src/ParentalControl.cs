using UnityEngine;

/// <summary>
/// The parents' window: buy, restore and the app locks of its ManagementWindow. Closing it
/// refreshes the menu, so changed locks show.
/// </summary>
public class ParentalControl : UIWindow
{
	private static ParentalControl instance;

	private void Awake ()
	{
		instance = this;
	}

	public static void Open ()
	{
		instance.OpenWindow ();
	}

	public static bool IsOpen ()
	{
		return instance.window.activeSelf;
	}

	public static void Close ()
	{
		instance.CloseWindow ();
	}

	public override void CloseWindow ()
	{
		base.CloseWindow ();
		if (MenuController.instance != null)
			MenuController.instance.RefreshScreen ();
	}
}
