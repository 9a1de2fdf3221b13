/*
 * Switches between three memory board sizes and watches the active board for completion, then
 * plays a random end clip and shows the end effect and the new-game prompt once. It also shows the
 * active board's turn count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class MemoryGame : MonoBehaviour {

	public GameObject twobytwo;
	public GameObject fourbyfour;
	public GameObject sixbysix;

	public GameObject endEffect;

	public AudioClip[] end;

	bool isDone;

	MemoryTable table;

	AudioSource source;

	public Animator newGameAnim;

	// Use this for initialization
	void Start ()
	{
		source = GetComponent<AudioSource>();
		SetTwoByTwo();
	}

	public void SetTwoByTwo()
	{
		// An already-active board is restarted directly because SetActive(true) would not re-run
		// its OnEnable; an inactive one restarts on enabling.
		if (twobytwo.activeSelf) twobytwo.GetComponent<MemoryTable>().Restart();
		twobytwo.SetActive(true);
		fourbyfour.SetActive(false);
		sixbysix.SetActive(false);
		// Hides the new-game prompt only if it was shown.
		if (isDone) newGameAnim.Play("newgame_hide");
		isDone = false;
		table = twobytwo.GetComponent<MemoryTable>();
	}

	public void SetFourByFour()
	{
		if (fourbyfour.activeSelf) fourbyfour.GetComponent<MemoryTable>().Restart();
		twobytwo.SetActive(false);
		fourbyfour.SetActive(true);
		sixbysix.SetActive(false);
		if (isDone) newGameAnim.Play("newgame_hide");
		isDone = false;
		table = fourbyfour.GetComponent<MemoryTable>();
	}

	public void SetSixBySix()
	{
		if (sixbysix.activeSelf) sixbysix.GetComponent<MemoryTable>().Restart();
		twobytwo.SetActive(false);
		fourbyfour.SetActive(false);
		sixbysix.SetActive(true);
		if (isDone) newGameAnim.Play("newgame_hide");
		isDone = false;
		table = sixbysix.GetComponent<MemoryTable>();
	}

	public Text turnText;

	// Update is called once per frame
	void Update () {
		if (isDone) return;

		// isDone latches so the end sound and prompt fire once per game.
		if (table.isDone)
		{
			source.Stop();
			source.clip = end[Random.Range(0, end.Length)];
			source.Play();

			isDone = true;

			endEffect.SetActive(true);
			newGameAnim.Play("newgame_enlarge");
		}

		turnText.text = "Turns " + table.turns;
	}


}
