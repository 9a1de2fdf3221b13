/*
 * Memory card view: a click forwards its index to the table, and the table drives flips, each of
 * which restarts the flip animation, plays a sound and swaps the sprite after 0.2 seconds.
 * Enabling resets it face down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MemoryCard : MonoBehaviour {

	public int index;
	public Sprite front;
	public Sprite back;

	public MemoryTable table;

	Image img;
	AudioSource source;
	public AudioClip flipUp;
	public AudioClip flipDown;

	Animator anim;

	public void Click()
	{
		table.ClickCard(index);
	}

	public void OnEnable()
	{
		source = GetComponent<AudioSource>();
		img = GetComponent<Image>();
		img.sprite = back;
		anim = GetComponent<Animator>();
		anim.Play("appear");
	}

	public void FlipUp()
	{
		anim.Play("flip", 0, 0f);
		source.Stop();
		source.clip = flipUp;
		source.Play();
		StartCoroutine(FlipUpRoutine());
	}

	IEnumerator FlipUpRoutine()
	{
		yield return new WaitForSeconds(0.2f);
		img.sprite = front;
	}

	public void FlipDown()
	{
		anim.Play("flip", 0, 0f);
		source.Stop();
		source.clip = flipDown;
		source.Play();
		StartCoroutine(FlipDownRoutine());
	}

	IEnumerator FlipDownRoutine()
	{
		yield return new WaitForSeconds(0.2f);
		img.sprite = back;
	}

	public void Clear()
	{
		// Plays the matched animation; the sprite stays as it is.
		anim.Play("correct", 0, 0f);
	}
}
