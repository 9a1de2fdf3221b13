/*
 * Tests for the tap games and the mascot read the spoken prompt from the log, tap a right or wrong
 * target and check the printed animation, particle and sound lines. Said takes the prompt from the
 * last "sound say " line, Item finds a touchable whose sprite name matches that prompt or differs
 * from it, and Play.Tap sends a tap at its screen point. Timing checks rely on "wait" commands
 * advancing game time by the given seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TouchGameTests
{
	/// <summary>
	/// First throws InvalidOperationException when nothing matches. With right false, it returns
	/// any object whose sprite name differs from the item.
	/// </summary>
	private static T Item<T> (string item, bool right = true) where T : Touchable
	{
		return Object.FindObjectsOfType<T> ().First (t => (t.spriteRenderer.sprite.name == item) == right);
	}

	private static string Said (string log)
	{
		// The log is split on newlines and the last prompt line is taken. Substring(10) drops the
		// ten characters of "sound say ", so "sound say apple" gives "apple".
		return log.Split ('\n').Last (l => l.StartsWith ("sound say ")).Substring (10);
	}

	[Fact]
	public void BubbleRoundsCountDownSpawnJudgeTapsTimeOutAndTeach ()
	{
		using (Play play = new Play ())
		{
			play.Open ("Games", "Bubbles");
			// Open ends with a 2 s wait, so at 2.4 s the countdown reads 3 and one second later 2.
			play.Do ("wait 0.4");
			Assert.Equal ("3", play.Get<Text> ("CountDown").text);
			play.Do ("wait 1");
			Assert.Equal ("2", play.Get<Text> ("CountDown").text);

			// Each bubble appears inside the spawn area.
			string log = "";
			HashSet<Bubble> seen = new HashSet<Bubble> ();
			Rect area = Play.One<BubbleGame> ().spawnArea;
			// The log steps in 0.02 s slices until four distinct bubbles have been seen. Since
			// seen.Add returns true only on a bubble's first sighting, each bubble is checked
			// once, near its spawn point, against the area widened by 0.1 on every side.
			while (seen.Count < 4)
			{
				log += play.Do ("wait 0.02");
				foreach (Bubble b in Object.FindObjectsOfType<Bubble> ().Where (seen.Add))
					Assert.True (new Rect (area.x - 0.1f, area.y - 0.1f, area.width + 0.2f, area.height + 0.2f).Contains (b.transform.position), b.transform.position.ToString ());
			}
			// The log gathered during spawning is kept, in case the prompt was spoken before this
			// wait.
			string item = Said (log + play.Do ("wait 1.1"));

			// The tutorial hand goes to the right bubble, and taps wait for it.
			TutorialClicker hand = Play.One<TutorialClicker> ();
			// A right tap made while the tutorial hand is moving gives no particles, so taps are
			// ignored until the hand finishes within 0.2 units of the right bubble.
			Assert.DoesNotContain ("particles", play.Tap (Item<Bubble> (item)));
			while (!hand.isDone)
				play.Do ("wait 0.1");
			Assert.True (Vector3.Distance (hand.transform.position, Item<Bubble> (item).transform.position) < 0.2f, hand.transform.position + " " + Item<Bubble> (item).transform.position);

			// A wrong tap makes the mascot sulk and turns that bubble red. A right tap gives
			// confetti, a cheer sound and the Yay motion, then green and a sprite raised to local
			// y 1, to two decimals.
			Bubble wrong = Item<Bubble> (item, false);
			Assert.Contains ("anim Sulk No", play.Tap (wrong));
			Assert.Equal (Color.red, wrong.spriteRenderer.color);
			Bubble right = Item<Bubble> (item);
			log = play.Tap (right);
			Assert.Contains ("particles Confetti", log);
			Assert.Contains ("sound cheer", log);
			Assert.Contains ("anim Cheer Yay", log);
			play.Do ("wait 0.5");
			Assert.Equal (Color.green, right.spriteRenderer.color);
			Assert.Equal (1f, right.spriteRenderer.transform.localPosition.y, 2);

			// In the next round the bubbles bounce off the walls, one that meets a wall at a slant
			// going back from it, until the time runs out; the mascot says no and the round panel
			// holds the next round.
			play.Do ("wait 4");
			// The bubble is placed at x 5.5 moving right and up. Half a second later its x
			// velocity has turned negative while y stays positive.
			Rigidbody2D body = Play.One<Bubble> ().GetComponent<Rigidbody2D> ();
			body.transform.position = new Vector3 (5.5f, 0f, 0f);
			body.velocity = new Vector2 (2f, 1f);
			play.Do ("wait 0.5");
			Assert.True (body.velocity.x < 0f && body.velocity.y > 0f, body.velocity.x + " " + body.velocity.y);
			// Over fifteen 0.5 s steps, every bubble must stay inside |x| < 7 and |y| < 5.
			for (int i = 0; i < 15; i++)
			{
				foreach (Bubble b in Object.FindObjectsOfType<Bubble> ())
					Assert.True (Mathf.Abs (b.transform.position.x) < 7f && Mathf.Abs (b.transform.position.y) < 5f, b.transform.position.ToString ());
				play.Do ("wait 0.5");
			}
			// The round times out with the mascot's No motion and shows RoundPanel. No new prompt
			// comes until Continue is clicked, and the later round has no tutorial hand.
			Assert.Contains ("anim Sulk No", play.Do ("wait 6"));
			Assert.True (play.host.Find ("RoundPanel") != null);
			Assert.DoesNotContain ("sound say", play.Do ("wait 3"));
			Assert.Contains ("sound say", play.Do ("click Continue", "wait 2"));
			Assert.Null (Play.One<TutorialClicker> ());
		}
	}

	[Fact]
	public void LetterRoundsPlaceElementsJudgeTapsAndSkip ()
	{
		using (Play play = new Play ())
		{
			// The prompt is read from the boot log plus one second.
			string item = Said (play.Open ("Games", "Letters") + play.Do ("wait 1"));
			TouchElement[] elements = Object.FindObjectsOfType<TouchElement> ();
			Assert.Equal (3, elements.Length);
			for (int i = 0; i < 3; i++)
			{
				// Checking elements i = 0, 1, 2 at x -4, 0 and 4 depends on the order
				// FindObjectsOfType returns them.
				Assert.Equal ((i - 1) * 4f, elements [i].transform.position.x);
				Assert.InRange (elements [i].transform.position.y, -1.5f, 1.5f);
				Assert.Contains (elements [i].spriteRenderer.color, elements [i].colors);
			}
			// Skip stays hidden until 0.1 s after the tutorial hand finishes.
			Assert.False (play.host.Find ("Skip") != null);
			TutorialClicker hand = Play.One<TutorialClicker> ();
			while (!hand.isDone)
				play.Do ("wait 0.1");
			play.Do ("wait 0.1");
			Assert.True (play.host.Find ("Skip") != null);

			// A wrong tap plays Wrong, makes the mascot sulk and removes the tutorial hand. A
			// right tap plays Correct with stars and a cheer, then hides Skip.
			TouchElement wrong = Item<TouchElement> (item, false);
			string log = play.Tap (wrong);
			Assert.Equal ("Wrong", wrong.anim.currentState);
			Assert.Contains ("anim Sulk No", log);
			Assert.Null (Play.One<TutorialClicker> ());
			log = play.Tap (Item<TouchElement> (item));
			Assert.Equal ("Correct", Item<TouchElement> (item).anim.currentState);
			Assert.Contains ("particles Stars", log);
			Assert.Contains ("anim Cheer Yay", log);
			play.Do ("wait 0.1");
			Assert.False (play.host.Find ("Skip") != null);

			// After 3.5 s a later round may show the hand again, so the test waits for it to
			// finish before Skip is clicked.
			play.Do ("wait 3.5");
			while (Play.One<TutorialClicker> () != null && !Play.One<TutorialClicker> ().isDone)
				play.Do ("wait 0.1");
			// Skip clears the elements and the hand and shows round 2. Within 3.5 s a new prompt
			// and three new elements appear, and NextRound is gone.
			play.Do ("wait 0.1", "click Skip", "wait 0.1");
			Assert.Empty (Object.FindObjectsOfType<TouchElement> ());
			Assert.Null (Play.One<TutorialClicker> ());
			Assert.Equal ("2", play.Get<Text> ("NextRoundText").text);
			Assert.Contains ("sound say", play.Do ("wait 3.5"));
			Assert.Equal (3, Object.FindObjectsOfType<TouchElement> ().Length);
			Assert.Null (play.host.Find ("NextRound"));
		}
	}

	[Fact]
	public void MascotPlaysMotionsQueuesAndSpeaks ()
	{
		using (Play play = new Play ())
		{
			play.Open ("Games", "Bubbles");
			Mascot mascot = Play.One<Mascot> ();
			// Yay logs its animation and sound and activates only the second of five character
			// objects.
			string log = play.Call (() => mascot.PlayMotion ("Yay"));
			Assert.Contains ("anim Cheer Yay", log);
			Assert.Contains ("sound yay", log);
			Assert.Equal (new [] { false, true, false, false, false }, mascot.characterObjects.Select (c => c.activeSelf));
			Assert.True (mascot.IsPlaying ());
			// A motion requested while another plays does not interrupt it, because the animator
			// stays on Yay; playback ends within 1.1 s.
			mascot.PlayMotion ("No");
			Assert.Equal ("Yay", mascot.characterObjects [1].GetComponent<Animator> ().currentState);
			play.Do ("wait 1.1");
			Assert.False (mascot.IsPlaying ());

			// A queue plays No at once and Eat only after 0.5 to 1.1 s.
			Assert.Contains ("anim Sulk No", play.Call (() => mascot.PlayMotionQueue (new [] { "No", "Eat" })));
			Assert.DoesNotContain ("Munch", play.Do ("wait 0.5"));
			Assert.Contains ("anim Munch Eat", play.Do ("wait 0.6"));

			mascot.Say ("Hello", 1f);
			play.Do ("wait 0.5");
			Assert.True (mascot.speechBubble.gameObject.activeSelf);
			Assert.Equal ("Hello", mascot.bubbleText.text);
			Assert.False (mascot.bubbleSprite.gameObject.activeSelf);
			// The second Say, of 1 s, comes 0.5 s after the first. The bubble is still up 1.5 s
			// later and gone 0.5 s after that.
			mascot.Say ("Hi", 1f);
			play.Do ("wait 1.5");
			Assert.True (mascot.speechBubble.gameObject.activeSelf);
			play.Do ("wait 0.5");
			Assert.False (mascot.speechBubble.gameObject.activeSelf);
			// A sprite message shows the sprite object and hides the text.
			mascot.Say (new Sprite ("heart"), Color.red, 1f);
			Assert.True (mascot.bubbleSprite.gameObject.activeSelf);
			Assert.False (mascot.bubbleText.gameObject.activeSelf);
			play.Do ("wait 2.1");
			Assert.Contains ("sound la la", play.Call (() => mascot.Say ("Sing", new AudioClip ("la la"), 1f)));

			// A click on Tickle plays a giggle and switches the face material to surprise.
			log = play.Do ("click Tickle");
			Assert.Contains ("sound giggle", log);
			Assert.Equal ("surprise", play.Get<MeshRenderer> ("Face").sharedMaterial.name);
		}
	}
}
