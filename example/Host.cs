// The example host plays the engine's part: it builds the scenes by name (Scenes.cs), runs the
// frames, and turns commands into input. Commands, one a line:
//   click NAME            a tap at the middle of the named object on screen
//   tap X Y               a tap at a screen point (pixels, from the bottom left)
//   drag X1 Y1 X2 Y2 ...  press at the first point, move through the others, release at the last
//   escape                the Escape key
//   wait SECONDS          let the game run
//   print                 what is on screen: texts, buttons, images and objects with their points
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Dreamteck.Splines;

public class Host
{
	public readonly StringBuilder log = new StringBuilder ();

	public Host (string prefsFile, int width = 1024, int height = 768, NetworkReachability network = NetworkReachability.ReachableViaLocalAreaNetwork, int seed = 1, bool echo = false)
	{
		Engine.prefsFile = prefsFile;
		Engine.screenWidth = width;
		Engine.screenHeight = height;
		Engine.network = network;
		Engine.output = line =>
		{
			log.AppendLine (line);
			if (echo)
				Console.WriteLine (line);
		};
		UnityEngine.Random.InitState (seed);
		Scenes.Register ();
		Engine.Boot ("Boot");
	}

	public bool quit { get { return Engine.quitRequested; } }

	/// <summary>
	/// Runs one command line; false for a line it does not know.
	/// </summary>
	public bool Run (string line)
	{
		string[] w = line.Split (new [] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w [0].StartsWith ("#"))
			return true;
		Engine.Log ("> " + line.Trim ());
		List<Vector2> points = new List<Vector2> ();
		for (int i = 1; i + 1 < w.Length; i += 2)
		{
			if (float.TryParse (w [i], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse (w [i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
				points.Add (new Vector2 (x, y));
		}
		switch (w [0])
		{
		case "click":
			string name = line.Trim ().Substring (w [0].Length).Trim ();
			GameObject g = Find (name);
			if (g == null)
				Engine.Log ("nothing named " + name + " on screen");
			else
				Drag (ScreenPoint (g));
			return true;
		case "tap":
		case "drag":
			if (points.Count == 0)
				break;
			Drag (points.ToArray ());
			return true;
		case "escape":
			Engine.PressKey (KeyCode.Escape);
			Engine.Frame ();
			return true;
		case "wait":
			if (w.Length < 2 || !float.TryParse (w [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				break;
			Wait (seconds);
			return true;
		case "print":
			Print ();
			return true;
		}
		Engine.Log ("unknown command: " + line.Trim ());
		return false;
	}

	public void Wait (float seconds)
	{
		for (int i = 0; i < Mathf.CeilToInt (seconds / Engine.frameTime) && !quit; i++)
			Engine.Frame ();
	}

	/// <summary>
	/// Presses at the first point, moves through the others 8 pixels a frame, holds at the last for
	/// a quarter second when it moved, and releases there. One point is a tap.
	/// </summary>
	public void Drag (params Vector2[] points)
	{
		Engine.SetPointer (points [0], true, false);
		Engine.Frame ();
		for (int i = 1; i < points.Length; i++)
		{
			int steps = Mathf.CeilToInt ((points [i] - points [i - 1]).magnitude / 8f);
			for (int s = 1; s <= steps; s++)
			{
				Engine.SetPointer (Vector2.Lerp (points [i - 1], points [i], (float)s / steps), false, false);
				Engine.Frame ();
			}
		}
		if (points.Length > 1)
			Wait (0.25f);
		Engine.SetPointer (points [points.Length - 1], false, true);
		Engine.Frame ();
	}

	/// <summary>
	/// The program closes: OnApplicationQuit goes to every script.
	/// </summary>
	public void Close ()
	{
		Engine.Quit ();
	}

	/// <summary>
	/// The first active object of that name, else the first button that shows that text.
	/// </summary>
	public GameObject Find (string name)
	{
		GameObject labelled = null;
		foreach (GameObject g in Engine.Objects ())
		{
			if (g == null || !g.activeInHierarchy)
				continue;
			if (g.name == name)
				return g;
			Text text = g.GetComponent<Text> ();
			if (labelled == null && text != null && text.text == name && text.GetComponentInParent<Selectable> () != null)
				labelled = text.GetComponentInParent<Selectable> ().gameObject;
		}
		return labelled;
	}

	public Vector2 ScreenPoint (GameObject g)
	{
		if (g.transform is RectTransform r)
			return Engine.ScreenRect (r).center;
		return Camera.main.WorldToScreenPoint (g.transform.position);
	}

	private static string Point (Vector2 p)
	{
		return " at " + Mathf.CeilToInt (p.x - 0.5f) + " " + Mathf.CeilToInt (p.y - 0.5f);
	}

	private static string Sprites (GameObject g)
	{
		List<string> names = new List<string> ();
		foreach (SpriteRenderer s in g.transform.GetComponentsInChildren<SpriteRenderer> ())
		{
			if (s.enabled && s.sprite != null)
				names.Add (s.sprite.name);
		}
		return names.Count == 0 ? "" : " [" + string.Join (", ", names) + "]";
	}

	/// <summary>
	/// Texts, buttons and toggles, images with a sprite, objects that can be touched, and paths,
	/// each with its point on screen.
	/// </summary>
	public void Print ()
	{
		Engine.Log ("scene " + Engine.ActiveSceneName);
		foreach (GameObject g in Engine.Objects ())
		{
			if (g == null || !g.activeInHierarchy)
				continue;
			Text text = g.GetComponent<Text> ();
			TextMesh mesh = g.GetComponent<TextMesh> ();
			Image image = g.GetComponent<Image> ();
			Selectable selectable = g.GetComponent<Selectable> ();
			Collider2D collider = g.GetComponent<Collider2D> ();
			SplineComputer spline = g.GetComponent<SplineComputer> ();
			SpriteRenderer own = g.GetComponent<SpriteRenderer> ();
			string sprite = image != null && image.enabled && image.sprite != null ? " [" + image.sprite.name + "]" : "";
			if (text != null && text.enabled && text.text.Length > 0)
				Engine.Log ("text " + g.name + " \"" + text.text + "\"");
			if (mesh != null && mesh.text.Length > 0)
				Engine.Log ("text " + g.name + " \"" + mesh.text + "\"");
			if (selectable != null)
				Engine.Log ((selectable is Toggle t ? "toggle " + g.name + (t.isOn ? " on" : " off") : "button " + g.name) + sprite + Point (ScreenPoint (g)));
			else if (sprite.Length > 0)
				Engine.Log ("image " + g.name + sprite + (image.fillAmount < 1f ? " filled " + image.fillAmount.ToString ("0.00", CultureInfo.InvariantCulture) : "") + Point (ScreenPoint (g)));
			if (collider != null && collider.enabled)
				Engine.Log ("object " + g.name + Sprites (g) + Point (ScreenPoint (g)));
			else if (own != null && own.enabled && own.sprite != null && g.transform.GetComponentInParent<Collider2D> () == null)
				Engine.Log ("sprite " + g.name + " [" + own.sprite.name + "]" + Point (ScreenPoint (g)));
			if (spline != null)
			{
				StringBuilder line = new StringBuilder ("path " + g.name);
				for (int i = 0; i <= 10; i++)
					line.Append (Point (Camera.main.WorldToScreenPoint (spline.EvaluatePosition (i / 10.0, null))).Replace (" at ", i == 0 ? " from " : ", "));
				Engine.Log (line.ToString ());
			}
		}
	}
}
