using UnityEngine;

/// <summary>
/// Something to tap in a TouchGame. It shows item index of the game's sprites, and a tap tints it
/// the right or the wrong colour.
/// </summary>
public class Touchable : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;
	public Color correctColor = Color.green;
	public Color incorrectColor = Color.red;
	public bool touched;
	public int index;

	protected virtual void Start ()
	{
	}

	public void Set (int index, Sprite[] sprites)
	{
		this.index = index;
		spriteRenderer.sprite = sprites [index];
	}

	public virtual void Touch (bool success)
	{
		touched = true;
		spriteRenderer.color = success ? correctColor : incorrectColor;
	}
}
