/*
 * Cycles through tracer prefabs, keeping one instance alive at a time, and shows the end effect
 * and again button once it finishes. Next and Previous wrap around the list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TraceGame : MonoBehaviour {

	public GameObject[] tracers;
	public GameObject endEffect;
	public GameObject againButton;

	AudioSource source;

	int plays;

	int currentTracer = 0;

	// Use this for initialization
	public void Start()
	{
		SpawnTracer();
		source = GetComponent<AudioSource>();
	}

	void SpawnTracer()
	{
		if (tracer != null) Destroy(tracer.gameObject);

		tracer = Instantiate(tracers[currentTracer]).GetComponent<Tracer>();

		// plays counts finished tracers, so the first two spawns show the tutorial.
		if (plays < 2) tracer.showTutorial = true;

		againButton.SetActive(false);
		endEffect.SetActive(false);
		// Clearing done lets Update watch the new instance.
		done = false;
	}

	Tracer tracer;

	bool done = false;

	private void Update()
	{
		if (done) return;

		if (tracer.isDone)
		{
			endEffect.SetActive(true);
			againButton.SetActive(true);
			plays++;

			done = true;
		}
	}

	public void Again()
	{
		SpawnTracer();
	}

	public void Next()
	{
		currentTracer++;
		if (currentTracer >= tracers.Length) currentTracer = 0;

		SpawnTracer();
	}

	public void Previous()
	{
		currentTracer--;

		if (currentTracer < 0) currentTracer = tracers.Length - 1;

		SpawnTracer();
	}

}
