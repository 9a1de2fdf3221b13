/*
 * Shows one card at a time: each card supplies a background sprite and a scene prefab, and
 * spawning a card destroys the previous scene instance. NextScene and PrevScene wrap the index
 * across cards; OpenScene jumps to a given card and fades the canvas group out, while OpenMenu
 * fades it back in and destroys the scene. The static canClick is cleared during the menu fade-in
 * and set again when either fade ends.
 */
using UnityEngine;
using System.Collections;

public class FlashGame : MonoBehaviour
{
	public SpriteRenderer backgroundRenderer;
	public CanvasGroup canvasGroup;
	private GameObject currentScene;
	public FlashCard[] cards;
	private int currentCard;
	public static bool canClick = true;

	private void Start ()
	{
	}

	private void Update ()
	{
	}

	public void NextScene ()
	{
		currentCard ++;

		if (currentCard >= cards.Length) {
			currentCard = 0;
		}

		SpawnScene (cards [currentCard]);
	}

	public void PrevScene ()
	{
		currentCard --;

		if (currentCard < 0) {
			currentCard = cards.Length-1;
		}

		SpawnScene (cards [currentCard]);
	}

	public void OpenScene (FlashCard card)
	{
		for (int i = 0; i < cards.Length; i++) {
			if (card == cards [i]) {
				currentCard = i;
				break;
			}
		}

		SpawnScene (card);
		StartCoroutine (SceneRoutine ());
	}

	void SpawnScene (FlashCard card)
	{
		backgroundRenderer.sprite = card.background;

		if (currentScene != null) {
			Destroy (currentScene);
		}

		currentScene = Instantiate (card.scene);
	}

	IEnumerator SceneRoutine ()
	{
		float alpha = 1;

		while (alpha > 0) {
			// Fading at 2 per second takes about half a second to go from 1 to 0.
			alpha = Mathf.MoveTowards (alpha, 0, Time.deltaTime * 2);
			canvasGroup.alpha = alpha;
			yield return null;
		}

		canvasGroup.gameObject.SetActive (false);
		canClick = true;
	}

	public void OpenMenu ()
	{
		StartCoroutine (MenuRoutine ());
	}

	IEnumerator MenuRoutine ()
	{
		canClick = false;
		canvasGroup.gameObject.SetActive (true);
		float alpha = 0;

		while (alpha < 1) {
			alpha = Mathf.MoveTowards (alpha, 1, Time.deltaTime * 2);
			canvasGroup.alpha = alpha;
			yield return null;
		}

		Destroy (currentScene);
		canClick = true;
	}
}
