/*
 * Takes any Food entering its trigger: tells the game, hides the item and plays the mascot's eat
 * motion.
 */
using UnityEngine;

public class Feed : MonoBehaviour {

	public PicnicGame game;
	public Mascot mascot;

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.GetComponent<Food>() != null)
		{
			game.TakeFood(col.GetComponent<Food>());
			col.gameObject.SetActive(false);
			mascot.PlayMotion("Eat");
		}
	}
}
