using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a MenuController.Animation on this object: the offset from where it stood when first
/// played, the scale, and the alpha of its CanvasGroup, as the animation's type says. A looping
/// animation repeats until Stop.
/// </summary>
public class UIAnimator : MonoBehaviour
{
	public MenuController.Animation animation;
	private Vector3 basePosition;
	private bool hasBase;

	public void Play ()
	{
		if (!hasBase)
		{
			basePosition = transform.localPosition;
			hasBase = true;
		}
		StopAllCoroutines ();
		StartCoroutine (PlayRoutine ());
	}

	public void Stop ()
	{
		StopAllCoroutines ();
	}

	private IEnumerator PlayRoutine ()
	{
		do
		{
			float percent = 0f;
			while (percent < 1f)
			{
				percent = Mathf.MoveTowards (percent, 1f, Time.deltaTime / animation.time);
				Apply (percent);
				yield return null;
			}
		} while (animation.wrap == MenuController.Animation.Wrap.Loop);
	}

	private bool Has (string part)
	{
		return animation.type == MenuController.Animation.Type.All || animation.type.ToString ().Contains (part);
	}

	private void Apply (float percent)
	{
		if (Has ("Offset"))
			transform.localPosition = basePosition + (Vector3)animation.EvaluateOffset (percent);

		if (Has ("Scale"))
		{
			Vector2 scale = animation.EvaluateScale (percent);
			transform.localScale = new Vector3 (scale.x, scale.y, 1f);
		}

		CanvasGroup group = GetComponent<CanvasGroup> ();
		if (Has ("Alpha") && group != null)
			group.alpha = animation.EvaluateAlpha (percent);
	}
}
