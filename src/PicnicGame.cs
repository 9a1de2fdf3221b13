/*
 * Drives a loop of questions, food rounds and feeding. After a mascot exists the camera eases to
 * the game view and a question spawns; each correct answer plays mascot motions and scroll
 * animations, then either spawns another question or, after questionRoundLength answers, starts a
 * food round where two foods are collected through AddFood. After questionRounds food rounds the
 * gathered foods are laid out and the loop waits until TakeFood has removed them all, then
 * restarts the basket and returns to questions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PicnicGame : MonoBehaviour
{
	public GameObject[] characters;
	public Transform characterPos;
	public Text description;
	public GameObject[] questions;
	public Transform startPos;
	public Transform feedPos, foodPos, gamePos;
	public Mascot mascot;
	private PicnicQuestion currentQuestion;
	private int questionNumber;
	private int roundNumber;
	public AnimationCurve curve;
	public Animator[] scrollAnimators;
	public Basket basket;
	public string[] scrollStates;
	public AudioClip successSound, failSound;
	public AudioClip[] correctSounds, wrongSounds;
	public AudioSource announcer;
	public AudioClip pickFoodSound, picnicSounds;
	private AudioSource source;
	public Transform foodSpawn;
	public int questionRoundLength = 3;
	public int questionRounds = 4;
	List<int> chosenFood = new List<int> ();
	List<int> lastQuestions = new List<int> ();
	List<Food> food = new List<Food> ();
	private Food addFood;

	private void Start ()
	{
		source = GetComponent<AudioSource>();
		StartCoroutine (StartGame ());
	}

	IEnumerator StartGame ()
	{
		// Blocks until SelectCharacter has created a mascot.
		while (mascot == null) {
			yield return null;
		}

		float percent = 0;

		while (percent < 1) {
			// Advances 1 per second, so every camera move here takes about one second, eased by
			// curve.
			percent = Mathf.MoveTowards (percent,1,Time.deltaTime*1f);
			Camera.main.transform.position = Vector3.Lerp (startPos.position,gamePos.position,curve.Evaluate(percent));
			yield return null;
		}

		SpawnQuestion ();
	}

	public void SelectCharacter (int index)
	{
		if (mascot != null) {
			Destroy (mascot.gameObject);
		}

		GameObject character = (GameObject) Instantiate (characters [index], characterPos.position, Quaternion.identity);
		character.transform.localScale = characterPos.localScale;
		mascot = character.GetComponent<Mascot> ();
	}

	void SpawnQuestion ()
	{
		if (currentQuestion != null) {
			Destroy (currentQuestion.gameObject);
		}

		int randomInt = Random.Range (0, questions.Length);

		while (true) {
			bool recent = false;
			for (int i = 0; i < lastQuestions.Count; i++) {
				if (randomInt == lastQuestions [i]) {
					recent = true;
					break;
				}
			}

			// Steps forward, wrapping to 0, past any of the last three picks; when there are no
			// more questions than remembered picks the roll is kept. Example: 5 questions, recent
			// 1, 2, 3, roll 2 steps to 3 then settles on 4.
			if (recent && questions.Length > lastQuestions.Count) {
				randomInt ++;
				if (randomInt >= questions.Length) {
					randomInt = 0;
				}
			} else {
				break;
			}
		}

		lastQuestions.Add (randomInt);

		if (lastQuestions.Count > 3) {
			lastQuestions.RemoveAt (0);
		}

		GameObject obj = Instantiate (questions [randomInt]);
		currentQuestion = obj.GetComponent<PicnicQuestion> ();
		currentQuestion.game = this;
		description.text = currentQuestion.description;
	}

	private void Update ()
	{
	}

	public void OnCorrectAnswer ()
	{
		StartCoroutine (CorrectRoutine ());

		source.Stop ();
		source.clip = successSound;
		source.Play ();

		announcer.Stop ();
		announcer.clip = correctSounds [Random.Range (0, correctSounds.Length)];
		announcer.Play ();
	}

	public void OnIncorrectAnswer ()
	{
		mascot.PlayMotion ("No");

		source.Stop ();
		source.clip = failSound;
		source.Play ();

		announcer.Stop ();
		announcer.clip = wrongSounds [Random.Range (0, wrongSounds.Length)];
		announcer.Play ();
	}

	IEnumerator CorrectRoutine ()
	{
		if (Random.Range (0, 1f) < 0.5f) {
			mascot.PlayMotion ("Yay");
		} else {
			mascot.PlayMotion ("Yay2");
		}

		yield return new WaitForSeconds(0.1f);

		while (mascot.IsPlaying ()) {
			yield return null;
		}

		for (int i = 0; i < scrollAnimators.Length; i++) {
			// scrollStates is read in step with scrollAnimators, so it needs at least as many
			// entries.
			scrollAnimators [i].Play (scrollStates [i]);
		}

		mascot.PlayMotion ("Run Side");

		yield return new WaitForSeconds(2);

		mascot.PlayMotion ("Idle");

		questionNumber ++;

		// Example: with questionRoundLength 3, the third correct answer resets the count and
		// starts a food round instead of a question.
		if (questionNumber >= questionRoundLength) {
			questionNumber = 0;
			roundNumber ++;
			StartCoroutine (FoodMode ());
		} else {
			SpawnQuestion ();
		}
	}

	public void AddFood (Food f)
	{
		// Only the latest food is kept until FoodMode takes it on its next frame.
		addFood = f;
	}

	public void TakeFood (Food f)
	{
		// Removes the first matching entry; a food not in the list is ignored.
		for (int i = 0; i < food.Count; i++) {
			if (food [i] == f) {
				food.RemoveAt (i);
				break;
			}
		}
	}

	IEnumerator FoodMode ()
	{
		description.text = string.Empty;
		float percent = 0;
		basket.enabled = true;
		basket.SpawnFood ();

		while (percent < 1) {
			percent = Mathf.MoveTowards (percent,1,Time.deltaTime*1f);
			Camera.main.transform.position = Vector3.Lerp (gamePos.position,foodPos.position,curve.Evaluate(percent));
			yield return null;
		}

		description.text = "Pick 2 foods!";

		source.Stop ();
		source.clip = pickFoodSound;
		source.Play ();

		// Counts from the current size, so foods from earlier rounds don't count toward the two.
		int foodCount = food.Count;

		while (food.Count - foodCount < 2) {
			if (addFood != null) {
				description.text = "Pick 1 more food!";
				food.Add (addFood);
				addFood = null;
			}
			yield return null;
		}

		percent = 0;
		description.text = string.Empty;
		basket.enabled = false;

		yield return new WaitForSeconds (1);

		while (percent < 1) {
			percent = Mathf.MoveTowards (percent,1,Time.deltaTime*1f);
			Camera.main.transform.position = Vector3.Lerp (foodPos.position,gamePos.position,curve.Evaluate(percent));
			yield return null;
		}

		// Example: with questionRounds 4, the fourth food round leads to feeding, since
		// CorrectRoutine increments roundNumber before each food round.
		if (roundNumber >= questionRounds) {
			roundNumber = 0;
			StartCoroutine (FeedMode ());
		} else {
			SpawnQuestion ();
		}
	}

	IEnumerator FeedMode ()
	{
		int col = 0, row = 0;

		for (int i = 0; i < food.Count; i++) {
			// Four foods per row, 2 units apart, each row 1.2 lower; scale is 0.5 on row 0, 0.85
			// on row 1 and 1.2 from row 2 on, as Lerp clamps. Example: the fifth food sits at
			// column 0, row 1.
			food [i].transform.localScale = Vector3.one*Mathf.Lerp (0.5f,1.2f,row/2f);
			food [i].transform.position = foodSpawn.position + foodSpawn.right*col*2 - foodSpawn.up*row*1.2f;
			food [i].anchor = food [i].transform.position;
			food [i].draggable = true;
			food [i].enabled = true;
			col ++;
			if (col > 3) {
				col = 0;
				row ++;
			}
		}

		description.text = string.Empty;
		float percent = 0;

		while (percent < 1) {
			percent = Mathf.MoveTowards (percent,1,Time.deltaTime*1f);
			Camera.main.transform.position = Vector3.Lerp (gamePos.position,feedPos.position,curve.Evaluate(percent));
			yield return null;
		}

		description.text = "Feed Tom and Mia";
		source.Stop ();
		source.clip = picnicSounds;
		source.Play ();

		while (food.Count > 0) {
			yield return null;
		}

		yield return new WaitForSeconds (1);

		percent = 0;

		while (percent < 1) {
			percent = Mathf.MoveTowards (percent,1,Time.deltaTime*1f);
			Camera.main.transform.position = Vector3.Lerp (feedPos.position,gamePos.position,curve.Evaluate(percent));
			yield return null;
		}

		basket.Restart ();
		SpawnQuestion ();
	}
}
