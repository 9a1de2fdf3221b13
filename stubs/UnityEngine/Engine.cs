// Engine stand-in, host side: the frame loop (Start, FixedUpdate and physics, UI clicks, Update,
// coroutines, LateUpdate, end-of-frame Destroy), scenes built from registered builders, Instantiate,
// and the settings and input that a host feeds in. Nothing in src/ calls this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		public class SceneData
		{
			public string name;
		}

		public static Action<string> output = Console.WriteLine;
		public static int errors;
		public static int screenWidth = 1024, screenHeight = 768;
		public static NetworkReachability network = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string prefsFile = "prefs.txt";
		public static bool quitRequested;
		/// <summary>
		/// The fixed step is this frame time, so each Frame runs one FixedUpdate as long as
		/// Time.deltaTime equals it; Unity's default fixed step is 0.02 seconds, set apart from the
		/// frame rate.
		/// </summary>
		public const float frameTime = 1f / 60f;

		internal static int lastId, frame;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<Object> destroyQueue = new List<Object> ();
		internal static SceneData building, activeScene;
		internal static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
		internal static readonly List<SceneData> scenes = new List<SceneData> ();
		private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		private static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>> ();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		private static float fixedTime;
		private static Selectable pressed;

		public static void Log (string line)
		{
			output (line);
		}

		public static void AddScene (string name, Action build)
		{
			builders [name] = build;
		}

		/// <summary>
		/// Drops every object and scene and starts the named scene as the active one.
		/// </summary>
		public static void Boot (string sceneName)
		{
			// The old run is dropped without messages.
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			objects.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			scenes.Clear ();
			pendingLoads.Clear ();
			activeScene = null;
			quitRequested = false;
			errors = 0;
			frame = 0;
			fixedTime = 0f;
			pressed = null;
			Time.Reset ();
			Input.Clear ();
			PlayerPrefs.Load ();
			Physics2D.touching.Clear ();
			activeScene = Build (sceneName);
		}

		private static SceneData Build (string name)
		{
			SceneData scene = new SceneData { name = name };
			scenes.Add (scene);
			building = scene;
			try
			{
				builders [name] ();
			}
			finally
			{
				building = null;
			}
			Log ("scene loaded " + name);
			foreach (GameObject g in objects.ToArray ())
			{
				if (g.scene == scene && g.transform.parent == null && g.activeSelf)
					Activate (g);
			}
			return scene;
		}

		internal static AsyncOperation LoadAsync (string name)
		{
			AsyncOperation op = new AsyncOperation ();
			pendingLoads.Add (new KeyValuePair<string, AsyncOperation> (name, op));
			return op;
		}

		internal static void Unload (string name)
		{
			SceneData scene = scenes.Find (s => s.name == name);
			if (scene == null)
				return;
			foreach (GameObject g in objects.ToArray ())
			{
				if (g.transform.parent == null && g.scene == scene)
					DestroyNow (g);
			}
			scenes.Remove (scene);
			if (activeScene == scene)
				activeScene = scenes.Count > 0 ? scenes [0] : null;
			Log ("scene unloaded " + name);
		}

		public static string ActiveSceneName { get { return activeScene == null ? null : activeScene.name; } }

		/// <summary>
		/// One frame of frameTime seconds, with the input set before it.
		/// </summary>
		public static void Frame ()
		{
			frame++;
			Time.Advance (frameTime);
			foreach (KeyValuePair<string, AsyncOperation> load in pendingLoads.ToArray ())
			{
				pendingLoads.Remove (load);
				Build (load.Key);
				load.Value.isDone = true;
				// What waits for the load goes on before the new scene starts.
				foreach (Coroutine c in coroutines.ToArray ())
				{
					if (c.wait == load.Value && !c.done)
						Step (c);
				}
			}
			RunStarts ();
			fixedTime += Time.deltaTime;
			while (fixedTime >= frameTime)
			{
				fixedTime -= frameTime;
				Time.inFixedStep = true;
				Send ("FixedUpdate");
				Physics2D.Step (frameTime);
				Time.inFixedStep = false;
			}
			Pointer ();
			Send ("Update");
			RunCoroutines ();
			Send ("LateUpdate");
			Input.Clear ();
			foreach (Object o in destroyQueue.ToArray ())
				DestroyNow (o);
			destroyQueue.Clear ();
			coroutines.RemoveAll (c => c.done);
		}

		/// <summary>
		/// Only OnApplicationQuit is sent, to behaviours on active objects, and nothing is disabled
		/// or destroyed afterwards; when Unity quits it also sends OnDisable and OnDestroy as it
		/// tears the objects down.
		/// </summary>
		public static void Quit ()
		{
			foreach (Component c in Live (typeof (MonoBehaviour)))
				Call (c, "OnApplicationQuit");
		}

		// ---- input ----

		public static void SetPointer (Vector2 position, bool down, bool up)
		{
			Input.mousePosition = position;
			Input.mouseDown = down;
			Input.mouseUp = up;
		}

		public static void PressKey (KeyCode key)
		{
			Input.keysDown.Add (key);
		}

		/// <summary>
		/// A press picks the topmost raycast target under the pointer; the release clicks the button
		/// or toggle that holds it, if the press was on the same one. A target with neither takes the
		/// click, so nothing under it gets one.
		/// </summary>
		private static void Pointer ()
		{
			if (!Input.mouseDown && !Input.mouseUp)
				return;
			Graphic top = UiAt (Input.mousePosition);
			Selectable target = null;
			for (Transform t = top == null ? null : top.transform; t != null && target == null; t = t.parent)
				target = t.GetComponent<Selectable> ();
			if (target != null && !target.isActiveAndEnabled)
				target = null;
			if (Input.mouseDown)
				pressed = target;
			if (Input.mouseUp && target != null && target == pressed)
				target.Press ();
		}

		public static Graphic UiAt (Vector2 point)
		{
			List<Canvas> canvases = new List<Canvas> ();
			foreach (Canvas c in Live (typeof (Canvas)))
				canvases.Add (c);
			canvases.Sort ((a, b) => a.sortingOrder != b.sortingOrder ? a.sortingOrder.CompareTo (b.sortingOrder) : a.id.CompareTo (b.id));
			Graphic top = null;
			foreach (Canvas canvas in canvases)
				top = UiAt (canvas, canvas.transform, point) ?? top;
			return top;
		}

		private static Graphic UiAt (Canvas canvas, Transform t, Vector2 point)
		{
			Graphic top = null;
			if (!t.gameObject.activeSelf || (t != canvas.transform && t.GetComponent<Canvas> () != null))
				return null;
			Graphic g = t.GetComponent<Graphic> ();
			if (g != null && g.enabled && g.raycastTarget && ScreenRect (t as RectTransform).Contains (point))
				top = g;
			foreach (Transform child in t.children)
				top = UiAt (canvas, child, point) ?? top;
			return top;
		}

		/// <summary>
		/// The screen rectangle of a UI object; on a world space canvas it is seen through the main
		/// camera.
		/// </summary>
		public static Rect ScreenRect (RectTransform r)
		{
			if (r == null)
				return new Rect ();
			Vector2 size = Vector2.Scale (r.size, r.lossyScale);
			Vector2 center = r.center;
			Canvas canvas = r.GetComponentInParent<Canvas> ();
			if (canvas != null && canvas.worldSpace && Camera.main != null)
			{
				center = Camera.main.WorldToScreenPoint (center);
				size *= Screen.height / (2f * Camera.main.orthographicSize);
			}
			return new Rect (center.x - size.x / 2f, center.y - size.y / 2f, size.x, size.y);
		}

		// ---- objects and components ----

		public static IEnumerable<Component> Live (Type type)
		{
			foreach (GameObject g in objects.ToArray ())
			{
				if (g.destroyed || !g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray ())
				{
					if (type.IsInstanceOfType (c) && !c.destroyed)
						yield return c;
				}
			}
		}

		public static GameObject[] Objects ()
		{
			return objects.ToArray ();
		}

		internal static Component AddComponent (GameObject g, Type type, bool wake)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.owner = g;
			if (c is Transform t)
			{
				if (g.transform != null)
				{
					// A RectTransform takes the place of the plain Transform.
					Transform old = g.transform;
					t.localPosition = old.localPosition;
					t.localScale = old.localScale;
					t.parentTransform = old.parentTransform;
					t.children.AddRange (old.children);
					foreach (Transform child in old.children)
						child.parentTransform = t;
					if (old.parentTransform != null)
						old.parentTransform.children [old.parentTransform.children.IndexOf (old)] = t;
					g.components.Remove (old);
				}
				g.transform = t;
			}
			g.components.Add (c);
			if (wake && building == null && g.activeInHierarchy && c is Behaviour b)
				Wake (b);
			return c;
		}

		internal static void HierarchyChanged (GameObject g, bool wasActive)
		{
			bool now = g.activeInHierarchy;
			if (now && !wasActive && building == null)
				Activate (g);
			else if (!now && wasActive)
				Deactivate (g);
		}

		private static void Activate (GameObject g)
		{
			if (!g.activeInHierarchy || g.destroyed)
				return;
			foreach (Component c in g.components.ToArray ())
			{
				if (c is Behaviour b && g.activeInHierarchy)
					Wake (b);
			}
			foreach (Transform child in g.transform.children.ToArray ())
			{
				if (child.gameObject.activeSelf)
					Activate (child.gameObject);
			}
		}

		private static void Wake (Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call (b, "Awake");
			}
			if (b.enabled && !b.enabledCalled && b.gameObject.activeInHierarchy)
				SetEnabledState (b, true);
		}

		internal static void SetEnabledState (Behaviour b, bool on)
		{
			if (b.enabledCalled == on)
				return;
			b.enabledCalled = on;
			Call (b, on ? "OnEnable" : "OnDisable");
		}

		/// <summary>
		/// Disables the behaviours below an object that went inactive and stops their coroutines.
		/// </summary>
		private static void Deactivate (GameObject g)
		{
			foreach (Component c in g.components.ToArray ())
			{
				if (c is Behaviour b)
					SetEnabledState (b, false);
			}
			foreach (Coroutine co in coroutines)
			{
				if (co.owner.gameObject == g)
					co.done = true;
			}
			foreach (Transform child in g.transform.children.ToArray ())
			{
				if (child.gameObject.activeSelf)
					Deactivate (child.gameObject);
			}
		}

		private static void DestroyNow (Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy)
					Deactivate (g);
				foreach (Transform child in g.transform.children.ToArray ())
					DestroyNow (child.gameObject);
				foreach (Component c in g.components.ToArray ())
					DestroyNow (c);
				if (g.transform.parent != null)
					g.transform.parent.children.Remove (g.transform);
				objects.Remove (g);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b)
				{
					SetEnabledState (b, false);
					if (b.awoken)
						Call (b, "OnDestroy");
				}
				c.gameObject.components.Remove (c);
			}
			o.destroyed = true;
		}

		// ---- Instantiate ----

		/// <summary>
		/// Clones the whole hierarchy: a new instance of each component, its public and
		/// [SerializeField] fields copied, and references into the clone pointed at the clones.
		/// </summary>
		internal static Object Clone (Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CloneTree (source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
					CopyFields (pair.Key, pair.Value, map);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			if (copy.activeSelf)
				Activate (copy);
			return map [original];
		}

		private static GameObject CloneTree (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject (source.name, false);
			g.active = source.active;
			map [source] = g;
			foreach (Component c in source.components)
				map [c] = AddComponent (g, c.GetType (), false);
			if (parent != null)
			{
				g.transform.parentTransform = parent;
				parent.children.Add (g.transform);
			}
			foreach (Transform child in source.transform.children)
				CloneTree (child.gameObject, g.transform, map);
			return g;
		}

		private static void CopyFields (object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof (Component) && t != typeof (object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic && !f.IsDefined (typeof (NonSerializedAttribute))) || f.IsDefined (typeof (SerializeField)))
						f.SetValue (to, Remap (f.GetValue (from), map));
				}
			}
		}

		internal static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string)
				return value;
			if (value is Object o)
				return map.TryGetValue (o, out Object mapped) ? mapped : o;
			if (value is Events.UnityEventBase e)
				return e.Copy (map);
			Type type = value.GetType ();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance (type.GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue (Remap (array.GetValue (i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance (type);
				foreach (object item in list)
					copy.Add (Remap (item, map));
				return copy;
			}
			if (!type.IsValueType && type.IsDefined (typeof (SerializableAttribute), false) && type.Assembly != typeof (object).Assembly)
			{
				object copy = Activator.CreateInstance (type, true);
				CopyFields (value, copy, map);
				return copy;
			}
			return value;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod (Type type, string name)
		{
			(Type, string) key = (type, name);
			if (methods.TryGetValue (key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name)
					{
						found = m;
						break;
					}
				}
			}
			methods [key] = found;
			return found;
		}

		internal static void Call (Component c, string message, params object[] args)
		{
			MethodInfo m = FindMethod (c.GetType (), message);
			if (m == null)
				return;
			object[] parameters = m.GetParameters ().Length == 0 ? null : args;
			Invoke (m, c, parameters);
		}

		internal static object Invoke (MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke (target, args);
			}
			catch (TargetInvocationException e)
			{
				Report (e.InnerException, m.DeclaringType.Name + "." + m.Name);
				return null;
			}
		}

		private static void Report (Exception e, string place)
		{
			errors++;
			Log ("exception " + e.GetType ().Name + ": " + e.Message + " in " + place);
		}

		/// <summary>
		/// Sends a message to each enabled behaviour on active objects, in creation order; what
		/// becomes active during the pass waits for the next frame.
		/// </summary>
		private static void Send (string message)
		{
			List<Behaviour> targets = new List<Behaviour> ();
			foreach (Component c in Live (typeof (Behaviour)))
			{
				if (((Behaviour)c).enabled && ((Behaviour)c).started && FindMethod (c.GetType (), message) != null)
					targets.Add ((Behaviour)c);
			}
			foreach (Behaviour b in targets)
			{
				if (!b.destroyed && b.isActiveAndEnabled)
					Call (b, message);
			}
		}

		internal static void SendTo (GameObject g, string message, object arg)
		{
			foreach (Component c in g.components.ToArray ())
			{
				if (c is MonoBehaviour)
					Call (c, message, arg);
			}
		}

		private static void RunStarts ()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<Behaviour> pending = new List<Behaviour> ();
				foreach (Component c in Live (typeof (Behaviour)))
				{
					if (!((Behaviour)c).started && ((Behaviour)c).enabled)
						pending.Add ((Behaviour)c);
				}
				if (pending.Count == 0)
					return;
				foreach (Behaviour b in pending)
				{
					// What went inactive earlier in the pass starts when it is active again.
					if (b.destroyed || !b.isActiveAndEnabled)
						continue;
					b.started = true;
					Call (b, "Start");
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			if (!owner.gameObject.activeInHierarchy)
			{
				Log ("coroutine not started: " + owner.name + " is inactive");
				c.done = true;
				return c;
			}
			coroutines.Add (c);
			Step (c);
			return c;
		}

		private static void Step (Coroutine c)
		{
			c.lastFrame = frame;
			bool more;
			try
			{
				more = c.routine.MoveNext ();
			}
			catch (Exception e)
			{
				Report (e, c.owner.GetType ().Name + " coroutine " + c.routine.GetType ().Name);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds w)
				c.resumeAt = Time.time + w.seconds;
		}

		private static void RunCoroutines ()
		{
			foreach (Coroutine c in coroutines.ToArray ())
			{
				if (c.done || c.lastFrame == frame)
					continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				// A WaitForSeconds waits until Time.time reaches resumeAt, an AsyncOperation until
				// its load is done, and a Coroutine until it ends; any other yielded value, null
				// included, resumes in the next frame's pass after Update. Unity gives some yields
				// other timing, such as WaitForEndOfFrame at the end of the same frame and
				// WaitForFixedUpdate after physics, and none of that happens here.
				bool ready = c.wait is WaitForSeconds ? Time.time >= c.resumeAt
					: c.wait is AsyncOperation op ? op.isDone
					: c.wait is Coroutine other ? other.done
					: true;
				if (ready)
					Step (c);
			}
		}
	}
}
