/*
 * Moves currentTime from startTime toward endTime at one unit per scaled second, counting down or
 * up, and shows it as a rounded-up number and a fill bar. Without autoStart it sits at endTime, so
 * works stays false until StartCountdown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour 
{
	public Image bar;
	public Text text;

	public bool works {get{ if(pause) return false; return currentTime == endTime ? false : true;}}
	public float timeLeft { get { return (Mathf.Abs(endTime - currentTime)); } }

	public float startTime = 10f;
	public float endTime;

	public bool autoStart;
	private bool pause;

	public bool invertFill;

	private float currentTime;

	void Awake()
	{
		if (autoStart)
			currentTime = startTime;
		else
			currentTime = endTime;
	}

	private void SetText()
	{
		if (text == null)
			return;

		text.text = Mathf.CeilToInt(currentTime).ToString();
	}

	private void SetBar()
	{
		if (bar == null)
			return;

		// Divides by the larger bound; with start 10, end 0 and current 4 the fill is 0.4, or 0.6
		// when inverted.
		if (startTime > endTime)
			bar.fillAmount = currentTime / startTime;
		else
			bar.fillAmount = currentTime / endTime;

		if (invertFill)
			bar.fillAmount = 1f - bar.fillAmount;
	}

	public void StartCountdown()
	{
		currentTime = startTime;
		pause = false;
	}

	public void StartCountdown(float start, float end)
	{
		startTime = start;
		endTime = end;
		StartCountdown ();
	}

	public void Pause()
	{
		pause = true;
	}

	public void Resume()
	{
		pause = false;
	}

	void Update () 
	{
		if (pause)
			return;
		
		currentTime = Mathf.MoveTowards (currentTime, endTime, Time.deltaTime);
		SetText ();
		SetBar ();
	}
}
