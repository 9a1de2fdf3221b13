// Engine stand-in: time, input, screen, application, saved prefs, and the plain components the
// scripts use (renderers, sound, animator, particles, camera, canvas). Art and sound are named
// blank placeholders; what would be heard or seen is printed through Engine.Log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Time
	{
		internal static bool inFixedStep;
		private static float scaledDelta;

		public static float timeScale = 1f;
		public static float deltaTime { get { return inFixedStep ? Engine.frameTime : scaledDelta; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		internal static float unscaledTime { get; private set; }

		internal static void Reset ()
		{
			timeScale = 1f;
			time = unscaledTime = scaledDelta = unscaledDeltaTime = 0f;
		}

		internal static void Advance (float step)
		{
			unscaledDeltaTime = step;
			unscaledTime += step;
			scaledDelta = step * timeScale;
			time += scaledDelta;
		}
	}

	public static class Input
	{
		internal static bool mouseDown, mouseUp;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains (key); }
		/// <summary>
		/// Only the left button (0) is tracked here; any other button number always gives false,
		/// unlike Unity, which also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && mouseUp; }

		internal static void Clear ()
		{
			mouseDown = mouseUp = false;
			keysDown.Clear ();
		}
	}

	public static class Screen
	{
		public static int width { get { return Engine.screenWidth; } }
		public static int height { get { return Engine.screenHeight; } }
	}

	public static class Application
	{
		public static NetworkReachability internetReachability { get { return Engine.network; } }

		public static void Quit ()
		{
			Engine.Log ("quit");
			Engine.quitRequested = true;
		}
	}

	public static class Handheld
	{
		public static void PlayFullScreenMovie (string path)
		{
			Engine.Log ("movie " + path);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Engine.Log ("log " + message);
		}
	}

	public static class Gizmos
	{
		public static Color color;

		/// <summary>
		/// Editor drawing; nothing to draw here.
		/// </summary>
		public static void DrawLine (Vector3 from, Vector3 to)
		{
		}
	}

	/// <summary>
	/// Kept in the file that Engine.prefsFile names, written on every change, so saved data
	/// outlives the program as on a device.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		internal static void Load ()
		{
			values.Clear ();
			if (!File.Exists (Engine.prefsFile))
				return;
			foreach (string line in File.ReadAllLines (Engine.prefsFile))
			{
				string[] part = line.Split ('\t');
				string value = Uri.UnescapeDataString (part [2]);
				values [Uri.UnescapeDataString (part [0])] = part [1] == "int" ? int.Parse (value)
					: part [1] == "float" ? float.Parse (value, System.Globalization.CultureInfo.InvariantCulture) : (object)value;
			}
		}

		private static void Set (string key, object value)
		{
			values [key] = value;
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string text = pair.Value is float f ? f.ToString ("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString ();
				lines.Add (Uri.EscapeDataString (pair.Key) + "\t" + (pair.Value is int ? "int" : pair.Value is float ? "float" : "string") + "\t" + Uri.EscapeDataString (text));
			}
			File.WriteAllLines (Engine.prefsFile, lines);
		}

		private static T Get<T> (string key, T defaultValue)
		{
			return values.TryGetValue (key, out object v) && v is T t ? t : defaultValue;
		}

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void SetInt (string key, int value) { Set (key, value); }
		public static void SetFloat (string key, float value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value); }
		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
		public static float GetFloat (string key, float defaultValue = 0f) { return Get (key, defaultValue); }
		public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }
	}

	public class Sprite : Object
	{
		public Vector2 size = Vector2.one;

		public Sprite (string name)
		{
			this.name = name;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;

		public AudioClip (string name)
		{
			this.name = name;
		}
	}

	public class Material : Object
	{
		public Material (string name)
		{
			this.name = name;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public Bounds bounds
		{
			// The bounds' centre is left at the origin here, unlike Unity, whose renderer bounds
			// sit around the renderer in world space; only the size follows the sprite and the
			// object's scale.
			get { return new Bounds { size = Vector3.Scale (sprite == null ? Vector2.zero : sprite.size, transform.lossyScale) }; }
		}
	}

	public class MeshRenderer : Renderer
	{
		public Material sharedMaterial;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	/// <summary>
	/// Playing prints the clip's name; it counts as playing for the clip's length, in real time.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		private float endTime = -1f;

		public bool isPlaying { get { return Time.unscaledTime < endTime; } }

		public void Play ()
		{
			if (clip == null || !isActiveAndEnabled)
				return;
			endTime = Time.unscaledTime + clip.length;
			Engine.Log ("sound " + clip.name);
		}

		public void Stop ()
		{
			endTime = -1f;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName (string name)
		{
			return state == name;
		}
	}

	/// <summary>
	/// A played state lasts stateLength seconds of scaled time, then the default state comes back.
	/// </summary>
	public class Animator : Behaviour
	{
		public string defaultState = "Idle";
		public float stateLength = 1f;
		private string state;
		private float stateTime;

		public string currentState { get { return state ?? defaultState; } }

		public void Play (string stateName)
		{
			Play (stateName, 0, 0f);
		}

		public void Play (string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			stateTime = normalizedTime * stateLength;
			Engine.Log ("anim " + name + " " + stateName);
		}

		/// <summary>
		/// Parameters only steer the states' looks, which are not drawn.
		/// </summary>
		public void SetInteger (string parameter, int value)
		{
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer)
		{
			return new AnimatorStateInfo { state = currentState };
		}

		private void Update ()
		{
			if (state == null)
				return;
			stateTime += Time.deltaTime;
			if (stateTime >= stateLength)
				state = null;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play ()
		{
			Engine.Log ("particles " + name);
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Stop halts the system's emission.
		/// </summary>
		public void Stop ()
		{
		}
	}

	/// <summary>
	/// An orthographic camera: orthographicSize world units from the middle of the screen to its top.
	/// The main camera is the newest active one.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// No tag is checked here, unlike Unity, where Camera.main is an enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera found = null;
				foreach (Component c in Engine.Live (typeof (Camera)))
				{
					if (((Camera)c).enabled)
						found = (Camera)c;
				}
				return found;
			}
		}

		private float unitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>
	/// Higher sortingOrder draws, and takes clicks, above. A world space canvas lays its children
	/// out in world units.
	/// </summary>
	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public bool worldSpace;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}
