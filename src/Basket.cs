/*
 * Offers random food items at the start of each spline and, when one is picked, slides it along
 * its spline and hands it to the game, allowing two picks per round. SpawnFood builds a round: it
 * destroys the unpicked items and fills every spline with a distinct prefab not already picked.
 * Food clicks reach AddFood, which runs AddRoutine one at a time; Restart discards the picks and
 * spawns afresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dreamteck.Splines;

public class Basket : MonoBehaviour
{
	public PicnicGame game;
	public GameObject[] foodPrefabs;
	public SplineComputer[] splines;

	Vector3[] positions;

	bool addingFood = false;
	int added;

	Food[] spawnedFood = new Food[0];
	List<Food> selectedFood = new List<Food>();

	void Update () {

	}

	public void AddFood(int index)
	{
		if (addingFood) return;
		// Caps a round at two picks; SpawnFood resets the count.
		if (added >= 2) return;

		StartCoroutine(AddRoutine(index));
	}

	IEnumerator AddRoutine(int index)
	{
		addingFood = true;

		float percent = 0f;

		// Finds the slot holding the clicked prefab index; if none matches, slot 0 is used.
		int spawnIndex = 0;
		for (int i = 0; i < spawnedFood.Length; i++)
		{
			if (spawnedFood[i].index == index)
			{
				spawnIndex = i;
				break;
			}
		}

		// Progress rises at one unit per second, so the move along the slot's spline takes about
		// one second.
		while (percent < 1f)
		{
			percent = Mathf.MoveTowards(percent, 1f, Time.deltaTime);
			spawnedFood[spawnIndex].transform.position = splines[spawnIndex].EvaluatePosition(percent, null);
			yield return null;
		}

		game.AddFood(spawnedFood[spawnIndex]);
		selectedFood.Add(spawnedFood[spawnIndex]);

		added++;
		addingFood = false;
	}

	public void SpawnFood()
	{
		added = 0;
		positions = new Vector3[splines.Length];

		for (int i = 0; i < splines.Length; i++)
		{
			positions[i] = splines[i].EvaluatePosition(0.0, null);
		}

		for (int i = 0; i < spawnedFood.Length; i++)
		{
			bool selected = false;
			for (int j = 0; j < selectedFood.Count; j++)
			{
				if (selectedFood[j].index == spawnedFood[i].index)
				{
					selected = true;
					break;
				}
			}

			if (!selected)
			{
				Destroy(spawnedFood[i].gameObject);
			}
		}

		spawnedFood = new Food[splines.Length];

		// Prefab indices already picked are left out, so each spline gets a prefab not in the
		// selection.
		List<int> availableFoodIndices = new List<int>();

		for (int i = 0; i < foodPrefabs.Length; i++)
		{
			bool skip = false;
			for (int j = 0; j < selectedFood.Count; j++)
			{
				if (selectedFood[j].index == i)
				{
					skip = true;
					break;
				}
			}

			if (skip) continue;

			for (int j = 0; j < spawnedFood.Length; j++)
			{
				if (spawnedFood[j] == null) continue;
				if (spawnedFood[j].index == i)
				{
					skip = true;
					break;
				}
			}

			if (skip) continue;
			availableFoodIndices.Add(i);
		}

		for (int i = 0; i < splines.Length; i++)
		{
			// Each pick is removed from the list, so no two splines share a prefab; the list must
			// hold at least as many entries as there are splines.
			int randFoodIndex = Random.Range(0, availableFoodIndices.Count);
			GameObject spawnedFoodObj = (GameObject)Instantiate(foodPrefabs[availableFoodIndices[randFoodIndex]], positions[i], Quaternion.identity);
			spawnedFood[i] = spawnedFoodObj.GetComponent<Food>();
			spawnedFood[i].index = availableFoodIndices[randFoodIndex];
			spawnedFood[i].draggable = false;
			spawnedFood[i].basket = this;
			availableFoodIndices.RemoveAt(randFoodIndex);
		}
	}

	public void Restart()
	{
		for (int i = 0; i < selectedFood.Count; i++)
		{
			Destroy(selectedFood[i].gameObject);
		}

		selectedFood.Clear();

		SpawnFood();
	}

	private void OnEnable()
	{
		for (int i = 0; i < spawnedFood.Length; i++)
		{
			spawnedFood[i].enabled = true;
		}
	}
}
