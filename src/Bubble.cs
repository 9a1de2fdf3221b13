/*
 * A touchable bubble that fades and grows in over half a second at a random size, drifts under
 * physics, and bounces off colliders using the velocity saved in FixedUpdate. Touch acts only once
 * per bubble: it takes the bubble out of physics, hides its own sprite, and plays a correct or
 * incorrect animation on spriteRenderer before destroying the object.
 */
using UnityEngine;
using System.Collections;
using System;


////////////////////
//     Bubble     //
////////////////////

public class Bubble : Touchable {

	CircleCollider2D circle;
	Rigidbody2D rb;
	public AnimationCurve scaleCurve;
	public AnimationCurve alphaCurve;
	public float minScale = 0.5f, maxScale = 1.0f;


	Vector2 lastVelocity = Vector2.zero;


	protected override void Start () {
		base.Start ();
		rb = GetComponent<Rigidbody2D>();
		circle = GetComponent<CircleCollider2D>();
		StartCoroutine (Appear());
	}
	
	IEnumerator Appear () {
		float percent = 0f;
		// Chosen once per bubble; the scale curve is multiplied by it during the fade, and it is
		// the final size.
		float idealScale = UnityEngine.Random.Range (minScale, maxScale);
		SpriteRenderer spr = GetComponent<SpriteRenderer>();
		while (percent < 1f) {
			// A rate of 2 per second makes the fade last about 0.5 seconds.
			percent = Mathf.MoveTowards (percent, 1f, Time.deltaTime * 2f);
			spr.color = new Color (1f, 1f, 1f, alphaCurve.Evaluate (percent));
			// Only the alpha is copied to spriteRenderer, so its tint is kept.
			Color col = spriteRenderer.color;
			col.a = spr.color.a;
			spriteRenderer.color = col;
			transform.localScale = Vector3.one * scaleCurve.Evaluate (percent) * idealScale;
			yield return null;
		}
		spr.color = Color.white;

		// The three-argument Color constructor sets alpha to 1, so this keeps the tint and makes
		// it fully opaque.
		spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b);
		transform.localScale = Vector3.one * idealScale;
	}

	public  override void Touch (bool success) {

		if (touched) {
			return;
		}
		base.Touch (success);
		touched = true;
		circle.enabled = false;
		rb.isKinematic = true;
		SpriteRenderer spr = GetComponent<SpriteRenderer>();
		spr.enabled = false;
		if (success) {
			StartCoroutine (CorrectRoutine());
		} else {
			StartCoroutine (IncorrectRoutine());
		}
	}

	IEnumerator CorrectRoutine () {
		float percent = 0f;
		Color fromColor = spriteRenderer.color;
		while (percent < 1f) {
			percent = Mathf.MoveTowards (percent, 1f, Time.deltaTime * 2f);
			// Color.Lerp clamps t, so with percent * 4 the color reaches its target at percent
			// 0.25, about 0.125 seconds in, while the rise to 1 unit takes the full 0.5 seconds.
			spriteRenderer.color = Color.Lerp (fromColor, correctColor, percent * 4f);
			spriteRenderer.transform.localPosition = Vector3.up * percent;
			yield return null;
		}
		yield return new WaitForSeconds (1f);
		Destroy (gameObject);
	}

	IEnumerator IncorrectRoutine () {
		float percent = 0f;
		Color fromColor = spriteRenderer.color;
		while (percent < 1f) {
			percent = Mathf.MoveTowards (percent, 1f, Time.deltaTime * 2f);
			spriteRenderer.color = Color.Lerp (fromColor, incorrectColor, percent * 4f);
			spriteRenderer.transform.localPosition = Vector3.down * 0.5f * percent;
			yield return null;
		}
		yield return new WaitForSeconds (1f);
		Destroy (gameObject);
	}

	void FixedUpdate () {
		// Saved every physics step so the bounce reflects the velocity from before the impact, not
		// the one after contact.
		lastVelocity = rb.velocity;
	}

	// Bounces off colliders that have no rigidbody
	void OnCollisionEnter2D (Collision2D col) {
		if (col.transform.GetComponent<Rigidbody2D>() != null) {
			return;
		}

		// Summing the contact normals and then normalizing gives their average direction when
		// there are several contacts.
		Vector2 normal = Vector2.zero;
		for (int i = 0; i < col.contacts.Length; i++) {
			normal += col.contacts [i].normal;
		}
		normal.Normalize ();
	
		Vector2 newDirection = Vector2.Reflect (lastVelocity, normal).normalized;
		// Example: lastVelocity (2, 0) against normal (-1, 0) reflects to direction (-1, 0) at
		// speed 2 × 1.5 = 3, giving (-3, 0); a speed of 2.5 would give 3.75, which is clamped to
		// 3.
		rb.velocity = lastVelocity.magnitude * newDirection * 1.5f;
		rb.velocity = Vector2.ClampMagnitude (rb.velocity, 3f);
	}
}
