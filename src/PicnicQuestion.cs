/*
 * Handles one question's clicks. On start, when randomizePosition is set, each correct choice
 * swaps positions with a random child choice. A mouse press is raycast at its world point; in
 * single mode the hit PicnicChoice is judged at once, in multi mode distinct picks are collected
 * with a marker each and judged when their count reaches correctChoices.Length. A right answer
 * sets done, ending input, and tells the game; a wrong one starts a half-second cooldown and tells
 * the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class PicnicQuestion : MonoBehaviour
{
	public string description = string.Empty;
	public AudioClip sound;
	public PicnicChoice correctChoice;
	[HideInInspector]public PicnicGame game;
	private PicnicChoice[] choices;
	private Animator anim;
	public bool randomizePosition = true;
	private float cooldown;
	private bool done;
	public bool isMultiChoice;
	public PicnicChoice[] correctChoices;
	private List<PicnicChoice> chosen = new List<PicnicChoice>();
	public GameObject selector;
	private List<GameObject> selectors = new List<GameObject>();

	private void Start ()
	{
		anim = GetComponent<Animator>();

		if (randomizePosition) {
			choices = GetComponentsInChildren<PicnicChoice>();

			if (isMultiChoice) {
				for (int i = 0; i < correctChoices.Length; i++) {
					// Positions are only exchanged, so the set of occupied spots stays the same; a
					// slot may hold the choice itself or another correct one.
					int slot = Random.Range(0,choices.Length);
					Vector3 temp = correctChoices[i].transform.position;
					correctChoices[i].transform.position = choices[slot].transform.position;
					choices[slot].transform.position = temp;
				}
			} else {
				int slot = Random.Range(0,choices.Length);
				Vector3 temp = correctChoice.transform.position;
				correctChoice.transform.position = choices[slot].transform.position;
				choices[slot].transform.position = temp;
			}
		}
	}

	private void Update ()
	{
		if (done) {
			return;
		}

		// cooldown is an absolute time; clicks are ignored until Time.time reaches it.
		if (cooldown > Time.time) {
			return;
		}

		if (Input.GetMouseButtonDown(0)) {
			Vector2 screenPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			// A zero direction makes the cast a point test at the clicked spot.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (screenPos), Vector2.zero);

			if (hit) {
				PicnicChoice choice =  hit.transform.GetComponent<PicnicChoice>();

				if (choice == null) {
					return;
				}

				if (isMultiChoice) {

					if (chosen.Count >= correctChoices.Length) {
						return;
					}

					// Already picked choices are ignored, so repeat clicks never fill the count.
					for (int i = 0; i < chosen.Count; i++) {
						if (chosen [i] == choice) {
							return;
						}
					}

					chosen.Add (choice);
					GameObject sel = (GameObject) Instantiate (selector, choice.transform.position, Quaternion.identity);
					// Parented to the question, so markers go when the question object is
					// destroyed.
					sel.transform.parent = transform;
					selectors.Add (sel);

					// Judged once as many are picked as there are correct choices. It is correct
					// only if every entry of correctChoices is among the picks; otherwise the picks
					// and their markers are cleared.
					if (chosen.Count >= correctChoices.Length) {
						bool final = true;

						for (int i = 0; i < correctChoices.Length; i++) {
							bool result = false;
							for (int j = 0; j < chosen.Count; j++) {
								if (chosen [j] == correctChoices [i]) {
									result = true;
									break;
								}
							}
							if (!result) {
								final = false;
								break;
							}
						}

						// Example: with correctChoices A and B, picking A then C judges on the
						// second pick, fails and clears both.
						if (final) {
							choice.OnSuccess ();
							done = true;
							anim.Play ("Correct");
							game.OnCorrectAnswer ();
						} else {
							cooldown = Time.time + 0.5f;
							choice.OnFail ();
							for (int i = 0; i < selectors.Count; i++) {
								Destroy (selectors [i]);
							}
							selectors.Clear ();
							chosen.Clear ();
							anim.Play ("Incorrect");
							game.OnIncorrectAnswer ();
						}
					}

				} else {

					bool final = choice == correctChoice;

					if (final) {
						choice.OnSuccess ();
						done = true;
						anim.Play ("Correct");
						game.OnCorrectAnswer ();
					} else {
						cooldown = Time.time + 0.5f;
						choice.OnFail ();
						anim.Play ("Incorrect");
						game.OnIncorrectAnswer ();
					}
				}
			}
		}
	}
}
