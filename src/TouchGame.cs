using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A game of rounds: each round fills the slots with different items of the set and names one of
/// them, randomIndex. A tap on a Touchable is judged against it; a right tap ends the round, and
/// the next one starts roundDelay seconds later.
/// </summary>
public abstract class TouchGame : MonoBehaviour
{
	public GameObject prefab;
	public int[] slots = new int[3];
	public Sprite[] sprites;
	public AudioClip[] itemSounds;
	public float roundDelay = 2f;
	protected AudioSource audioSource;
	protected int randomIndex;
	protected int plays;
	protected bool success = true;
	protected bool roundEnd = true;

	protected virtual void Start ()
	{
		audioSource = GetComponent<AudioSource> ();
		StartCoroutine (StartGameRoutine ());
	}

	protected virtual IEnumerator StartGameRoutine ()
	{
		StartCoroutine (RoundRoutine ());
		yield break;
	}

	/// <summary>
	/// Clears what the last round left and spawns the next.
	/// </summary>
	protected virtual IEnumerator RoundRoutine ()
	{
		foreach (Touchable touchable in FindObjectsOfType<Touchable> ())
			Destroy (touchable.gameObject);
		StartCoroutine (SpawnRoutine ());
		yield break;
	}

	protected abstract IEnumerator SpawnRoutine ();

	protected abstract GameObject Spawn (int slotIndex);

	/// <summary>
	/// Puts a different item of the set in each slot and picks the one to find among them.
	/// </summary>
	protected void GenerateRandomIndex ()
	{
		List<int> free = new List<int> ();
		for (int i = 0; i < sprites.Length; i++)
			free.Add (i);

		for (int i = 0; i < slots.Length; i++)
		{
			int pick = Random.Range (0, free.Count);
			slots [i] = free [pick];
			free.RemoveAt (pick);
		}
		randomIndex = slots [Random.Range (0, slots.Length)];
	}

	protected virtual void Update ()
	{
		if (roundEnd || !Input.GetMouseButtonDown (0))
			return;

		RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
		Touchable touchable = hit ? hit.transform.GetComponent<Touchable> () : null;
		if (touchable == null || touchable.touched)
			return;

		bool right = touchable.index == randomIndex;
		touchable.Touch (right);
		if (right)
			OnSuccess ();
		else
			OnFail ();
	}

	protected virtual void OnSuccess ()
	{
		success = true;
		EndRound ();
	}

	/// <summary>
	/// A wrong tap leaves the round running.
	/// </summary>
	protected virtual void OnFail ()
	{
	}

	protected virtual void EndRound ()
	{
		roundEnd = true;
		plays++;
		StartCoroutine (NextRoundRoutine ());
	}

	private IEnumerator NextRoundRoutine ()
	{
		yield return new WaitForSeconds (roundDelay);
		StartCoroutine (RoundRoutine ());
	}
}
