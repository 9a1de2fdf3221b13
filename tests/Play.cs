using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// A run of the program in the example host, with its own prefs file.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly string prefs = Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid () + ".txt");
	private readonly NetworkReachability network;
	private readonly int width, height;
	public Host host;

	public Play (NetworkReachability network = NetworkReachability.ReachableViaLocalAreaNetwork, int width = 1024, int height = 768)
	{
		this.network = network;
		this.width = width;
		this.height = height;
		Restart ();
	}

	/// <summary>
	/// Starts the program again on the same saved data, as after the app was killed.
	/// </summary>
	public void Restart ()
	{
		host = new Host (prefs, width, height, network);
	}

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	public string Do (params string[] commands)
	{
		return Call (() =>
		{
			foreach (string command in commands)
				Assert.True (host.Run (command), command);
		});
	}

	/// <summary>
	/// Runs the action and returns what it printed.
	/// </summary>
	public string Call (Action action)
	{
		int start = host.log.Length;
		action ();
		return host.log.ToString (start, host.log.Length - start);
	}

	public static T One<T> () where T : UnityEngine.Object
	{
		T[] all = UnityEngine.Object.FindObjectsOfType<T> ();
		return all.Length > 0 ? all [0] : null;
	}

	public T Get<T> (string name) where T : Component
	{
		GameObject g = host.Find (name);
		return g == null ? null : g.GetComponent<T> ();
	}

	/// <summary>
	/// A tap at the object's point on screen.
	/// </summary>
	public string Tap (Component c)
	{
		Vector2 p = host.ScreenPoint (c.gameObject);
		return Do ("tap " + p.x + " " + p.y);
	}

	/// <summary>
	/// Answers the open parents' question, rightly or not.
	/// </summary>
	public string Answer (bool right)
	{
		string[] sum = Get<UnityEngine.UI.Text> ("Question").text.Split (' ');
		int answer = int.Parse (sum [0]) + int.Parse (sum [2]);
		for (int i = 0; i < 3; i++)
		{
			if ((Get<UnityEngine.UI.Text> ("AnswerText" + i).text == answer.ToString ()) == right)
				return Do ("click Answer" + i, "wait 0.5");
		}
		return null;
	}

	/// <summary>
	/// From a fresh boot: Home, the category's screen, then the app's scene.
	/// </summary>
	public string Open (string category, string app)
	{
		return Do ("wait 2", "click " + category, "wait 1", "click " + app, "wait 2");
	}

	public void Dispose ()
	{
		Assert.Equal (0, Engine.errors);
		File.Delete (prefs);
	}
}
