// Helpers that the scene builders use to make objects as the engine's editor would: UI objects in
// screen pixels, world objects in world units, and blank placeholder art and sound named for what
// they stand for.
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	public static Sprite S (string name)
	{
		return new Sprite (name);
	}

	public static AudioClip A (string name)
	{
		return new AudioClip (name);
	}

	public static Sprite[] Sprites (params string[] names)
	{
		return System.Array.ConvertAll (names, S);
	}

	public static AudioClip[] Clips (params string[] names)
	{
		return System.Array.ConvertAll (names, A);
	}

	/// <summary>
	/// A curve through time and value pairs.
	/// </summary>
	public static AnimationCurve Curve (params float[] pairs)
	{
		Keyframe[] keys = new Keyframe[pairs.Length / 2];
		for (int i = 0; i < keys.Length; i++)
			keys [i] = new Keyframe (pairs [2 * i], pairs [2 * i + 1]);
		return new AnimationCurve (keys);
	}

	public static GameObject Go (string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject g = new GameObject (name);
		if (parent != null)
			g.transform.SetParent (parent);
		g.transform.position = new Vector3 (x, y, z);
		return g;
	}

	public static T Add<T> (this GameObject g) where T : Component
	{
		return g.AddComponent<T> ();
	}

	/// <summary>
	/// A hidden holder for templates: what lies under it does not run, its clones do.
	/// </summary>
	public static Transform Prefabs ()
	{
		GameObject g = Go ("Prefabs");
		g.SetActive (false);
		return g.transform;
	}

	public static RectTransform Ui (string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject g = new GameObject (name);
		RectTransform r = g.AddComponent<RectTransform> ();
		if (parent != null)
			r.SetParent (parent);
		r.sizeDelta = new Vector2 (width, height);
		r.position = new Vector3 (x, y);
		return r;
	}

	public static Canvas Overlay (string name, int order, Transform parent = null)
	{
		Canvas canvas = Ui (name, parent, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height).gameObject.Add<Canvas> ();
		canvas.sortingOrder = order;
		return canvas;
	}

	public static Image Img (string name, Transform parent, float x, float y, float width, float height, string sprite = null)
	{
		Image image = Ui (name, parent, x, y, width, height).gameObject.Add<Image> ();
		image.sprite = sprite == null ? null : S (sprite);
		return image;
	}

	/// <summary>
	/// A panel over the whole screen; it takes the clicks meant for what lies under it.
	/// </summary>
	public static Image Panel (string name, Transform parent, string sprite = null)
	{
		return Img (name, parent, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height, sprite);
	}

	public static Text Txt (string name, Transform parent, float x, float y, string text = "")
	{
		Text t = Ui (name, parent, x, y, 300f, 40f).gameObject.Add<Text> ();
		t.text = text;
		t.raycastTarget = false;
		return t;
	}

	/// <summary>
	/// A button whose click calls target's method with the arguments given, as a scene sets it.
	/// </summary>
	public static Button Btn (string name, Transform parent, float x, float y, object target = null, string method = null, params object[] arguments)
	{
		Button button = Img (name, parent, x, y, 100f, 60f, name.ToLowerInvariant ()).gameObject.Add<Button> ();
		if (target != null)
			button.onClick.AddCall (target, method, arguments);
		return button;
	}

	public static SpriteRenderer Spr (string name, Transform parent, float x, float y, string sprite)
	{
		SpriteRenderer s = Go (name, parent, x, y).Add<SpriteRenderer> ();
		s.sprite = S (sprite);
		return s;
	}

	public static BoxCollider2D Box (this GameObject g, float width, float height, bool trigger = false)
	{
		BoxCollider2D box = g.Add<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		box.isTrigger = trigger;
		return box;
	}

	public static Camera Cam (float x = 0f, float y = 0f)
	{
		return Go ("Main Camera", null, x, y, -10f).Add<Camera> ();
	}

	/// <summary>
	/// An animator whose states last the given time before the default state comes back.
	/// </summary>
	public static Animator Anim (this GameObject g, float stateLength = 1f, string defaultState = "Idle")
	{
		Animator a = g.Add<Animator> ();
		a.stateLength = stateLength;
		a.defaultState = defaultState;
		return a;
	}

	public static AudioSource Audio (this GameObject g, AudioClip clip = null)
	{
		AudioSource source = g.Add<AudioSource> ();
		source.clip = clip;
		return source;
	}

	public static ParticleSystem Particles (string name, Transform parent = null)
	{
		return Go (name, parent).Add<ParticleSystem> ();
	}

	/// <summary>
	/// A Back that works on Escape and as its button's click.
	/// </summary>
	public static Back BackOn (Button button, Game.State state)
	{
		Back back = button.gameObject.Add<Back> ();
		back.workInState = state;
		button.onClick.AddCall (back, "Click");
		return back;
	}

	public static MenuController.Animation Preset (string name, MenuController.Animation.Type type, float time, AnimationCurve curve, float from, float to)
	{
		MenuController.Animation a = new MenuController.Animation ();
		a.name = name;
		a.type = type;
		a.time = time;
		a.offsetCurve = a.scaleCurve = a.alphaCurve = curve;
		a.fromScale = Vector2.one * from;
		a.toScale = Vector2.one * to;
		a.fromAlpha = from;
		a.toAlpha = to;
		return a;
	}
}
