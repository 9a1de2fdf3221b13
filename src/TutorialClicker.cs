using UnityEngine;

/// <summary>
/// A hand that shows where to tap: it moves to idealPosition and follows it, taps there for tapTime
/// seconds, and is then done.
/// </summary>
public class TutorialClicker : MonoBehaviour
{
	public Vector3 idealPosition;
	public float speed = 6f;
	public float tapTime = 1f;
	public bool isDone;
	private float tapped;

	private void Update ()
	{
		Vector3 target = new Vector3 (idealPosition.x, idealPosition.y, transform.position.z);
		transform.position = Vector3.MoveTowards (transform.position, target, speed * Time.deltaTime);
		if (isDone || transform.position != target)
			return;

		// The tap shows as the hand pressing down twice a second.
		tapped += Time.deltaTime;
		transform.localScale = Vector3.one * (tapped * 2f % 1f < 0.5f ? 0.8f : 1f);
		if (tapped >= tapTime)
		{
			transform.localScale = Vector3.one;
			isDone = true;
		}
	}
}
