/*
 * Runs a round-based bubble game: a 3-2-1 countdown, then each round clears old bubbles, shows a
 * round panel after a failed round until it is hidden, plays the target item's sound, and spawns
 * one bubble per slot in spawnArea with a random velocity. While plays is below 2, Update is held
 * back by a tutorial. A timer that reaches zero ends the round as a failure, and success or
 * failure plays mascot motions and effects before the base logic runs.
 */
using UnityEngine;
using System.Collections;


///////////////////////
//     Bubble Game	 //
///////////////////////

public class BubbleGame : TouchGame {

	public GameTimer timer;

	public GameObject tutorialPrefab;
	TutorialClicker tutorial;
	
	public CanvasGroup roundCanvasGroup;


	public Mascot mascot;

	public ParticleSystem[] particleSystems;
	public UnityEngine.UI.Text countDown;
	public Rect spawnArea;
	public float maxVelocity = 3f;
	bool work;
	Transform correctTransform;

	protected override System.Collections.IEnumerator StartGameRoutine() {
		yield return new WaitForSeconds (0.5f);
		countDown.gameObject.SetActive (true);
		// Shows 3, 2 and 1 for one second each, then hides the text.
		int count = 3;
		while (count > 0) {
			countDown.text = count.ToString ();
			count--;
			yield return new WaitForSeconds (1f);
		}
		countDown.gameObject.SetActive (false);
		StartCoroutine (RoundRoutine ());
	}

	protected override IEnumerator RoundRoutine() {

		// Keeps Update idle until the tutorial spawned in SpawnRoutine reports isDone.
		if (plays < 2) {
			work = false;
		}

		Bubble[] bubbles = GameObject.FindObjectsOfType<Bubble> ();
		foreach (Bubble bubble in bubbles) {
			Destroy (bubble.gameObject);
		}

		// After a failed round, the panel fades in over one second and the round then waits until
		// something deactivates it.
		if (!success) {
			roundCanvasGroup.gameObject.SetActive(true);
			float alpha = 0;
			while (alpha < 1) {
				alpha = Mathf.MoveTowards(alpha, 1, Time.deltaTime);
				roundCanvasGroup.alpha = alpha;
				yield return null;
			}
			
			while (roundCanvasGroup.gameObject.activeSelf) {
				yield return null;
			}

			yield return new WaitForSeconds (0.5f);
		}

		StartCoroutine(SpawnRoutine());
	}

	protected override void OnSuccess () {
		for (int i = 0; i < particleSystems.Length; i++) {
			if (particleSystems[i].GetComponent<AudioSource>() != null) {
				particleSystems[i].GetComponent<AudioSource>().Play();
			}
			particleSystems[i].Stop();
			particleSystems[i].Play();
		}

		// Either celebration motion is picked with equal chance.
		if (Random.Range(0f, 1f) < 0.5f) {
			mascot.PlayMotion("Yay");
		}
		else {
			mascot.PlayMotion("Yay2");
		}
		if (tutorial != null) {
			Destroy(tutorial.gameObject);
		}
		base.OnSuccess();
	}

	protected override void OnFail () {
		mascot.PlayMotion("No");
		if (tutorial != null) {
			Destroy(tutorial.gameObject);
		}
		base.OnFail();
	}

	Vector3 GetSpawnCoord () {
		
		Vector2 current = new Vector3 (spawnArea.x, spawnArea.y);
		Vector2 pivot_0 = new Vector3 (spawnArea.x + spawnArea.width, spawnArea.y);
		Vector2 pivot_1 = new Vector3 (spawnArea.x, spawnArea.y + spawnArea.height);
		
		// Example: a spawnArea at (0, 0) with size (4, 2) and gradients 0.5 and 0.25 gives (2, 0)
		// + (0, 1.5) − (0, 0) = (2, 1.5).
		float widthGrdnt = UnityEngine.Random.Range (0f, 1f);
		float lengthGrdnt = UnityEngine.Random.Range (0f, 1f);
		
		// Both Lerps include the area's corner, so one corner is taken off.
		return Vector3.Lerp (current, pivot_0, widthGrdnt) + Vector3.Lerp (pivot_1, current, lengthGrdnt) - (Vector3)current;
	}
	
	protected override GameObject Spawn (int slotIndex) {
		
		GameObject spawned = (GameObject) Instantiate (prefab, GetSpawnCoord (), Quaternion.identity);
		
		// The bubble whose slot holds the target index is remembered so the tutorial can point at
		// it.
		if (slots [slotIndex] == randomIndex) {
			correctTransform = spawned.transform;
		}
		Bubble bubble = spawned.GetComponent<Bubble>();
		
		bubble.Set (slots [slotIndex], sprites);
		
		Rigidbody2D rb = spawned.GetComponent <Rigidbody2D>();
		// Gives a random direction and a speed of up to maxVelocity.
		rb.velocity = UnityEngine.Random.insideUnitCircle * maxVelocity;

		return spawned;
	}

	void OnDrawGizmos () {
		Gizmos.color = Color.green;
		Vector2 current = new Vector3 (spawnArea.x, spawnArea.y);
		Vector2 pivot_0 = new Vector3 (spawnArea.x + spawnArea.width, spawnArea.y);
		Vector2 pivot_1 = new Vector3 (spawnArea.x + spawnArea.width, spawnArea.y + spawnArea.height);
		Vector2 pivot_2 = new Vector3 (spawnArea.x, spawnArea.y + spawnArea.height);

		Gizmos.DrawLine (current, pivot_0);
		Gizmos.DrawLine (pivot_0, pivot_1);
		Gizmos.DrawLine (pivot_1, pivot_2);
		Gizmos.DrawLine (pivot_2, current);
	}
	
	protected override IEnumerator SpawnRoutine() {
		
		GenerateRandomIndex ();
		
		audioSource.Stop ();
		audioSource.clip = itemSounds[randomIndex];
		audioSource.Play ();
		
		for (int i = 0; i < slots.Length; i ++) {
			Spawn (i);
			// Spawns are staggered by up to 0.5 seconds each, and the timer starts only after
			// every bubble is placed.
			yield return new WaitForSeconds (UnityEngine.Random.Range (0f, 0.5f));
		}
		yield return new WaitForSeconds (0.5f);
		timer.StartCountdown ();

		if (plays < 2) {
			GameObject obj = Instantiate	<GameObject>(tutorialPrefab);
			tutorial = obj.GetComponent<TutorialClicker>();
		}
		// Clearing roundEnd last means Update checks the timer only once spawning is complete.
		roundEnd = false;
	}

	protected override void Update () {
		if (tutorial != null) {
			// While the tutorial exists, work mirrors its isDone flag, and the tutorial follows
			// the correct bubble's position.
			work = tutorial.isDone;
			tutorial.idealPosition = correctTransform.position;
		}
		if (!work) {
			return;
		}

		
		base.Update ();
		if (roundEnd) {
			return;
		}
		  
		// A timer at exactly zero counts as a failed round, and the tutorial is removed just as in
		// OnFail.
		if (timer.timeLeft == 0) {
			mascot.PlayMotion ("No");
			success = false;
			if (tutorial != null) {
				Destroy (tutorial.gameObject);
			}
			EndRound ();		
		}
	}

	protected override void EndRound () {
		base.EndRound ();
		timer.Pause ();
	}
}
