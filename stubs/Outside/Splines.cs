// Splines stand-in (namespaces Dreamteck, Dreamteck.Splines): a small working replacement. A
// spline is a Catmull-Rom curve through its control points; Evaluate and Project compute on it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dreamteck
{
	public static class DMath
	{
		public static double Clamp (double value, double min, double max)
		{
			return Math.Max (min, Math.Min (max, value));
		}

		public static double Move (double current, double target, double amount)
		{
			return Math.Abs (target - current) <= amount ? target : current + Math.Sign (target - current) * amount;
		}
	}
}

namespace Dreamteck.Splines
{
	public struct SplineResult
	{
		public Vector3 position;
		public double percent;
	}

	/// <summary>
	/// Control points are local to the object; percent runs evenly over the segments.
	/// </summary>
	public class SplineComputer : MonoBehaviour
	{
		public Vector3[] points = new Vector3[0];

		/// <summary>
		/// The callers pass null for the mode: the plain evaluation.
		/// </summary>
		public Vector3 EvaluatePosition (double percent, object mode)
		{
			return Evaluate (percent).position;
		}

		public SplineResult Evaluate (double percent)
		{
			percent = DMath.Clamp (percent, 0.0, 1.0);
			int segments = Math.Max (1, points.Length - 1);
			double along = percent * segments;
			int i = Math.Min ((int)along, segments - 1);
			float t = (float)(along - i), t2 = t * t, t3 = t2 * t;
			Vector3 p0 = Point (i - 1), p1 = Point (i), p2 = Point (i + 1), p3 = Point (i + 2);
			Vector3 local = 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
			return new SplineResult { position = transform.position + Vector3.Scale (transform.lossyScale, local), percent = percent };
		}

		/// <summary>
		/// The point of the spline between from and to that lies nearest.
		/// </summary>
		public SplineResult Project (Vector3 point, double from, double to)
		{
			SplineResult best = Evaluate (from);
			for (int i = 1; i <= 100; i++)
			{
				SplineResult r = Evaluate (from + (to - from) * i / 100.0);
				if (Vector3.Distance (r.position, point) < Vector3.Distance (best.position, point))
					best = r;
			}
			return best;
		}

		private Vector3 Point (int i)
		{
			return points [Math.Max (0, Math.Min (points.Length - 1, i))];
		}
	}

	/// <summary>
	/// The drawn path between clipFrom and clipTo; this stand-in keeps no mesh.
	/// </summary>
	public class PathGenerator : MonoBehaviour
	{
		public SplineComputer computer;
		public double clipFrom, clipTo = 1.0;
		public Color color = Color.white;

		public SplineResult Evaluate (double percent)
		{
			return computer.Evaluate (percent);
		}

		public SplineResult Project (Vector3 point, double from, double to)
		{
			return computer.Project (point, from, to);
		}

		public void Rebuild ()
		{
		}
	}

	/// <summary>
	/// Spreads count copies of its objects evenly along the spline and shows those between clipFrom
	/// and clipTo; a change of the clip is applied after the frame's updates.
	/// </summary>
	public class ObjectSpawner : MonoBehaviour
	{
		public enum ObjectMethod
		{
			Instantiate
		}

		public SplineComputer computer;
		public ObjectMethod objectMethod;
		public GameObject[] objects = new GameObject[0];
		public int count = 10;
		public double clipFrom, clipTo = 1.0;
		private readonly List<GameObject> spawned = new List<GameObject> ();
		private double builtFrom = -1.0, builtTo = -1.0;

		public void Rebuild ()
		{
			for (int i = spawned.Count; i < count && objects.Length > 0; i++)
			{
				GameObject g = (GameObject)Instantiate (objects [i % objects.Length], computer.EvaluatePosition ((i + 0.5) / count, null), Quaternion.identity);
				g.transform.SetParent (transform);
				spawned.Add (g);
			}
			for (int i = 0; i < spawned.Count; i++)
			{
				double percent = (i + 0.5) / count;
				spawned [i].SetActive (percent >= clipFrom && percent <= clipTo);
			}
			builtFrom = clipFrom;
			builtTo = clipTo;
		}

		private void LateUpdate ()
		{
			if (builtFrom != clipFrom || builtTo != clipTo)
				Rebuild ();
		}
	}
}
