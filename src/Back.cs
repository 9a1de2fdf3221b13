/*
 * Back action for buttons and the Escape key. It does nothing unless the game's state matches
 * workInState. Each enabled flag runs in turn, so one press can switch screen, close a window,
 * load a scene and ask to quit.
 */
using UnityEngine;
using System.Collections;

public class Back : MonoBehaviour 
{
	public bool screen;
	public int screenIndex;
	public bool window;
	public UIWindow closeWindow;
	public bool loadScene;
	public string sceneName = "Home";
	public bool quit;
	public Game.State workInState;

	private bool quitting;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(!quitting)
				Click ();
		}
	}

	public void Click()
	{
		if(Game.instance.state != workInState)
			return;

		if(screen)
			MenuController.instance.OpenScreen(screenIndex);
		if(window)
			closeWindow.CloseWindow();
		if(loadScene)
			Game.instance.LoadScene (sceneName);
		if (quit)
			StartCoroutine (QuitRoutine ());
	}

	private IEnumerator QuitRoutine()
	{
		// Blocks Escape from starting this again until the question is dismissed.
		quitting = true;
		SecurityQuestion.Open ();
		while (SecurityQuestion.IsOpen())
			yield return null;

		if (SecurityQuestion.IsAnswered ())
		{
			Application.Quit ();
		}
		else
			quitting = false;
	}
}
