/*
 * Runs a sequence of traces in order, enabling the first unfinished one, giving it a tutorial hand
 * for a short window, and playing a random success sound as each completes; done is set when none
 * remain.
 */
using UnityEngine;

public class Tracer : MonoBehaviour {

	public Trace[] traces;
	public AudioClip[] successSounds;
	AudioSource source;

	public bool showTutorial;

	int currentPath;

	public bool isDone { get { return done; } }
	bool done = false;

	float tutorialTimer;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < traces.Length; i++) traces[i].gameObject.SetActive(false);

		source = GetComponent<AudioSource>();

		Restart();
		GetPath();
	}

	void GetPath()
	{
		// Scans from the current trace; reaching the last index without finding an unfinished one
		// marks the tracer done.
		for (int i = currentPath; i < traces.Length; i++)
		{
			if (!traces[i].isDone)
			{
				currentPath = i;
				traces[i].gameObject.SetActive(true);
				if (showTutorial)
				{
					if (traces[i].isDot)
					{
						// Tutorial window: two seconds for dots, four for paths.
						tutorialTimer = Time.time + 2f;
					}
					else
					{
						tutorialTimer = Time.time + 4f;
					}
				}
				break;
			}

			if (i == traces.Length - 1)
			{
				done = true;
			}
		}
	}

	void Restart()
	{
		currentPath = 0;
		done = false;
		for (int i = 0; i < traces.Length; i++)
		{
			traces[i].Restart();
		}
	}

	// Update is called once per frame
	void Update () {
		if (done) return;

		if (tutorialTimer > Time.time)
		{
			traces[currentPath].showTutorial = true;
		}
		else
		{
			traces[currentPath].showTutorial = false;
		}

		if (traces[currentPath].isDone)
		{
			GetPath();
			source.clip = successSounds[Random.Range(0, successSounds.Length)];
			source.Play();
		}
	}
}
