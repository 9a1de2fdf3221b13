// Engine stand-in: a plain replacement for the game engine's object model (objects, game objects,
// components, behaviours, coroutines, transforms). Only what the scripts call; Engine.cs runs it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public class Object
	{
		internal bool destroyed;
		internal readonly int id = ++Engine.lastId;
		private string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// A destroyed object equals null, as the scripts rely on.
		/// </summary>
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return (object)a == (object)b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			return base.Equals (o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored because transforms here have no rotation; Unity
			// applies it to the clone.
			return Engine.Clone (original, position);
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Engine.Clone (original, null);
		}

		public static void Destroy (Object obj)
		{
			if (obj != null)
				Engine.destroyQueue.Add (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.transform.root.gameObject.scene = Engine.dontDestroyScene;
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (Component c in Engine.Live (type))
				return c;
			return null;
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			List<T> found = new List<T> ();
			foreach (Component c in Engine.Live (typeof (T)))
				found.Add ((T)(object)c);
			return found.ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true;
		internal Engine.SceneData scene;

		public Transform transform { get; internal set; }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (!t.gameObject.active)
						return false;
				}
				return true;
			}
		}

		public GameObject (string name) : this (name, true)
		{
		}

		internal GameObject (string name, bool withTransform)
		{
			this.name = name;
			scene = Engine.building ?? Engine.activeScene;
			Engine.objects.Add (this);
			if (withTransform)
				AddComponent<Transform> ();
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			Engine.HierarchyChanged (this, was);
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
			{
				if (c is T found && !c.destroyed)
					return found;
			}
			return default (T);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)Engine.AddComponent (this, typeof (T), true);
		}

		public T GetComponentInChildren<T> ()
		{
			T[] all = transform.GetComponentsInChildren<T> ();
			return all.Length > 0 ? all [0] : default (T);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T> ()
		{
			return owner.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> ()
		{
			return owner.GetComponentInChildren<T> ();
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.GetComponent<T> ();
				if (found != null)
					return found;
			}
			return default (T);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			return GetComponentsInChildren<T> (false);
		}

		/// <summary>
		/// Components of this object and its children depth first, of active objects only unless
		/// includeInactive.
		/// </summary>
		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			List<T> found = new List<T> ();
			if (includeInactive || owner.activeInHierarchy)
				Collect (transform, found, includeInactive);
			return found.ToArray ();
		}

		private static void Collect<T> (Transform t, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeSelf)
				return;
			foreach (Component c in t.gameObject.components)
			{
				if (c is T item && !c.destroyed)
					found.Add (item);
			}
			foreach (Transform child in t.children.ToArray ())
				Collect (child, found, includeInactive);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool m_Enabled = true;
		internal bool awoken, started, enabledCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (owner != null && owner.activeInHierarchy && awoken)
					Engine.SetEnabledState (this, value);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && owner.activeInHierarchy; } }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal float resumeAt;
		internal int lastFrame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		/// <summary>
		/// Only isDone is kept; Unity's AsyncOperation also has progress, allowSceneActivation,
		/// priority and a completed event, and none of these exist here.
		/// </summary>
		public bool isDone { get; internal set; }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine, null);
		}

		/// <summary>
		/// Only coroutines started by name can be stopped by name.
		/// </summary>
		public Coroutine StartCoroutine (string methodName, object value)
		{
			System.Reflection.MethodInfo method = Engine.FindMethod (GetType (), methodName);
			object[] args = method.GetParameters ().Length == 1 ? new [] { value } : null;
			return Engine.StartCoroutine (this, (IEnumerator)method.Invoke (this, args), methodName);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in Engine.coroutines)
			{
				if (c.owner == this && c.name == methodName)
					c.done = true;
			}
		}

		public void StopCoroutine (Coroutine routine)
		{
			routine.done = true;
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in Engine.coroutines)
			{
				if (c.owner == this)
					c.done = true;
			}
		}
	}

	/// <summary>
	/// Positions without rotation: a child's position is its parent's plus the parent's scale times
	/// its local position.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent (value); } }
		/// <summary>
		/// These are the world axes for every object, and rotation is always identity, whereas
		/// Unity's right, up and rotation follow the object's rotation.
		/// </summary>
		public Vector3 right { get { return Vector3.right; } }
		public Vector3 up { get { return Vector3.up; } }
		public Quaternion rotation { get { return Quaternion.identity; } }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
					t = t.parentTransform;
				return t;
			}
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale (parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform == null ? value : Vector3.Divide (value - parentTransform.position, parentTransform.lossyScale); }
		}

		/// <summary>
		/// Keeps the world position and scale, as the engine does.
		/// </summary>
		public void SetParent (Transform newParent)
		{
			Vector3 worldPosition = position;
			Vector3 worldScale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			Engine.SceneData scene = root.gameObject.scene;
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
			else
				gameObject.scene = scene;
			localScale = newParent == null ? worldScale : Vector3.Divide (worldScale, newParent.lossyScale);
			position = worldPosition;
			Engine.HierarchyChanged (gameObject, was);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}

	/// <summary>
	/// The position is the pivot. The size is sizeDelta plus the parent's size between the anchors;
	/// a root's parent is the screen.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchorMin = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2 (0.5f, 0.5f);
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);

		public Vector2 size
		{
			get
			{
				RectTransform p = parent as RectTransform;
				Vector2 parentSize = p != null ? p.size : new Vector2 (Screen.width, Screen.height);
				return sizeDelta + Vector2.Scale (parentSize, anchorMax - anchorMin);
			}
		}

		public Vector3 center
		{
			get { return position + Vector3.Scale (lossyScale, Vector2.Scale (new Vector2 (0.5f, 0.5f) - pivot, size)); }
		}
	}
}
