/*
 * Randomizes a choice's display on every enable, a text, a number or a sprite depending on which
 * flags are set, and flashes the shown parts green on success or red on failure. Each flash fades
 * to the color in 0.5 seconds, holds 0.5 seconds and fades back to the starting color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PicnicChoice : MonoBehaviour {

	public bool isText;
	public TextMesh textText;
	public string[] texts;

	public bool isNumber;
	public TextMesh numberText;
	public int fromNumber;
	public int toNumber = 10;
	public int excludeNumber = -1;

	public bool isSprite;
	public SpriteRenderer spriteRenderer;
	public Sprite[] sprites;

	private void OnEnable()
	{
		Init();
	}

	void Init()
	{
		if (isText)
		{
			textText.text = texts[Random.Range(0, texts.Length)];
		}

		if (isNumber)
		{
			// Picks from fromNumber to toNumber inclusive, since Random.Range's int upper bound is
			// exclusive.
			int rand = Random.Range(fromNumber, toNumber + 1);
			// A hit on the excluded value steps up by one and wraps to fromNumber past the top:
			// with 0 to 10 excluding 10, a roll of 10 becomes 11 and then 0; excluding 3, a roll
			// of 3 becomes 4.
			if (rand == excludeNumber)
			{
				rand++;
			}

			if (rand > toNumber) rand = fromNumber;

			numberText.text = rand.ToString();
		}

		if (isSprite)
		{
			spriteRenderer.sprite = sprites[Random.Range(0, sprites.Length)];
		}
	}

	public void OnSuccess()
	{
		StartCoroutine(SuccessRoutine());
	}

	IEnumerator SuccessRoutine()
	{
		// Starting colors are read at call time; parts not in use keep white and are never
		// written.
		Color textCol = Color.white;
		Color numberCol = Color.white;
		Color spriteCol = Color.white;
		if (isText) textCol = textText.color;
		if (isNumber) numberCol = numberText.color;
		if (isSprite) spriteCol = spriteRenderer.color;
		float percent = 0f;

		while (percent < 1f)
		{
			// A rate of 2 per second makes each fade take half a second.
			percent = Mathf.MoveTowards(percent, 1f, Time.deltaTime * 2f);
			if (isText) textText.color = Color.Lerp(textCol, Color.green, percent);
			if (isNumber) numberText.color = Color.Lerp(numberCol, Color.green, percent);
			if (isSprite) spriteRenderer.color = Color.Lerp(spriteCol, Color.green, percent);
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		while (percent > 0f)
		{
			percent = Mathf.MoveTowards(percent, 0f, Time.deltaTime * 2f);
			if (isText) textText.color = Color.Lerp(textCol, Color.green, percent);
			if (isNumber) numberText.color = Color.Lerp(numberCol, Color.green, percent);
			if (isSprite) spriteRenderer.color = Color.Lerp(spriteCol, Color.green, percent);
			yield return null;
		}
	}

	IEnumerator FailRoutine()
	{
		// Same timing as SuccessRoutine, with red as the target.
		Color textCol = Color.white;
		Color numberCol = Color.white;
		Color spriteCol = Color.white;
		if (isText) textCol = textText.color;
		if (isNumber) numberCol = numberText.color;
		if (isSprite) spriteCol = spriteRenderer.color;
		float percent = 0f;

		while (percent < 1f)
		{
			percent = Mathf.MoveTowards(percent, 1f, Time.deltaTime * 2f);
			if (isText) textText.color = Color.Lerp(textCol, Color.red, percent);
			if (isNumber) numberText.color = Color.Lerp(numberCol, Color.red, percent);
			if (isSprite) spriteRenderer.color = Color.Lerp(spriteCol, Color.red, percent);
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		while (percent > 0f)
		{
			percent = Mathf.MoveTowards(percent, 0f, Time.deltaTime * 2f);
			if (isText) textText.color = Color.Lerp(textCol, Color.red, percent);
			if (isNumber) numberText.color = Color.Lerp(numberCol, Color.red, percent);
			if (isSprite) spriteRenderer.color = Color.Lerp(spriteCol, Color.red, percent);
			yield return null;
		}
	}

	public void OnFail()
	{
		StartCoroutine(FailRoutine());
	}
}
