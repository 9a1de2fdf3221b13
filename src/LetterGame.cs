/*
 * Runs a round where touch elements spawn one by one at anchors and a sound names the one to find.
 * After spawning, the target sound plays and roundEnd is cleared; while plays is below 2 a
 * tutorial is also spawned and kept pointed at the correct element. Update does nothing while work
 * is false, and work is only refreshed from the tutorial's isDone while a tutorial exists. Success
 * and failure play particles or mascot motions and remove the tutorial before the base handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LetterGame : TouchGame
{
	public Mascot mascot;
	public GameObject tutorialPrefab;
	private TutorialClicker tutorial;
	public float maxSpawnOffset = 3;
	public ParticleSystem[] particleSystems;
	public Transform[] spawnAnchors;
	public GameObject skipButton;
	public GameTimer timer;
	bool work;
	Transform correctTransform;

	protected override void OnSuccess ()
	{
		// Stop then Play restarts each burst even if it is still running.
		for (int i = 0; i < particleSystems.Length; i++) {
			particleSystems [i].Stop ();
			particleSystems [i].Play ();
		}
		mascot.PlayMotion ("Yay");

		if (tutorial != null) {
			Destroy (tutorial.gameObject);
		}

		base.OnSuccess ();
	}

	protected override void OnFail ()
	{
		mascot.PlayMotion ("No");

		if (tutorial != null) {
			Destroy (tutorial.gameObject);
		}

		base.OnFail ();
	}

	/// <summary>
	/// Ignored once the round has ended. Otherwise it removes the tutorial hand, starts the timer,
	/// removes every Touchable in the scene, and ends the round.
	/// </summary>
	public void Skip ()
	{
		if (roundEnd) {
			return;
		}

		if (tutorial != null) {
			Destroy (tutorial.gameObject);
		}

		timer.gameObject.SetActive (true);
		timer.StartCountdown ();
		Touchable[] touchables = FindObjectsOfType<Touchable> ();
		for (int i = 0; i < touchables.Length; i++) {
			Destroy (touchables [i].gameObject);
		}
		EndRound ();
	}

	protected override void Update ()
	{
		if (tutorial != null) {
			work = tutorial.isDone;
			tutorial.idealPosition = correctTransform.position;
		}
		if (!work) {
			return;
		}
		base.Update ();

		if (roundEnd) {
			skipButton.SetActive (false);
		} else {
			skipButton.SetActive (true);
		}
	}

	protected override GameObject Spawn (int slotIndex)
	{
		// The offset is uniform within plus or minus half of maxSpawnOffset; the default 3 gives
		// -1.5 to 1.5 units along y.
		GameObject obj = (GameObject)Instantiate (prefab, spawnAnchors [slotIndex].position + Vector3.up * Random.Range (-maxSpawnOffset / 2, maxSpawnOffset / 2), Quaternion.identity);

		// Tracks the element whose slot value equals randomIndex, so the tutorial pointer can
		// follow it.
		if (slots [slotIndex] == randomIndex) {
			correctTransform = obj.transform;
		}

		TouchElement element = obj.GetComponent<TouchElement>();

		element.Set (slots[slotIndex],sprites);

		return obj;
	}

	protected override IEnumerator SpawnRoutine ()
	{
		timer.gameObject.SetActive (false);
		GenerateRandomIndex ();

		for (int i = 0; i < slots.Length; i++) {
			Spawn (i);
			yield return new WaitForSeconds (0.2f);
		}

		yield return new WaitForSeconds (0.5f);

		audioSource.Stop ();
		audioSource.clip = itemSounds [randomIndex];
		audioSource.Play ();
		roundEnd = false;

		if (plays < 2) {
			GameObject obj = Instantiate (tutorialPrefab);
			tutorial = obj.GetComponent<TutorialClicker>();
		}
	}
}
