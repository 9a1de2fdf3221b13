/*
 * Plays the card scenes through Play and checks what each step leaves behind: the Numbers camera
 * and sounds, the Flash Cards scene changes and the Memory board. Each test opens a scene with
 * Open, drives it with Do (clicks, and waits in seconds), then asserts on the log string Do
 * returns and on objects that host finds by name. Several waits stop partway through a transition
 * and assert on its middle state, so they depend on how long those transitions last.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CardGameTests
{
	[Fact]
	public void NumbersMoveTheCameraWrapAndPlayOnlyTheNumberInView ()
	{
		using (Play play = new Play ())
		{
			play.Open ("Learn", "Numbers");
			Assert.Contains ("sound one", play.Do ("wait 1"));
			// The camera's position is read from the NumberGame object's transform, so NumberGame
			// sits on the camera, which starts at (0, 0, -10).
			Transform camera = Play.One<NumberGame> ().transform;
			Assert.Equal (new Vector3 (0f, 0f, -10f), camera.position);

			// Half a second after Next, the arrows are hidden and the camera is between 6 and 9 on
			// its way to 15. By 1.1 s it has arrived, the arrows are back and the second sound has
			// played, so the numbers lie 15 units apart.
			play.Do ("click Next", "wait 0.5");
			Assert.Null (play.host.Find ("Arrows"));
			Assert.InRange (camera.position.x, 6f, 9f);
			Assert.Contains ("sound two", play.Do ("wait 0.6"));
			Assert.NotNull (play.host.Find ("Arrows"));
			Assert.Equal (15f, camera.position.x);

			string log = play.Do ("click Number2");
			Assert.Contains ("sound two", log);
			Assert.Contains ("particles Sparkles", log);
			// Invoking the off-screen Number3's click directly logs nothing; only the number in
			// view plays.
			Assert.Equal ("", play.Call (() => play.Get<Button> ("Number3").onClick.Invoke ()));

			Assert.Contains ("sound one", play.Do ("click Prev", "wait 1.1"));
			// Prev from the first number wraps to the fifth, at x 60 (4 × 15), and Next from there
			// wraps back to one.
			Assert.Contains ("sound five", play.Do ("click Prev", "wait 1.1"));
			Assert.Equal (60f, camera.position.x);
			Assert.Contains ("sound one", play.Do ("click Next", "wait 1.1"));
		}
	}

	[Fact]
	public void FlashCardsOpenTheirScenesWrapAndGoBackToTheCards ()
	{
		using (Play play = new Play ())
		{
			play.Open ("Learn", "Flash Cards");
			// At 0.1 s the tapped card is still scaling and no DogScene clone exists yet. A second
			// card clicked during this opens no CatScene.
			play.Do ("click DogCard", "wait 0.1");
			Assert.NotEqual (Vector3.one, play.host.Find ("DogCard").transform.localScale);
			Assert.Null (play.host.Find ("DogScene(Clone)"));
			Assert.DoesNotContain ("CatScene", play.Do ("click CatCard", "wait 0.1"));
			string log = play.Do ("wait 0.2");
			Assert.Contains ("anim Dog Wave", log);
			Assert.Contains ("sound dog sound", log);
			Assert.Equal ("Dog meadow", play.Get<SpriteRenderer> ("Background").sprite.name);
			play.Do ("wait 0.2");
			// Partway through, the Cards group is fading (alpha between 0.1 and 0.9); half a
			// second later it is gone.
			Assert.InRange (play.Get<CanvasGroup> ("Cards").alpha, 0.1f, 0.9f);
			play.Do ("wait 0.5");
			Assert.Null (play.host.Find ("Cards"));

			Assert.Contains ("sound dog song", play.Do ("click Sound1"));
			Assert.Contains ("particles Sparkles", play.Do ("click Shine"));
			play.Do ("wait 1");
			Assert.Contains ("sound dog sound", play.Do ("click Dog"));
			Assert.Contains ("sound cow sound", play.Do ("click Next"));
			Assert.Contains ("sound cat sound", play.Do ("click Next"));
			// The two Prev clicks log the cow on the way back to the dog, so no cat scene clone is
			// left and the dog's background shows.
			Assert.Contains ("sound cow sound", play.Do ("click Prev", "click Prev"));
			Assert.Null (play.host.Find ("CatScene(Clone)"));
			Assert.Equal ("Dog meadow", play.Get<SpriteRenderer> ("Background").sprite.name);

			// Menu starts closing the scene: 0.2 s later the DogScene clone still exists, and a
			// card clicked meanwhile opens no scene. Once the close ends the cards are fully
			// visible, and a new click opens the cow.
			play.Do ("click Menu", "wait 0.2");
			Assert.NotNull (play.host.Find ("DogScene(Clone)"));
			Assert.DoesNotContain ("Scene", play.Do ("click CowCard", "wait 0.5"));
			Assert.Null (play.host.Find ("DogScene(Clone)"));
			Assert.Equal (1f, play.Get<CanvasGroup> ("Cards").alpha);
			Assert.Contains ("sound cow sound", play.Do ("click CowCard", "wait 0.5"));
		}
	}

	/// <summary>
	/// Sorted by index, because the tests treat index i as the card named Card i.
	/// </summary>
	private static MemoryCard[] Cards ()
	{
		return Object.FindObjectsOfType<MemoryCard> ().OrderBy (c => c.index).ToArray ();
	}

	private static string Flip (Play play, int a, int b)
	{
		return play.Do ("click Card" + a, "click Card" + b, "wait 1.3");
	}

	[Fact]
	public void MemoryMatchesPairsCountsTurnsAndEnds ()
	{
		using (Play play = new Play ())
		{
			play.Open ("Games", "Memory");
			// At 0.15 s the 4x4 board has dealt only one card, and a click on it does not flip; by
			// 1.75 s all 16 exist.
			play.Do ("click 4x4", "wait 0.15");
			Assert.Single (Cards ());
			Assert.DoesNotContain ("flip", play.Do ("click Card0"));
			play.Do ("wait 1.6");
			Assert.Equal (16, Cards ().Length);
			play.Do ("click 2x2", "wait 0.5");
			MemoryCard[] cards = Cards ();
			Assert.Equal (4, cards.Length);

			int pair = cards.First (c => c.index > 0 && c.front == cards [0].front).index;
			int other = cards.First (c => c.index > 0 && c.index != pair).index;
			// A third click before the first two resolve is ignored: the pair card logs no flip.
			// The other card stays face up until the no-match sound, about 1 s later, then shows
			// its back, and one turn is counted.
			string log = play.Do ("click Card0", "click Card" + other, "click Card" + pair, "wait 0.3");
			Assert.DoesNotContain ("Card" + pair + " flip", log);
			Assert.NotEqual ("card back", play.Get<Image> ("Card" + other).sprite.name);
			Assert.Contains ("sound no match", play.Do ("wait 1"));
			play.Do ("wait 0.3");
			Assert.Equal ("card back", play.Get<Image> ("Card" + other).sprite.name);
			Assert.Equal ("Turns 1", play.Get<Text> ("Turns").text);

			Assert.Contains ("sound match", Flip (play, 0, pair));
			Assert.Equal (cards [0].front, play.Get<Image> ("Card0").sprite);
			Assert.Equal ("correct", cards [pair].GetComponent<Animator> ().currentState);
			// Clicking the matched Card0 and then other makes only one pick, so there is no
			// mismatch and no turn. The last two cards finish the board at turn 3, with either
			// closing phrase accepted.
			Assert.DoesNotContain ("no match", Flip (play, 0, other));
			int last = cards.First (c => c.index != 0 && c.index != pair && c.index != other).index;
			log = Flip (play, other, last);
			Assert.Contains ("sound well done", log.Replace ("great memory", "well done"));
			Assert.True (play.host.Find ("EndEffect") != null);
			Assert.Equal ("newgame_enlarge", play.Get<Animator> ("NewGame").currentState);
			Assert.Equal ("Turns 3", play.Get<Text> ("Turns").text);

			// A new board, even one asked for while the last still appears, drops the old picks.
			play.Do ("click 6x6", "wait 1", "click 6x6", "wait 4.5");
			Assert.Equal (36, Cards ().Length);
			Assert.Equal ("Turns 0", play.Get<Text> ("Turns").text);
			Flip (play, 0, 1);
			// A pick left open when a new board is asked for is dropped: turns stay 0, every card
			// shows its back, and a single click on Card1 has nothing to match.
			play.Do ("click Card2", "click 6x6", "wait 4.5");
			Assert.Equal ("Turns 0", play.Get<Text> ("Turns").text);
			Assert.All (Cards (), c => Assert.Equal ("card back", c.GetComponent<Image> ().sprite.name));
			Assert.DoesNotContain ("match", play.Do ("click Card1", "wait 1.3"));
		}
	}
}
