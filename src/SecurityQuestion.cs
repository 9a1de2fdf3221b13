using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A sum for a parent to answer before a protected action. Only the right answer counts; any other
/// closes the window unanswered.
/// </summary>
public class SecurityQuestion : UIWindow
{
	private static SecurityQuestion instance;
	public Text questionText;
	public Text[] answerTexts;
	private int rightAnswer;
	private bool answered;

	private void Awake ()
	{
		instance = this;
	}

	public static void Open ()
	{
		instance.Ask ();
	}

	public static bool IsOpen ()
	{
		return instance.window.activeSelf;
	}

	public static bool IsAnswered ()
	{
		return instance.answered;
	}

	public static void Close ()
	{
		instance.CloseWindow ();
	}

	private void Ask ()
	{
		int a = Random.Range (11, 20);
		int b = Random.Range (11, 20);
		questionText.text = a + " + " + b + " = ?";
		rightAnswer = Random.Range (0, answerTexts.Length);

		// The wrong answers lie 3 apart around the right one.
		for (int i = 0; i < answerTexts.Length; i++)
			answerTexts [i].text = (a + b + (i - rightAnswer) * 3).ToString ();

		answered = false;
		OpenWindow ();
	}

	public void Answer (int index)
	{
		answered = index == rightAnswer;
		CloseWindow ();
	}
}
