/*
 * Drives the boot and Home scenes through Play, checking saved data, the trial timer, the store,
 * the parents' window, app locks, screen changes and the back and escape paths. Values set before
 * Restart, or saved during play, are what the next boot reads back. Answer replies right or wrong
 * to the open security question and returns the log. Active counts a name as shown when host.Find
 * returns an object for it.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Xunit;

public class HomeTests
{
	private static bool Active (Play play, string name)
	{
		return play.host.Find (name) != null;
	}

	[Fact]
	public void BootLoadsSavedDataStartsTheStoreAndFadesIntoHome ()
	{
		using (Play play = new Play ())
		{
			// Prefs written before Restart reach the new boot: the Picnic lock shows up on
			// apps[5], and a saved trial of 300 leaves five minutes.
			PlayerPrefs.SetInt ("APP_Picnic_locked", 1);
			EncryptedPlayerPrefs.SetFloat ("trial", 300f);
			play.Restart ();
			Assert.True (Game.instance.apps [5].locked);
			// The store starts within 0.4 s while Boot is still the active scene. Home follows
			// within another 1.5 s, with the fade image switched off.
			Assert.Contains ("store initialized", play.Do ("wait 0.4"));
			Assert.Equal ("Boot", Engine.ActiveSceneName);
			Assert.Contains ("scene loaded Home", play.Do ("wait 1.5"));
			Assert.False (play.Get<Image> ("FadeImage").enabled);
			Assert.Equal ("Trial: 5 minutes", play.Get<Text> ("TrialText").text);
			Assert.True (Active (play, "Games"));
		}
	}

	[Fact]
	public void TrialCountsTenMinutesSavesAsItRunsAndEndsUnderTheOverlay ()
	{
		using (Play play = new Play ())
		{
			// About a minute into the ten-minute trial, the text reads 9 minutes and the bar is
			// near 0.9 full (roughly 540 of 600 s left). The value is saved as it runs, so a
			// restart still shows 9.
			play.Do ("wait 62");
			Assert.Equal ("Trial: 9 minutes", play.Get<Text> ("TrialText").text);
			Assert.InRange (play.Get<Image> ("TrialFill").fillAmount, 0.89f, 0.91f);
			play.Restart ();
			play.Do ("wait 2");
			Assert.Equal ("Trial: 9 minutes", play.Get<Text> ("TrialText").text);
			// After the rest of the ten minutes the overlay is up and blocks the Games button; a
			// restart brings it back at once.
			play.Do ("wait 540");
			Assert.True (Active (play, "TrialOverlay"));
			Assert.DoesNotContain ("sound", play.Do ("click Games", "wait 1"));
			Assert.True (Active (play, "MainScreen"));
			play.Restart ();
			play.Do ("wait 0.1");
			Assert.True (Active (play, "TrialOverlay"));
		}
	}

	[Fact]
	public void APurchaseEndsTheTrial ()
	{
		using (Play play = new Play ())
		{
			// A saved 600 uses up the whole trial, so the overlay shows on boot until the purchase
			// is recorded.
			EncryptedPlayerPrefs.SetFloat ("trial", 600f);
			play.Restart ();
			play.Do ("wait 0.1");
			Assert.True (Active (play, "TrialOverlay"));
			StoreInventory.RecordPurchaseForTest ("ahmadikids_unlock_01");
			try
			{
				play.Do ("wait 0.1");
				Assert.False (Active (play, "TrialOverlay"));
				Assert.False (Active (play, "TrialBar"));
			}
			finally
			{
				// The purchase is taken back even when an assertion above fails.
				StoreInventory.TakeItem ("ahmadikids_unlock_01", 1);
			}
		}
	}

	[Fact]
	public void BuyAndRestoreGoThroughTheParentsWindowAndTheStoreAnswersUnpaid ()
	{
		using (Play play = new Play ())
		{
			play.Do ("wait 2", "click Parents", "wait 0.5");
			play.Answer (true);
			// The store here reports no payment and no purchases found, so the trial bar stays.
			string log = play.Do ("click Buy", "click Restore", "wait 1");
			Assert.Contains ("store purchase of ahmadikids_unlock_01: not paid", log);
			Assert.Contains ("store restore: no purchases found", log);
			Assert.True (Active (play, "TrialBar"));
		}
	}

	[Fact]
	public void HomeOpensScreensAndAppsButNotLockedOnes ()
	{
		using (Play play = new Play ())
		{
			play.Do ("wait 2");
			Assert.Equal ("MainScreen background", play.Get<Image> ("BackgroundFront").sprite.name);
			Assert.True (Active (play, "NarrowTitle"));
			// Opening Games swaps the backgrounds: the new screen's goes in front, and the main
			// screen's moves behind.
			play.Do ("click Games", "wait 1");
			Assert.True (Active (play, "GamesScreen"));
			Assert.False (Active (play, "MainScreen"));
			Assert.Equal ("GamesScreen background", play.Get<Image> ("BackgroundFront").sprite.name);
			Assert.Equal ("MainScreen background", play.Get<Image> ("BackgroundBack").sprite.name);
			// Apps on the new screen are given the menu's Show animation and end at full scale.
			Assert.Same (MenuController.instance.GetAnimationByName ("Show"), play.host.Find ("Bubbles").GetComponent<UIAnimator> ().animation);
			Assert.Equal (Vector3.one, play.host.Find ("Bubbles").transform.localScale);

			// After RefreshScreen, the locked apps[4] only plays the pop sound and leaves Home
			// active.
			Game.instance.apps [4].locked = true;
			MenuController.instance.RefreshScreen ();
			Assert.Contains ("sound pop", play.Do ("click Memory", "wait 1"));
			Assert.Equal ("Home", Engine.ActiveSceneName);

			// Opening an app first shows its splash on the fade image; about a second later its
			// scene becomes active.
			play.Do ("click Bubbles", "wait 0.6");
			Assert.Equal ("Bubbles splash", play.Get<Image> ("FadeImage").sprite.name);
			play.Do ("wait 1");
			Assert.Equal ("Bubbles", Engine.ActiveSceneName);
		}
	}

	[Fact]
	public void ACategoryWithAllItsAppsLockedShowsTheLockAndStaysShut ()
	{
		using (Play play = new Play ())
		{
			// Locking apps[8] alone is enough for the Watch category to show its lock and stay
			// shut.
			Game.instance.apps [8].locked = true;
			play.Do ("wait 2", "click Watch", "wait 1");
			Assert.True (play.Get<MenuCategory> ("Watch").lockImage.enabled);
			Assert.True (Active (play, "MainScreen"));
			Assert.False (Active (play, "WatchScreen"));
		}
	}

	[Fact]
	public void WideScreensGetTheWideLayout ()
	{
		// At 1280 by 720 the wide title shows in place of the narrow one.
		using (Play play = new Play (width: 1280, height: 720))
		{
			play.Do ("wait 2");
			Assert.True (Active (play, "WideTitle"));
			Assert.False (Active (play, "NarrowTitle"));
		}
	}

	[Fact]
	public void ParentsWindowOpensOnlyOnTheRightAnswerAndLocksSaveAndShow ()
	{
		using (Play play = new Play ())
		{
			play.Do ("wait 2", "click Parents", "wait 0.5");
			// A wrong answer closes the question without opening the parents' window and leaves
			// the state at Run. The right answer opens the window and sets Wait.
			play.Answer (false);
			Assert.False (Active (play, "SecurityQuestionWindow"));
			Assert.False (Active (play, "ParentalControlWindow"));
			Assert.Equal (Game.State.Run, Game.instance.state);

			play.Do ("click Parents", "wait 0.5");
			play.Answer (true);
			Assert.Equal (Game.State.Wait, Game.instance.state);
			ManageAppRow[] rows = UnityEngine.Object.FindObjectsOfType<ManageAppRow> ();
			// There is one row per app, in apps order, from Bubbles to Videos.
			Assert.Equal (9, rows.Length);
			Assert.Equal ("Bubbles", rows [0].title.text);
			Assert.Equal ("Videos", rows [8].title.text);

			// Tapping the second row's toggle at its screen point locks apps[1]. The prefs file at
			// once holds the Letters lock as a tab-separated line of name, type and value.
			Vector2 toggle = play.host.ScreenPoint (rows [1].toggle.gameObject);
			play.Do ("tap " + toggle.x + " " + toggle.y);
			Assert.True (Game.instance.apps [1].locked);
			Assert.Contains ("APP_Letters_locked\tint\t1", File.ReadAllText (play.prefs));

			play.Do ("click ParentalControlBack", "wait 0.5", "click Games", "wait 1");
			Assert.True (play.host.Find ("Letters").GetComponent<MenuApp> ().lockImage.enabled);
			Assert.False (play.host.Find ("Bubbles").GetComponent<MenuApp> ().lockImage.enabled);
			play.Restart ();
			Assert.True (Game.instance.apps [1].locked);
		}
	}

	[Fact]
	public void BackAndEscapeGoBackAScreenCloseWindowsAndQuitOnlyAfterTheRightAnswer ()
	{
		using (Play play = new Play ())
		{
			play.Open ("Games", "Bubbles");
			// Escape leaves an app for Home, goes back from a screen to the main screen, and
			// closes the question window without quitting.
			play.Do ("escape", "wait 2");
			Assert.Equal ("Home", Engine.ActiveSceneName);
			play.Do ("click Learn", "wait 1", "escape", "wait 1");
			Assert.True (Active (play, "MainScreen"));

			play.Do ("click Parents", "wait 0.5", "escape", "wait 0.5");
			Assert.False (Active (play, "SecurityQuestionWindow"));
			Assert.True (Active (play, "MainScreen"));
			Assert.False (play.host.quit);

			play.Do ("click Quit", "wait 0.5");
			// After a wrong answer nothing quits. Escape on the main screen asks again, and only
			// the right answer quits.
			play.Answer (false);
			Assert.False (play.host.quit);
			play.Do ("escape", "wait 0.5");
			Assert.Contains ("quit", play.Answer (true));
			Assert.True (play.host.quit);
		}
	}

	[Fact]
	public void HomeButtonFadesBackAndSavesPlayTimeAndDate ()
	{
		using (Play play = new Play ())
		{
			play.Open ("Games", "Bubbles");
			Assert.Equal ("Bubbles", Engine.ActiveSceneName);
			play.Do ("wait 5", "click Home", "wait 2");
			Assert.Equal ("Home", Engine.ActiveSceneName);
			// Five seconds in the app plus the fades give 5 to 7 seconds of play time, and the
			// date is saved with the month written out.
			Assert.InRange (PlayerPrefs.GetFloat ("APP_Bubbles_totalPlayTime"), 5f, 7f);
			Assert.Equal (DateTime.Now.ToString ("MMMM d, yyyy"), PlayerPrefs.GetString ("APP_Bubbles_lastPlayed"));
		}
	}
}
