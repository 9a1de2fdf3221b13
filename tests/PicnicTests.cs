/*
 * Plays a whole Picnic session through Play: choosing a character, answering questions with wrong,
 * paired and right picks, taking foods from the basket, and dragging them to the mouth. Until
 * waits in 0.1 s steps, at most 300 of them (30 s), for a condition to hold. It fails the test if
 * the condition never holds, and returns all the log gathered on the way.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PicnicTests
{
	private static string Until (Play play, Func<bool> done)
	{
		string log = "";
		for (int i = 0; i < 300 && !done (); i++)
			log += play.Do ("wait 0.1");
		Assert.True (done ());
		return log;
	}

	[Fact]
	public void PicnicAsksFeedsTheBasketAndFeedsTheCharacter ()
	{
		using (Play play = new Play ())
		{
			play.Open ("Learn", "Picnic");
			Text description = play.Get<Text> ("Description");
			// A question's text starts with Which or Tap; the basket and feeding prompts read
			// otherwise.
			Func<string, bool> asking = text => text.StartsWith ("Which") || text.StartsWith ("Tap");
			Assert.Equal ("", description.text);
			// Half a second after Tom is picked, the select panel is gone and the camera is still
			// moving between y 1 and 9. By 1.1 s it is at the origin.
			play.Do ("click Tom", "wait 0.5");
			Assert.Null (play.host.Find ("SelectPanel"));
			Assert.InRange (Camera.main.transform.position.y, 1f, 9f);
			play.Do ("wait 0.6");
			Assert.Equal (Vector2.zero, (Vector2)Camera.main.transform.position);
			PicnicQuestion question = Play.One<PicnicQuestion> ();
			Assert.Equal (question.description, description.text);

			// A wrong answer flashes red and holds taps for half a second.
			string log = play.Do (question.isMultiChoice ? "click Choice0" : "wait 0", "click Choice2", "wait 0.3");
			Assert.Contains ("sound buzz", log);
			Assert.Contains ("anim Sulk No", log);
			Assert.Contains ("sound try again", log);
			Assert.True (play.Get<PicnicChoice> ("Choice2").spriteRenderer.color.g < 0.5f);
			Assert.DoesNotContain ("ding", play.Do ("click Choice0"));
			play.Do ("wait 0.3");

			bool pairMissed = false;
			// Four rounds of three questions; only the first multiple-choice question gets the
			// staged wrong pair.
			for (int round = 0; round < 4; round++)
			{
				for (int q = 0; q < 3; q++)
				{
					Until (play, () => asking (description.text));
					play.Do ("wait 0.1");
					question = Play.One<PicnicQuestion> ();
					Assert.Equal (question.description, description.text);
					if (question.isMultiChoice && !pairMissed)
					{
						// One pick waits for the second; a wrong pair clears both.
						Assert.DoesNotContain ("buzz", play.Do ("click Choice0"));
						Assert.NotNull (play.host.Find ("Selector(Clone)"));
						Assert.Contains ("sound buzz", play.Do ("click Choice2", "wait 0.6"));
						Assert.Null (play.host.Find ("Selector(Clone)"));
						pairMissed = true;

						// With three right choices, two picks wait for the third.
						question.correctChoices = question.GetComponentsInChildren<PicnicChoice> ();
						Assert.DoesNotContain ("buzz", play.Do ("click Choice2", "click Choice0", "wait 0.2"));
					}
					// Choice0 alone, or Choice0 with Choice1, is taken as the right answer. The
					// right choice is tinted, and the hills scroll on while the character runs to
					// the next question.
					log = play.Do ("click Choice0", question.isMultiChoice ? "click Choice1" : "wait 0", "wait 0.2");
					Assert.Contains ("sound ding", log);
					PicnicChoice right = question.GetComponentsInChildren<PicnicChoice> ()[question.isMultiChoice ? 1 : 0];
					Assert.True ((right.isSprite ? right.spriteRenderer.color : right.textText.color).r < 0.8f);
					log = Until (play, () => description.text != question.description || Play.One<PicnicQuestion> () != question);
					Assert.Contains ("anim Hills Scroll", log);
					Assert.Contains ("anim Run Run Side", log);
				}

				// Two foods from the basket each round.
				Until (play, () => description.text == "Pick 2 foods!");
				// Each basket stop is at x 30, with three foods offered below y -2.9. A tapped
				// food flies up off screen, and the prompt counts down from two to none.
				Assert.Equal (30f, Camera.main.transform.position.x);
				Food[] offered = UnityEngine.Object.FindObjectsOfType<Food> ().Where (f => !f.draggable && f.transform.position.y < -2.9f).ToArray ();
				Assert.Equal (3, offered.Length);
				play.Tap (offered [0]);
				Until (play, () => description.text == "Pick 1 more food!");
				Assert.True (play.host.ScreenPoint (offered [0].gameObject).y > Screen.height);
				play.Tap (offered [1]);
				Until (play, () => description.text == "");
				Assert.True (offered [1].transform.position.y > 2.9f);
			}

			// Then every food is dragged into the mouth.
			Until (play, () => description.text == "Feed Tom and Mia");
			// Four rounds of two picks give the eight draggable foods. Each is dragged from its
			// screen point to the mouth's, and is eaten and hidden.
			Food[] food = UnityEngine.Object.FindObjectsOfType<Food> ().Where (f => f.draggable).ToArray ();
			Assert.Equal (8, food.Length);
			Vector2 mouth = play.host.ScreenPoint (play.host.Find ("Mouth"));
			foreach (Food f in food)
			{
				Vector2 p = play.host.ScreenPoint (f.gameObject);
				Assert.Contains ("anim Munch Eat", play.Do ("drag " + p.x + " " + p.y + " " + mouth.x + " " + mouth.y, "wait 1"));
				Assert.False (f.gameObject.activeSelf);
			}
			Until (play, () => asking (description.text));
			Assert.True (pairMissed);
			// The next question then comes round with three foods offered again.
			Assert.Equal (3, UnityEngine.Object.FindObjectsOfType<Food> ().Count (f => f.gameObject.activeSelf && !f.draggable));
		}
	}
}
