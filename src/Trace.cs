/*
 * Handles one trace target, either a dot to press and release on or a spline path to drag along.
 * For paths, PathGenerator clipping shows traced progress and ObjectSpawner stars reveal ahead;
 * letting go lets progress slide back, and releasing at 95 percent or more finishes. Done hides
 * children, recolors and shows the end effect, and isDone exposes that state. A tutorial mode
 * shows a hand instead of taking input.
 */
using UnityEngine;
using Dreamteck;
using Dreamteck.Splines;

public class Trace : MonoBehaviour
{
	public bool isDot;
	public Transform dot;
	public Renderer dotRenderer;

	PathGenerator path;
	ObjectSpawner spawner;
	public GameObject starPrefab;
	public float startDistance = 2f;
	public float maxDeviation = 5f;
	public Transform pointer;
	public GameObject endEffect;

	public Color startColor;
	public Color endColor;
	public Color doneColor;

	bool tracing = false;

	SplineResult lastTraceResult;

	float maxDistanceSkip = 1f;

	public bool showTutorial;
	public AnimationCurve tutorialMoveCurve;
	public SpriteRenderer traceHand;
	float tutorialPercent = 0f;

	public bool isDone { get { return done; } }
	bool done = false;

	public void Restart()
	{
		if (isDot)
		{
			dotRenderer.gameObject.SetActive(false);
		}
		else
		{
			// Resets the star spawner to its start: clipFrom and clipTo both 0.01, with clipTo
			// kept under 0.95.
			spawner.clipFrom = 0.01;
			spawner.clipTo = spawner.clipFrom;
			spawner.clipTo = DMath.Clamp(spawner.clipTo, 0, 0.95);

			path.clipTo = 0f;
			path.clipFrom = 0f;
			lastTraceResult = path.Evaluate(0f);
			pointer.position = lastTraceResult.position;
			path.Rebuild();
			spawner.Rebuild();
		}

		endEffect.SetActive(false);

		done = false;
		tracing = false;
		pointer.gameObject.SetActive(true);
	}

	private void OnEnable()
	{
		Restart();
	}

	void Done()
	{
		done = true;

		foreach (Transform t in transform)
		{
			t.gameObject.SetActive(false);
		}

		if (isDot)
		{
			dotRenderer.gameObject.SetActive(true);
			if (dotRenderer is SpriteRenderer)
			{
				SpriteRenderer spriteRenderer = (SpriteRenderer)dotRenderer;
				spriteRenderer.color = doneColor;
			}
		}
		else
		{
			path.color = doneColor;
		}

		endEffect.SetActive(true);
	}

	private void Awake()
	{
		// Distances are given for a 1000-pixel-wide screen: at width 2000 a startDistance of 2
		// becomes 1. Dot targets get double tolerance.
		startDistance *= (1000f / Screen.width);
		maxDeviation *= (1000f / Screen.width);

		if (!isDot)
		{
			path = GetComponent<PathGenerator>();
			spawner = GetComponent<ObjectSpawner>();
			spawner.objectMethod = ObjectSpawner.ObjectMethod.Instantiate;
			spawner.objects = new GameObject[] { starPrefab };
		}
		else
		{
			startDistance *= 2f;
			maxDeviation *= 2f;
		}
	}

	// Update is called once per frame
	void Update () {
		if (done) return;

		if (showTutorial)
		{
			pointer.gameObject.SetActive(false);

			if (!isDot)
			{
				// Loops the hand over about five seconds, at 0.2 per second, with the curve
				// shaping its pace.
				if (tutorialPercent == 1f) tutorialPercent = 0f;
				tutorialPercent = Mathf.MoveTowards(tutorialPercent, 1f, Time.deltaTime * 0.2f);
				SplineResult tutorialEval = path.Evaluate(tutorialMoveCurve.Evaluate(tutorialPercent));
				traceHand.transform.position = tutorialEval.position;
			}
			else
			{
				traceHand.transform.position = pointer.position;
			}


			traceHand.gameObject.SetActive(true);

			return;
		}
		else
		{
			traceHand.gameObject.SetActive(false);
		}

		if (tracing)
		{
			pointer.gameObject.SetActive(false);
		}
		else
		{
			pointer.gameObject.SetActive(true);
		}


		if (isDot)
		{
			Vector3 mouseInput = GetMousePos();

			pointer.position = dot.position;

			if (Vector3.Distance(dot.position, mouseInput) <= startDistance)
			{
				if (Input.GetMouseButtonDown(0))
				{
					tracing = true;
				}

				if (tracing && Input.GetMouseButtonUp(0))
				{
					Done();
				}
			}
			else
			{
				tracing = false;
			}
		}
		else
		{
			// Stars are revealed up to 0.95 at one unit per second regardless of tracing.
			spawner.clipTo = DMath.Move(spawner.clipTo, 0.95, Time.deltaTime);

			pointer.position = lastTraceResult.position;

			if (!tracing)
			{
				double before = path.clipTo;

				path.color = Color.Lerp(startColor, endColor, (float)path.clipTo);
				// While not held, progress drains toward the start at 0.5 per second, dragging the
				// color and star start with it.
				path.clipTo = DMath.Move(path.clipTo, 0, Time.deltaTime * 0.5f);
				spawner.clipFrom = DMath.Clamp(path.clipTo, 0.02, 0.98);

				if (before != path.clipTo) lastTraceResult = path.Evaluate(path.clipTo);

				if (Input.GetMouseButtonDown(0))
				{
					Vector3 mouseInput = GetMousePos();
					// Resuming requires pressing near the current end of progress.
					if (Vector3.Distance(lastTraceResult.position, mouseInput) <= startDistance)
					{
						tracing = true;
					}
				}
			}
			else
			{
				Vector3 mouseInput = GetMousePos();

				// Projection is limited to 0.05 either side of the last point, and a result behind
				// the last point is replaced by it: from 0.40 the search spans 0.35 to 0.45, and a
				// hit at 0.38 stays 0.40.
				SplineResult hitResult = path.Project(mouseInput, Mathf.Max(0f, (float)lastTraceResult.percent - 0.05f), Mathf.Min(1f, (float)lastTraceResult.percent + 0.05f));

				if (hitResult.percent < lastTraceResult.percent) hitResult = lastTraceResult;

				if (Input.GetMouseButtonUp(0))
				{
					if (path.clipTo >= 0.95)
					{
						Done();

						if (!isDot)
						{
							path.clipTo = 1.0;
							spawner.clipFrom = 0.98;
						}
					}
					tracing = false;
				}
				else
				{
					// Below 0.95, straying more than maxDeviation from the path drops the hold;
					// near the end it is allowed.
					if (path.clipTo < 0.95)
					{
						if (Vector3.Distance(hitResult.position, mouseInput) > maxDeviation)
						{
							tracing = false;
							return;
						}
					}

					double percent = hitResult.percent;

					path.color = Color.Lerp(startColor, endColor, (float)percent);
					path.clipTo = percent;
					spawner.clipFrom = DMath.Clamp(percent, 0.02, 0.98);

					lastTraceResult = hitResult;
				}
			}
		}
	}

	Vector3 GetMousePos()
	{
		Vector3 mouseInput = Input.mousePosition;
		if (isDot)
		{
			mouseInput.z = dot.position.z;
		}
		else
		{
			mouseInput.z = path.transform.position.z;
		}

		// The screen point gets the target's depth for conversion, then z is flattened to 0 for 2D
		// distance checks.
		Vector3 result = Camera.main.ScreenToWorldPoint(mouseInput);
		result.z = 0f;

		return result;
	}

}
