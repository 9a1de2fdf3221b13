/*
 * Keeps one puzzle board instance, replacing it on Spawn with the prefab at currentPuzzle; Next
 * and Prev wrap the index across the array. The again button is shown each frame exactly while the
 * current board reports done.
 */
using UnityEngine;

public class PuzzleGame : MonoBehaviour
{
	public GameObject againButton;
	public GameObject[] puzzles;
	public int currentPuzzle;
	private PuzzleBoard current;

	public void Spawn ()
	{
		if (current != null) {
			Destroy (current.gameObject);
		}

		againButton.SetActive (false);
		GameObject obj = Instantiate (puzzles [currentPuzzle]);
		current = obj.GetComponent<PuzzleBoard> ();

	}

	public void Next ()
	{
		currentPuzzle ++;

		if (currentPuzzle >= puzzles.Length) {
			currentPuzzle = 0;
		}

		Spawn ();
	}

	public void Prev ()
	{
		currentPuzzle --;

		if (currentPuzzle < 0) {
			currentPuzzle = puzzles.Length-1;
		}

		Spawn ();
	}

	private void Start ()
	{
		Spawn ();
	}

	private void Update ()
	{
		if (current.isDone) {
			againButton.SetActive (true);
		} else {
			againButton.SetActive (false);
		}
	}
}
