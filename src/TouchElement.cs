/*
 * Extends Touchable with a random animator variant and a random tint applied each frame until
 * touched; the first touch plays the success or fail state.
 */
using UnityEngine;

public class TouchElement : Touchable
{
	public Animator anim;
	public Sprite sprite;
	public string[] animStates;
	public Color[] colors;
	Color color = Color.white;
	public bool isTouched;
	public string successState = string.Empty;
	public string failState = string.Empty;

	protected override void Start ()
	{
		base.Start ();
		// Integer Random.Range excludes 4, so index is 0 to 3.
		anim.SetInteger ("index", Random.Range (0, 4));

		if (colors.Length > 0) {
			color = colors [Random.Range (0, colors.Length)];
		}
	}

	private void LateUpdate ()
	{
		if (touched) {
			return;
		}

		spriteRenderer.color = color;
	}

	public override void Touch (bool success)
	{
		if (touched) {
			return;
		}

		base.Touch (success);
		anim.Play (success ? successState : failState);
	}
}
