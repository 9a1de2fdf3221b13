// Engine stand-in: the UI classes (images, texts, buttons, toggles, layout groups), events and
// scene management, as the scripts use them. Clicks reach buttons through Engine's pointer pass.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The UI's input module; Engine does its work, so this only marks the namespace.
	/// </summary>
	public class EventSystem : MonoBehaviour
	{
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	/// <summary>
	/// Listeners are kept as target and method, with fixed arguments where the scene set them, so
	/// that a clone's listeners can point at the clone.
	/// </summary>
	public class UnityEventBase
	{
		internal class Call
		{
			public object target;
			public MethodInfo method;
			public object[] arguments;
		}

		internal List<Call> calls = new List<Call> ();

		/// <summary>
		/// Host side: a listener as a scene sets it, a method by name with fixed arguments.
		/// </summary>
		public void AddCall (object target, string method, params object[] arguments)
		{
			MethodInfo m = null;
			foreach (MethodInfo candidate in target.GetType ().GetMethods ())
			{
				if (candidate.Name == method && candidate.GetParameters ().Length == arguments.Length)
					m = candidate;
			}
			calls.Add (new Call { target = target, method = m, arguments = arguments });
		}

		internal void Add (System.Delegate action)
		{
			calls.Add (new Call { target = action.Target, method = action.Method });
		}

		protected void InvokeCalls (object value, bool hasValue)
		{
			foreach (Call call in calls.ToArray ())
			{
				if (call.target is Object o && o == null)
					continue;
				object[] args = call.arguments != null && call.arguments.Length > 0 ? call.arguments
					: call.method.GetParameters ().Length == 1 && hasValue ? new [] { value } : null;
				Engine.Invoke (call.method, call.target, args);
			}
		}

		internal UnityEventBase Copy (Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone ();
			copy.calls = new List<Call> ();
			foreach (Call call in calls)
				copy.calls.Add (new Call { target = Engine.Remap (call.target, map), method = call.method, arguments = call.arguments });
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener (UnityAction call)
		{
			Add (call);
		}

		public void RemoveListener (UnityAction call)
		{
			calls.RemoveAll (c => c.target == call.Target && c.method == call.Method);
		}

		public void Invoke ()
		{
			InvokeCalls (null, false);
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke (T0 value)
		{
			InvokeCalls (value, true);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Additive
	}

	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>
	/// Scenes are built by the host from their names. An additive load finishes in the next frame
	/// and leaves the old scene active until it is unloaded.
	/// </summary>
	public static class SceneManager
	{
		public static Scene GetActiveScene ()
		{
			return new Scene { name = Engine.ActiveSceneName };
		}

		public static AsyncOperation LoadSceneAsync (string sceneName, LoadSceneMode mode)
		{
			return Engine.LoadAsync (sceneName);
		}

		public static void UnloadScene (string sceneName)
		{
			Engine.Unload (sceneName);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Selectable : Behaviour
	{
		internal virtual void Press ()
		{
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		internal override void Press ()
		{
			onClick.Invoke ();
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : Events.UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent ();
		[SerializeField] private bool m_IsOn;

		/// <summary>
		/// A change calls the listeners.
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke (value);
			}
		}

		internal override void Press ()
		{
			isOn = !isOn;
		}
	}

	/// <summary>
	/// Lays out the active children one after another from the top (or the left), spacing apart,
	/// each by its own height (or width).
	/// </summary>
	public class HorizontalOrVerticalLayoutGroup : Behaviour
	{
		public float spacing;
		protected bool vertical;

		private void LateUpdate ()
		{
			RectTransform r = (RectTransform)transform;
			Vector2 size = r.size;
			float along = vertical ? size.y / 2f : -size.x / 2f;
			Vector2 center = Vector2.Scale (new Vector2 (0.5f, 0.5f) - r.pivot, size);
			foreach (Transform child in r.children)
			{
				RectTransform c = child as RectTransform;
				if (c == null || !c.gameObject.activeSelf)
					continue;
				Vector2 s = c.size;
				along += vertical ? -s.y / 2f : s.x / 2f;
				c.localPosition = vertical ? new Vector3 (center.x, center.y + along) : new Vector3 (center.x + along, center.y);
				along += vertical ? -s.y / 2f - spacing : s.x / 2f + spacing;
			}
		}
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public VerticalLayoutGroup ()
		{
			vertical = true;
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
