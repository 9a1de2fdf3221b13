// The scenes, built as the engine's editor would have laid them out: the boot scene with Game and
// its canvas, the Home menu, and one scene for each app (Games.cs). Positions are in screen pixels
// for UI and in world units for the rest; the art is blank placeholders.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// The three arrays run in parallel: index i is the same app in each. Register pairs
	/// sceneNames[i] with builders[i], Boot builds GameApp i from titles[i] and sceneNames[i], and
	/// Home's app lists hold these indexes. Reordering one array without the others mismatches the
	/// apps, and a builders array shorter than sceneNames throws in Register.
	/// </summary>
	public static readonly string[] titles = { "Bubbles", "Letters", "Numbers", "Flash Cards", "Memory", "Picnic", "Puzzles", "Tracing", "Videos" };
	public static readonly string[] sceneNames = { "Bubbles", "Letters", "Numbers", "FlashCards", "Memory", "Picnic", "Puzzles", "Tracing", "Videos" };
	private static readonly Action[] builders = { Bubbles, Letters, Numbers, FlashCards, Memory, Picnic, Puzzles, Tracing, Videos };

	public static void Register ()
	{
		Engine.AddScene ("Boot", Boot);
		Engine.AddScene ("Home", Home);
		for (int i = 0; i < sceneNames.Length; i++)
			Engine.AddScene (sceneNames [i], builders [i]);
	}

	/// <summary>
	/// These read Screen on each use, so every position is worked out when its scene is built, from
	/// the screen size at that moment.
	/// </summary>
	private static float W { get { return Screen.width; } }
	private static float H { get { return Screen.height; } }

	/// <summary>
	/// Game, kept across scenes, with its canvas: the trial bar, the trial overlay, the parents'
	/// question and window, and the fade image on top.
	/// </summary>
	private static void Boot ()
	{
		GameObject root = Go ("Game");
		Game game = root.Add<Game> ();
		game.tintSprite = S ("fade");
		game.apps = new GameApp[titles.Length];
		for (int i = 0; i < titles.Length; i++)
			game.apps [i] = new GameApp { title = titles [i], sceneName = sceneNames [i], thumbnail = S (titles [i] + " icon"), splashScreen = S (titles [i] + " splash") };
		Go ("EventSystem").Add<EventSystem> ();
		Transform canvas = Overlay ("GameCanvas", 10, root.transform).transform;

		// The fill and the text share the bar's rectangle. With raycastTarget off, the bar and the
		// fill catch no clicks.
		Image bar = Img ("TrialBar", canvas, W / 2, H - 20, 400, 30, "trial bar");
		game.trialBar = bar.gameObject;
		game.trialFill = Img ("TrialFill", bar.transform, W / 2, H - 20, 400, 30, "trial fill");
		game.trialText = Txt ("TrialText", bar.transform, W / 2, H - 20);
		bar.raycastTarget = game.trialFill.raycastTarget = false;

		Image overlay = Panel ("TrialOverlay", canvas, "trial over");
		Txt ("TrialOverText", overlay.transform, W / 2, H / 2 + 60, "The trial is over. A parent can unlock the full game.");
		Btn ("Unlock", overlay.transform, W / 2, H / 2 - 60, game, "OpenParentalControl");
		game.trialOverlay = overlay.gameObject;
		overlay.gameObject.SetActive (false);

		SecurityQuestion question = Window<SecurityQuestion> ("SecurityQuestion", canvas);
		question.questionText = Txt ("Question", question.window.transform, W / 2, H / 2 + 100);
		question.answerTexts = new Text[3];
		// Three buttons match answerTexts, whose length SecurityQuestion.Ask uses to pick the
		// right slot, and button i passes i to Answer. With W = 1024 they sit at x 362, 512 and
		// 662.
		for (int i = 0; i < 3; i++)
		{
			Button answer = Btn ("Answer" + i, question.window.transform, W / 2 + (i - 1) * 150, H / 2, question, "Answer", i);
			question.answerTexts [i] = Txt ("AnswerText" + i, answer.transform, W / 2 + (i - 1) * 150, H / 2);
		}

		ParentalControl parents = Window<ParentalControl> ("ParentalControl", canvas);
		Transform parentsPanel = parents.window.transform;
		Btn ("Buy", parentsPanel, W * 0.15f, H - 150, game, "BuyFullGame");
		Btn ("Restore", parentsPanel, W * 0.15f, H - 250, game, "RestorePurchases");

		// The app list: a row for each app, laid out from the top of its content.
		RectTransform list = Ui ("AppList", parentsPanel, W * 0.6f, H / 2, W * 0.6f, H - 100);
		ManagementWindow manage = list.gameObject.Add<ManagementWindow> ();
		manage.window = list.gameObject;
		manage.scrollContent = Ui ("AppListContent", list, W * 0.6f, H - 70, W * 0.6f, 0);
		// With the pivot at the top centre, the content is placed by its top edge, and the
		// vertical layout group stacks the rows under it 4 pixels apart.
		manage.scrollContent.pivot = new Vector2 (0.5f, 1f);
		manage.scrollContent.gameObject.Add<VerticalLayoutGroup> ().spacing = 4;
		RectTransform row = Ui ("AppRow", manage.scrollContent, W * 0.6f, H - 100, W * 0.6f, 60);
		ManageAppRow appRow = row.gameObject.Add<ManageAppRow> ();
		// The one row built here is handed to ManagementWindow as row, and its toggle reports each
		// change to the row's OnToggle.
		manage.row = row.gameObject;
		appRow.thumbnail = Img ("RowIcon", row, W * 0.4f, H - 100, 50, 50);
		appRow.title = Txt ("RowTitle", row, W * 0.55f, H - 100);
		appRow.toggle = Img ("Lock", row, W * 0.8f, H - 100, 50, 50, "lock toggle").gameObject.Add<Toggle> ();
		appRow.toggle.onValueChanged.AddCall (appRow, "OnToggle");

		// This must stay the canvas's last child, since a later sibling draws over earlier ones,
		// so the fade covers the bar, the overlay and the windows. It starts disabled.
		game.tintImage = Panel ("FadeImage", canvas);
		game.tintImage.enabled = false;
	}

	/// <summary>
	/// The menu: a main screen of categories, and a screen of apps for each category.
	/// </summary>
	private static void Home ()
	{
		Cam ();
		Transform canvas = Overlay ("HomeCanvas", 0).transform;
		MenuController menu = canvas.gameObject.Add<MenuController> ();
		menu.background_back = Img ("BackgroundBack", canvas, W / 2, H / 2, W, H);
		menu.background_front = Img ("BackgroundFront", canvas, W / 2, H / 2, W, H);
		AspectRatioSwitch aspect = Go ("AspectRatio").Add<AspectRatioSwitch> ();
		aspect.narrowScreen = Img ("NarrowTitle", canvas, W / 2, H - 100, 300, 80, "title narrow").gameObject;
		aspect.wideScreen = Img ("WideTitle", canvas, W / 2, H - 100, 600, 80, "title wide").gameObject;
		// This loop runs before any menu item exists, so only the backgrounds and titles stop
		// catching clicks, and the items made below keep theirs.
		foreach (Image image in canvas.GetComponentsInChildren<Image> ())
			image.raycastTarget = false;

		AnimationCurve rise = Curve (0, 0, 1, 1);
		// The names must match the strings that MenuItemBehaviour and MenuScreen look up.
		// MenuScreen also waits out the Click and Hide times, 0.3 seconds each, before the item
		// acts or the page hides.
		menu.animations = new []
		{
			Preset ("Show", MenuController.Animation.Type.Scale, 0.3f, rise, 0, 1),
			Preset ("Click", MenuController.Animation.Type.Scale, 0.3f, Curve (0, 0, 0.5f, 1, 1, 0), 1, 1.2f),
			Preset ("Hide", MenuController.Animation.Type.Scale, 0.3f, rise, 1, 0)
		};

		// This is a single template: MenuScreen copies it once for each entry of autoSpawnApps on
		// its first Enable.
		MenuApp app = MenuItem<MenuApp> ("App", Prefabs (), W / 2, H / 2);
		string[] screens = { "MainScreen", "GamesScreen", "LearnScreen", "WatchScreen" };
		// These are app indexes into titles, one list per screen. Games gets Bubbles, Letters,
		// Memory and Puzzles, Learn gets Numbers, Flash Cards, Picnic and Tracing, Watch gets
		// Videos, and the main screen gets none.
		int[][] apps = { new int[0], new [] { 0, 1, 4, 6 }, new [] { 2, 3, 5, 7 }, new [] { 8 } };
		menu.screens = new MenuScreen[screens.Length];
		for (int s = 0; s < screens.Length; s++)
		{
			RectTransform page = Ui (screens [s], canvas, W / 2, H / 2, W, H);
			MenuScreen screen = menu.screens [s] = page.gameObject.Add<MenuScreen> ();
			screen.background = S (screens [s] + " background");
			screen.autoSpawnApps = apps [s];
			screen.appTemplate = app;
			screen.appParent = Ui ("Apps", page, W / 2, H / 2, W - 100, 160);
			screen.appParent.gameObject.Add<HorizontalLayoutGroup> ().spacing = 40;
			// The main screen's button is Quit and is flagged quit, and the other pages' buttons
			// are flagged screen. All are given Game.State.Run, while UIWindow sets Wait when a
			// window opens.
			Back back = BackOn (Btn (s == 0 ? "Quit" : "Back", page, 60, H - 60), Game.State.Run);
			back.quit = s == 0;
			back.screen = s != 0;
			// Pages start inactive, and MenuScreen.Enable turns one on.
			page.gameObject.SetActive (false);
		}

		string[] categories = { "Games", "Learn", "Watch" };
		for (int i = 0; i < categories.Length; i++)
		{
			// screenId i + 1 is the page's index in screens, so Games opens GamesScreen. With W =
			// 1024 the three items sit at x 256, 512 and 768.
			MenuCategory category = MenuItem<MenuCategory> (categories [i], menu.screens [0].transform, W * (i + 1) / 4f, H / 2);
			category.screenId = i + 1;
			category.parentScreen = menu.screens [0];
		}
		Btn ("Parents", canvas, W - 60, H - 60, Game.instance, "OpenParentalControl");
	}

	private static T MenuItem<T> (string name, Transform parent, float x, float y) where T : MenuItemBehaviour
	{
		Image image = Img (name, parent, x, y, 160, 160, name.ToLowerInvariant ());
		T item = image.gameObject.Add<T> ();
		item.thumbnail = image;
		// The lock sits 50 units up and to the right of the item's centre, and it starts hidden.
		item.lockImage = Img ("Lock", image.transform, x + 50, y + 50, 40, 40, "lock");
		item.lockImage.enabled = false;
		item.title = Txt ("Title", image.transform, x, y - 100, name);
		image.gameObject.Audio (A ("pop"));
		// MenuItemBehaviour.Animate fetches this UIAnimator with no null check, and UIAnimator
		// sets alpha only when a CanvasGroup is present, so both go on every item. The click
		// reaches the item's Click by name.
		image.gameObject.Add<UIAnimator> ();
		image.gameObject.Add<CanvasGroup> ();
		image.gameObject.Add<Button> ().onClick.AddCall (item, "Click");
		return item;
	}

	/// <summary>
	/// A window component with its panel, closed, and a Back that closes it.
	/// </summary>
	private static T Window<T> (string name, Transform parent, string message = null) where T : UIWindow
	{
		T window = Go (name, parent).Add<T> ();
		Image panel = Panel (name + "Window", window.transform, "window");
		window.window = panel.gameObject;
		// The message is skipped when null, and neither window built in Boot passes one.
		if (message != null)
			Txt (name + "Text", panel.transform, W / 2, H / 2, message);
		// Its Back is given Game.State.Wait, the state that OpenWindow sets, and is told to close
		// this window.
		Back back = BackOn (Btn (name + "Back", panel.transform, 60, H - 60), Game.State.Wait);
		back.window = true;
		back.closeWindow = window;
		// The panel, not the component's object, is what opens and closes: it is window.window,
		// which IsOpen checks and OpenWindow activates.
		panel.gameObject.SetActive (false);
		return window;
	}

	/// <summary>
	/// What every app scene has: a camera, the HUD canvas with the Home button (Escape too), and
	/// AppStatistics for the app.
	/// </summary>
	private static Transform AppScene (int app)
	{
		Cam ();
		Transform hud = Overlay ("HUD", 5).transform;
		Button home = Btn ("Home", hud, 50, H - 50);
		// A click goes through HomeButton.Click. The Back on the same object is given loadScene
		// and state Run, the state UIWindow sets once no window is open.
		home.onClick.AddCall (home.gameObject.Add<HomeButton> (), "Click");
		Back back = home.gameObject.Add<Back> ();
		back.loadScene = true;
		back.workInState = Game.State.Run;
		// Statistics learns which app this is from its index into titles.
		Go ("Statistics").Add<AppStatistics> ().index = app;
		return hud;
	}
}
