/*
 * Memory board: Restart gathers child cards, shuffles picture pairs, then reveals cards one by
 * one, and ClickCard with CheckRoutine compares two picks after a one-second delay. Matched pairs
 * are marked in correct, turns counts each compared pair, and isDone is set once every card is
 * matched. hold blocks clicks while cards are appearing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MemoryTable : MonoBehaviour {

	public Sprite[] images;
	public Sprite back;

	bool[] correct = new bool[0];

	MemoryCard[] tiles;

	int[] indices = new int[0];
	int cardA = -1;
	int cardB = -1;

	public int turns;

	public AudioClip success;
	public AudioClip fail;

	public AudioClip flipUp;
	public AudioClip flipDown;

	AudioSource source;

	void GenerateIndices()
	{
		List<int> tilesIndices = new List<int>();
		for (int i = 0; i < tiles.Length; i++) tilesIndices.Add(i);

		List<int> imageIndices = new List<int>();
		for (int i = 0; i < images.Length; i++) imageIndices.Add(i);

		indices = new int[tiles.Length];

		// Pairs the first remaining tile with a random other remaining tile. With tiles 0..3:
		// image x goes to 0 and, say, 2, leaving [1,3] for the next image. Removing rand before 0
		// keeps rand's position valid. images needs at least half as many entries as tiles.
		for (int i = 0; i < tiles.Length / 2; i++)
		{
			int rand = Random.Range(0, imageIndices.Count);
			int arrIndex = imageIndices[rand];
			imageIndices.RemoveAt(rand);
			indices[tilesIndices[0]] = arrIndex;
			rand = Random.Range(1, tilesIndices.Count);
			indices[tilesIndices[rand]] = arrIndex;
			tilesIndices.RemoveAt(rand);
			tilesIndices.RemoveAt(0);
		}
	}

	// Use this for initialization
	void OnEnable()
	{
		source = GetComponent<AudioSource>();

		Restart();
	}

	public bool isDone;

	public void Restart()
	{
		isDone = false;

		// A new board drops the old picks and their pending check.
		StopAllCoroutines();
		cardA = cardB = -1;

		// Scales to screen height: at 1100 pixels the board is drawn at 2x.
		transform.localScale = Vector3.one * (Screen.height / 550f);

		Image[] allImgs = GetComponentsInChildren<Image>(true);
		tiles = new MemoryCard[allImgs.Length];

		for (int i = 0; i < allImgs.Length; i++)
		{
			tiles[i] = allImgs[i].GetComponent<MemoryCard>();
			if (tiles[i] == null)
			{
				// Image children without a card get one, using the table's back sprite.
				tiles[i] = allImgs[i].gameObject.AddComponent<MemoryCard>();
				tiles[i].back = back;
			}
			tiles[i].flipUp = flipUp;
			tiles[i].flipDown = flipDown;
		}

		turns = 0;
		correct = new bool[tiles.Length];
		for (int i = 0; i < tiles.Length; i++) tiles[i].gameObject.SetActive(false);
		GenerateIndices();

		StartCoroutine(ShowCards());
	}

	IEnumerator ShowCards()
	{
		hold = true;
		for (int i = 0; i < tiles.Length; i++)
		{
			yield return new WaitForSeconds(0.1f);

			tiles[i].gameObject.SetActive(true);
			tiles[i].index = i;
			tiles[i].table = this;
			tiles[i].front = images[indices[i]];

			Button button = tiles[i].GetComponent<Button>();
			UnityEngine.Events.UnityAction action = new UnityEngine.Events.UnityAction(tiles[i].Click);
			// Removing first keeps restarts from stacking duplicate click handlers.
			button.onClick.RemoveListener(action);
			button.onClick.AddListener(action);
		}

		hold = false;

		yield return new WaitForSeconds(2f);
	}
	bool hold = false;

	public void ClickCard(int index)
	{
		if (hold) return;
		if (isDone) return;
		// Matched cards take no more clicks.
		if (correct[index]) return;

		if (cardA >= 0 && cardB >= 0) return;

		if (index == cardA) return;
		if (index == cardB) return;

		if (cardA < 0)
		{
			cardA = index;
		}
		else if (index != cardA)
		{
			cardB = index;
		}

		tiles[index].FlipUp();

		// Restarts the one-second check on each click, so a single pick just waits and a second
		// pick is compared one second after it.
		StopAllCoroutines();
		StartCoroutine(CheckRoutine());
	}

	IEnumerator CheckRoutine()
	{
		yield return new WaitForSeconds(1f);

		if (cardA < 0 || cardB < 0) yield break;

		if (indices[cardA] == indices[cardB])
		{
			tiles[cardA].Clear();
			tiles[cardB].Clear();
			correct[cardA] = true;
			correct[cardB] = true;

			source.Stop();
			source.clip = success;
			source.Play();
		}
		else
		{
			source.Stop();
			source.clip = fail;
			source.Play();
			tiles[cardA].FlipDown();
			tiles[cardB].FlipDown();
		}

		turns++;
		// Both picks are cleared whatever the outcome, so the next click starts a new pair.
		cardA = cardB = -1;

		bool incorrect = false;
		for (int i = 0; i < correct.Length; i++)
		{
			if (!correct[i])
			{
				incorrect = true;
				break;
			}
		}

		if (!incorrect)
		{
			isDone = true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}


}
