/*
 * Three end-to-end scene tests drive the app through a Play host: each boots, opens a scene from
 * Home with Play.Open, sends tap, drag, click and wait commands, then checks found objects and the
 * printed log. Drag projects world points through Camera.main into one multi-point drag command.
 * Every test holds its Play in a using block, so Dispose checks that the engine logged no errors
 * and deletes the prefs file. The tests share static state such as Engine, Game.instance and
 * Camera.main, which is why the assembly turns off test parallelization.
 */
using System.Linq;
using UnityEngine;
using Dreamteck.Splines;
using Xunit;

public class SceneTests
{
	/// <summary>
	/// Each world point becomes an "x y" screen pair, and the pairs are joined in order, so two
	/// points give "drag x0 y0 x1 y1". The command goes through Play.Do, which fails the test if
	/// the host rejects it, and the method returns the printed log.
	/// </summary>
	private static string Drag (Play play, params Vector3[] world)
	{
		return play.Do ("drag " + string.Join (" ", world.Select (w => { Vector3 p = Camera.main.WorldToScreenPoint (w); return p.x + " " + p.y; })));
	}

	[Fact]
	public void PuzzlePiecesScatterSnapIntoTheirSlotsAndBoardsWrap ()
	{
		using (Play play = new Play ())
		{
			play.Open ("Games", "Puzzles");
			PuzzleBoard board = Play.One<PuzzleBoard> ();
			Transform[] pieces = board.pieces;
			// Each piece name loses its first five characters and the rest is appended to "Slot",
			// so pieces pair with slots by a shared suffix; the slots array keeps the order of
			// pieces.
			Vector3[] slots = pieces.Select (p => play.host.Find ("Slot" + p.name.Substring (5)).transform.position).ToArray ();
			// Pieces start scattered in a strip on the left, from x -6 to -3, at the reduced 0.75
			// scale.
			Assert.All (pieces, p => Assert.InRange (p.position.x, -6f, -3f));
			Assert.All (pieces, p => Assert.Equal (0.75f, p.localScale.x));

			// Held, a piece is lifted; released away from its slot, it shrinks back.
			Engine.SetPointer (Camera.main.WorldToScreenPoint (pieces [0].position), true, false);
			// One frame is needed before the press takes effect on scale and sorting order.
			Engine.Frame ();
			Assert.Equal (1f, pieces [0].localScale.x);
			Assert.Equal (10, pieces [0].GetComponent<SpriteRenderer> ().sortingOrder);
			Engine.SetPointer (Camera.main.WorldToScreenPoint (Vector3.zero), false, true);
			Engine.Frame ();
			Assert.Equal (0.75f, pieces [0].localScale.x);
			Assert.Equal (0, pieces [0].GetComponent<SpriteRenderer> ().sortingOrder);

			for (int i = 0; i < pieces.Length; i++)
			{
				Assert.Null (play.host.Find ("Again"));
				// The drop lands 0.5 and 0.4 units off the slot, yet the next asserts expect an
				// exact snap, so the snap tolerance must cover that offset.
				Drag (play, pieces [i].position, slots [i] + new Vector3 (0.5f, 0.4f));
				Assert.Equal (slots [i], pieces [i].position);
				Assert.Equal (1f, pieces [i].localScale.x);
			}
			// Done appears at once, but Again only after a further 0.1 s wait.
			Assert.True (board.isDone);
			Assert.NotNull (play.host.Find ("Done"));
			play.Do ("wait 0.1");
			Assert.NotNull (play.host.Find ("Again"));

			// Again rebuilds the same board as not done; Next and Prev step through the boards,
			// here the default, then Train, then Farm, then back to Train.
			play.Do ("click Again", "wait 0.1");
			Assert.False (Play.One<PuzzleBoard> ().isDone);
			Assert.Null (play.host.Find ("Again"));
			play.Do ("click Next", "wait 0.1");
			Assert.Equal ("Train(Clone)", Play.One<PuzzleBoard> ().name);
			play.Do ("click Next", "wait 0.1");
			Assert.Equal ("Farm(Clone)", Play.One<PuzzleBoard> ().name);
			play.Do ("click Prev", "wait 0.1");
			Assert.Equal ("Train(Clone)", Play.One<PuzzleBoard> ().name);
		}
	}

	[Fact]
	public void TracingTeachesThenTakesDotsAndPathsInOrder ()
	{
		using (Play play = new Play ())
		{
			// While the tutorial hand is up, the second trace stays inactive and a drag on the dot
			// does not complete it.
			play.Open ("Learn", "Tracing");
			Trace[] traces = Play.One<Tracer> ().traces;
			Vector3 dot = traces [0].dot.position;
			Assert.NotNull (play.host.Find ("Hand"));
			Assert.False (traces [1].gameObject.activeSelf);
			Drag (play, dot);
			Assert.False (traces [0].isDone);

			play.Do ("wait 1.5");
			Assert.Null (play.host.Find ("Hand"));
			// A drag that starts 5 units right of the dot misses; only the drag on the dot itself
			// completes the trace.
			Drag (play, dot + new Vector3 (5f, 0f));
			Assert.False (traces [0].isDone);
			string log = Drag (play, dot) + play.Do ("wait 0.1");
			Assert.True (traces [0].isDone);
			// Replacing "super" with "good" lets either praise sound satisfy the one check.
			Assert.Contains ("sound good", log.Replace ("super", "good"));
			Assert.NotNull (play.host.Find ("DotDone"));

			// The path, after its tutorial: a drag that strays is dropped and slides back.
			SplineComputer spline = traces [1].GetComponent<SplineComputer> ();
			PathGenerator path = traces [1].GetComponent<PathGenerator> ();
			Assert.NotNull (play.host.Find ("Hand"));
			play.Do ("wait 4.5");
			Assert.Null (play.host.Find ("Hand"));
			// The drag follows the spline to its midpoint and then leaves it for (-4.5, 4.5), so
			// progress stops between 0.3 and 0.6 and then shrinks by more than 0.05 within 0.2 s.
			Drag (play, spline.EvaluatePosition (0, null), spline.EvaluatePosition (0.25, null), spline.EvaluatePosition (0.5, null), new Vector3 (-4.5f, 4.5f));
			double reached = path.clipTo;
			Assert.InRange (reached, 0.3, 0.6);
			play.Do ("wait 0.2");
			Assert.True (path.clipTo < reached - 0.05);
			Assert.False (traces [1].isDone);

			// Eleven points at spline parameters 0, 0.1, up to 1.0 trace the whole path, which
			// leaves clipTo at exactly 1.0.
			Vector3[] along = Enumerable.Range (0, 11).Select (i => spline.EvaluatePosition (i / 10.0, null)).ToArray ();
			log = Drag (play, along) + play.Do ("wait 0.1");
			Assert.True (traces [1].isDone);
			Assert.Equal (1.0, path.clipTo);
			Assert.NotNull (play.host.Find ("EndEffect"));
			Assert.NotNull (play.host.Find ("Again"));

			// Again resets the tracer and brings back its tutorial, while Next and Prev load
			// TracerB and TracerA.
			play.Do ("click Again", "wait 0.1");
			Assert.Null (play.host.Find ("EndEffect"));
			Assert.False (Play.One<Tracer> ().isDone);
			Assert.True (Play.One<Tracer> ().showTutorial);
			play.Do ("click Next", "wait 0.1");
			Assert.Equal ("TracerB(Clone)", Play.One<Tracer> ().name);
			play.Do ("click Prev", "wait 0.1");
			Assert.Equal ("TracerA(Clone)", Play.One<Tracer> ().name);
		}
	}

	[Fact]
	public void VideosPlayOnlineAfterTheWaitWindowAndOfflineShowTheNetworkWindow ()
	{
		using (Play play = new Play ())
		{
			// With the network reachable, WaitWindow shows and the game is in Wait state 0.5 s
			// after the click. The movie command is printed between 0.5 and 1.1 s, and by 1.3 s
			// the window is gone and the state is Run.
			play.Open ("Watch", "Videos");
			play.Do ("click Video1", "wait 0.5");
			Assert.NotNull (play.host.Find ("WaitWindow"));
			Assert.Equal (Game.State.Wait, Game.instance.state);
			Assert.Contains ("movie videos/def456-720p.mp4", play.Do ("wait 0.6"));
			play.Do ("wait 0.2");
			Assert.Null (play.host.Find ("WaitWindow"));
			Assert.Equal (Game.State.Run, Game.instance.state);
		}
		// Offline, no movie command is printed within 2 s; NetworkWindow shows instead, and
		// WaitWindow never opens.
		using (Play play = new Play (NetworkReachability.NotReachable))
		{
			play.Open ("Watch", "Videos");
			Assert.DoesNotContain ("movie", play.Do ("click Video0", "wait 2"));
			Assert.NotNull (play.host.Find ("NetworkWindow"));
			Assert.Null (play.host.Find ("WaitWindow"));
		}
	}
}
