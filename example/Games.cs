// The app scenes, one for each app that Game lists. Templates (prefabs) lie under a hidden
// Prefabs object; the games clone them.
using System;
using UnityEngine;
using UnityEngine.UI;
using Dreamteck.Splines;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// A mascot: a character object for each pose with its animator, the motions that show a pose
	/// and play its state and sounds, and a hidden speech bubble.
	/// </summary>
	public static Mascot MascotObj (string name, Transform parent, float x, float y)
	{
		// Go sets the world position after parenting, so the root stands at (x, y), and each child
		// below is placed at a world point rather than an offset from its parent.
		GameObject g = Go (name, parent, x, y);
		// The mascot object gets an AudioSource with no clip; the sounds are set on each motion
		// below instead.
		g.Audio ();
		Mascot mascot = g.Add<Mascot> ();
		// A pose's place in this array is the objectIndex that Motion uses: Stand 0, Cheer 1, Sulk
		// 2, Run 3, Munch 4. Reordering it changes which pose every motion shows.
		string[] poses = { "Stand", "Cheer", "Sulk", "Run", "Munch" };
		mascot.characterObjects = new GameObject[poses.Length];
		for (int i = 0; i < poses.Length; i++)
		{
			// The sprite name joins the lowercased mascot name and pose, so "Tom" with "Cheer"
			// gives "tom cheer".
			SpriteRenderer pose = Spr (poses [i], g.transform, x, y, name.ToLowerInvariant () + " " + poses [i].ToLowerInvariant ());
			// Anim's defaults give each pose one-second states that fall back to "Idle".
			pose.gameObject.Anim ();
			// Only index 0, Stand, starts active; the other poses stay hidden until shown.
			pose.gameObject.SetActive (i == 0);
			mascot.characterObjects [i] = pose.gameObject;
		}
		// The second argument indexes characterObjects. Yay and Yay2 share the Cheer pose with
		// different sounds, while Idle and Run Side pass no sounds and get empty clip arrays.
		mascot.motions = new []
		{
			Motion ("Idle", 0, true), Motion ("Yay", 1, false, "yay"), Motion ("Yay2", 1, false, "hooray"),
			Motion ("No", 2, true, "oh no"), Motion ("Run Side", 3, true), Motion ("Eat", 4, false, "yum")
		};
		// The bubble sits 1.5 right of and 2 above the mascot, and its text and image are placed
		// at that same world point.
		mascot.speechBubble = Spr ("SpeechBubble", g.transform, x + 1.5f, y + 2f, "speech bubble").transform;
		mascot.bubbleText = Go ("BubbleText", mascot.speechBubble, x + 1.5f, y + 2f).Add<TextMesh> ();
		mascot.bubbleSprite = Spr ("BubbleImage", mascot.speechBubble, x + 1.5f, y + 2f, "blank");
		// These are two-key curves: show goes from 0 at time 0 to 1 at time 1, and hide goes from
		// 1 back to 0.
		mascot.bubbleShow = Curve (0, 0, 1, 1);
		mascot.bubbleHide = Curve (0, 1, 1, 0);
		// The bubble is hidden only after its text and image are added, so its children start
		// inactive in the hierarchy with it.
		mascot.speechBubble.gameObject.SetActive (false);
		return mascot;
	}

	/// <summary>
	/// The name doubles as the animator state to play. An empty sounds list becomes an empty clip
	/// array through Clips.
	/// </summary>
	private static Mascot.Motion Motion (string name, int pose, bool interruptible, params string[] sounds)
	{
		Mascot.Motion motion = new Mascot.Motion ();
		motion.name = motion.animState = name;
		motion.objectIndex = pose;
		motion.interruptible = interruptible;
		motion.sounds = Clips (sounds);
		return motion;
	}

	/// <summary>
	/// The object that runs a scene's game, with its AudioSource.
	/// </summary>
	private static T Main<T> (string name, Transform parent = null) where T : Component
	{
		// With no parent given, Go places the object at the origin.
		GameObject g = Go (name, parent);
		g.Audio ();
		return g.Add<T> ();
	}

	private static GameObject Hand (Transform prefabs)
	{
		// The hand lies under the hidden Prefabs holder, so its TutorialClicker runs only in
		// clones.
		SpriteRenderer hand = Spr ("TutorialHand", prefabs, 5f, -4f, "hand");
		hand.gameObject.Add<TutorialClicker> ();
		return hand.gameObject;
	}

	private static GameTimer Timer (string name, Transform hud, float seconds)
	{
		// The text child is placed at the bar's own point, 300 by 40 over a 300 by 30 bar.
		Image bar = Img (name, hud, W / 2, 40, 300, 30, "timer bar");
		GameTimer timer = bar.gameObject.Add<GameTimer> ();
		timer.bar = bar;
		timer.text = Txt (name + "Text", bar.transform, W / 2, 40);
		// startTime is the value in seconds passed in by the caller: 10 for Bubbles, roundDelay
		// for Letters.
		timer.startTime = seconds;
		return timer;
	}

	private static void Bubbles ()
	{
		// Each app passes its own index to AppScene, from 0 here up to 8 for Videos.
		Transform hud = AppScene (0);
		Transform prefabs = Prefabs ();
		BubbleGame game = Main<BubbleGame> ("BubbleGame");
		// The sprite and sound arrays are built from the same list, so they stay parallel: index 2
		// gives sprite "cat" and clip "say cat".
		string[] items = { "apple", "ball", "cat", "duck", "egg", "fish", "goat", "hat" };
		game.sprites = Sprites (items);
		game.itemSounds = Clips (Array.ConvertAll (items, item => "say " + item));
		// Four slots, each starting at 0.
		game.slots = new int[4];
		// Rect (-4, -3, 8, 6) spans x from -4 to 4 and y from -3 to 3, clear of the walls at ±7.5
		// and ±5.5.
		game.spawnArea = new Rect (-4f, -3f, 8f, 6f);

		// The bubble template at the origin gets a circle collider of radius 0.8 and a
		// Rigidbody2D, and its Item sprite is placed at the same point.
		SpriteRenderer bubble = Spr ("Bubble", prefabs, 0f, 0f, "bubble");
		bubble.gameObject.Add<CircleCollider2D> ().radius = 0.8f;
		bubble.gameObject.Add<Rigidbody2D> ();
		Bubble b = bubble.gameObject.Add<Bubble> ();
		// Scale and alpha share one curve object, rising from 0 to 1.
		b.scaleCurve = b.alphaCurve = Curve (0, 0, 1, 1);
		b.spriteRenderer = Spr ("Item", bubble.transform, 0f, 0f, "item");
		game.prefab = bubble.gameObject;
		game.tutorialPrefab = Hand (prefabs);

		// Walls for the bubbles to bounce off.
		Go ("WallLeft", null, -7.5f, 0f).Box (1f, 12f);
		// Side walls one unit thick at x ±7.5 leave inner faces at ±7. The top and bottom walls
		// are 16 wide, reaching x from -8 to 8, so they close the corners.
		Go ("WallRight", null, 7.5f, 0f).Box (1f, 12f);
		Go ("WallTop", null, 0f, 5.5f).Box (16f, 1f);
		Go ("WallBottom", null, 0f, -5.5f).Box (16f, 1f);

		// The mascot at (-5.5, -3.5) is left of the spawn area, which starts at x = -4.
		game.mascot = MascotObj ("Mascot", null, -5.5f, -3.5f);
		MascotController controller = game.mascot.gameObject.Add<MascotController> ();
		MeshRenderer face = Go ("Face", game.mascot.transform, -5.5f, -3f).Add<MeshRenderer> ();
		face.sharedMaterial = new Material ("smile");
		// Both settings use the same renderer. Setting 0 keeps the material the face starts with
		// ("smile") and setting 1 swaps in "surprise", so index 0 brings back the starting look.
		controller.settings = new [] { new MascotController.SpriteSetting { renderer = face, material = face.sharedMaterial }, new MascotController.SpriteSetting { renderer = face, material = new Material ("surprise") } };
		controller.sounds = Clips ("giggle");
		// The Tickle button carries two calls: SetSprite with 1, added by Btn, and PlaySound with
		// 0. Its sprite is "tickle" because Btn lowercases the name.
		Btn ("Tickle", hud, 80, 160, controller, "SetSprite", 1).onClick.AddCall (controller, "PlaySound", 0);

		ParticleSystem confetti = Particles ("Confetti");
		// The confetti gets its own AudioSource holding the "cheer" clip.
		confetti.gameObject.Audio (A ("cheer"));
		game.particleSystems = new [] { confetti };
		game.timer = Timer ("Timer", hud, 10f);
		// The countdown text is placed at the middle point (W / 2, H / 2) and starts hidden.
		game.countDown = Txt ("CountDown", hud, W / 2, H / 2);
		game.countDown.gameObject.SetActive (false);
		// Panel covers the whole screen and takes the clicks meant for what lies under it, so it
		// has to stay inactive until a round ends.
		Image round = Panel ("RoundPanel", hud, "round over");
		game.roundCanvasGroup = round.gameObject.Add<CanvasGroup> ();
		Txt ("RoundText", round.transform, W / 2, H / 2 + 60, "Time is up!");
		// Continue calls SetActive(false) on the panel's own object, which hides the panel and the
		// button with it.
		Btn ("Continue", round.transform, W / 2, H / 2 - 60, round.gameObject, "SetActive", false);
		round.gameObject.SetActive (false);
	}

	private static void Letters ()
	{
		Transform hud = AppScene (1);
		Transform prefabs = Prefabs ();
		LetterGame game = Main<LetterGame> ("LetterGame");
		string[] items = { "A", "B", "C", "D", "E", "F" };
		game.sprites = Sprites (items);
		game.itemSounds = Clips (Array.ConvertAll (items, item => "say " + item));
		// slots is not set in this method, so whatever LetterGame's slots already holds decides
		// the number of anchors. With 3 slots the anchors fall at x = -4, 0 and 4.
		game.spawnAnchors = new Transform[game.slots.Length];
		for (int i = 0; i < game.slots.Length; i++)
			game.spawnAnchors [i] = Go ("Anchor" + i, null, (i - 1) * 4f, 0f).transform;

		SpriteRenderer card = Spr ("Letter", prefabs, 0f, 0f, "card");
		// The 2.5 by 2.5 box is what makes the card touchable.
		card.gameObject.Box (2.5f, 2.5f);
		TouchElement element = card.gameObject.Add<TouchElement> ();
		// Anim (0.8f) makes states last 0.8 seconds before "Idle" comes back.
		element.anim = card.gameObject.Anim (0.8f);
		element.spriteRenderer = Spr ("Glyph", card.transform, 0f, 0f, "glyph");
		element.colors = new [] { new Color (1f, 0.5f, 0f), new Color (0f, 0.6f, 1f), new Color (0.6f, 0f, 1f) };
		element.successState = "Correct";
		element.failState = "Wrong";
		game.prefab = card.gameObject;
		game.tutorialPrefab = Hand (prefabs);

		game.mascot = MascotObj ("Mascot", null, -5.5f, -3.5f);
		game.particleSystems = new [] { Particles ("Stars") };
		// roundDelay is read right after the component is added, so the game's own default value
		// sets the timer's start. The timer stays hidden until needed.
		game.timer = Timer ("NextRound", hud, game.roundDelay);
		game.timer.gameObject.SetActive (false);
		// Skip sits 80 pixels in from the right edge and starts hidden.
		game.skipButton = Btn ("Skip", hud, W - 80, 60, game, "Skip").gameObject;
		game.skipButton.SetActive (false);
	}

	/// <summary>
	/// The numbers stand 15 units apart on a world space canvas; the camera, which runs the game,
	/// moves from one to the next.
	/// </summary>
	private static void Numbers ()
	{
		Transform hud = AppScene (2);
		// Camera.main must already exist at this point, because the AudioSource and NumberGame go
		// on the camera itself.
		Camera.main.gameObject.Audio ();
		NumberGame game = Camera.main.gameObject.Add<NumberGame> ();
		game.moveCurve = Curve (0, 0, 1, 1);
		game.effect = Particles ("Sparkles");
		game.sounds = Clips ("one", "two", "three", "four", "five");
		// The sounds are set first because their count sizes camPositions: one view for each of
		// the five numbers.
		game.camPositions = new Transform[game.sounds.Length];
		// Overlay lays the canvas out in screen pixels. Switching it to world space and moving it
		// to the origin lets the buttons below use world units.
		Canvas world = Overlay ("Numbers", 0);
		world.worldSpace = true;
		world.transform.position = Vector3.zero;
		for (int i = 0; i < game.camPositions.Length; i++)
		{
			// View i is at x = 15 i with z = -10, as Cam uses. For example, Number3 (i = 2) stands
			// at x = 30 with its view at (30, 0, -10).
			game.camPositions [i] = Go ("View" + i, null, i * 15f, 0f, -10f).transform;
			// The button name counts from 1, but ClickNumber is given the zero-based i. The next
			// line shrinks Btn's 100 by 60 down to 4 by 4 world units.
			Button number = Btn ("Number" + (i + 1), world.transform, i * 15f, 0f, game, "ClickNumber", i);
			((RectTransform)number.transform).sizeDelta = new Vector2 (4f, 4f);
		}
		// Both arrow buttons are children of this one strip, which is the object game.buttons
		// holds.
		game.buttons = Ui ("Arrows", hud, W / 2, 60, W, 100).gameObject;
		Btn ("Prev", game.buttons.transform, 80, 60, game, "Prev");
		Btn ("Next", game.buttons.transform, W - 80, 60, game, "Next");
	}

	private static void FlashCards ()
	{
		Transform hud = AppScene (3);
		Transform prefabs = Prefabs ();
		// Unlike the games built with Main, FlashGame gets no AudioSource.
		FlashGame game = Go ("FlashGame").Add<FlashGame> ();
		game.backgroundRenderer = Spr ("Background", null, 0f, 0f, "plain");
		// Sorting order 1 draws this canvas above order-0 canvases such as the animal scenes.
		Canvas menu = Overlay ("Cards", 1);
		game.canvasGroup = menu.gameObject.Add<CanvasGroup> ();
		string[] animals = { "Cat", "Dog", "Cow" };
		game.cards = new FlashCard[animals.Length];
		for (int i = 0; i < animals.Length; i++)
		{
			// The slots stand at quarters of W: x = W/4, W/2 and 3W/4 for i = 0, 1 and 2.
			RectTransform slot = Ui ("Slot" + i, menu.transform, W * (i + 1) / 4f, H / 2, 200, 260);
			// The face is made 0 by 0 with anchors from 0 to 1, so its size comes from the slot
			// through the anchors rather than from sizeDelta.
			Image face = Img (animals [i] + "Card", slot, W * (i + 1) / 4f, H / 2, 0, 0, animals [i].ToLowerInvariant () + " card");
			((RectTransform)face.transform).anchorMin = Vector2.zero;
			((RectTransform)face.transform).anchorMax = Vector2.one;
			FlashCard card = game.cards [i] = face.gameObject.Add<FlashCard> ();
			card.game = game;
			card.background = S (animals [i] + " meadow");
			// AnimalScene builds the scene under the hidden prefabs holder, so the card holds a
			// template.
			card.scene = AnimalScene (animals [i], prefabs);
			// The curve goes 0, 1, 0 at times 0, 0.5 and 1. At the middle it reaches 1, the "to"
			// end of 1.3, and over 0.3 seconds it returns to the "from" end of 1.
			face.gameObject.Add<UIAnimator> ().animation = Preset ("Pop", MenuController.Animation.Type.Scale, 0.3f, Curve (0, 0, 0.5f, 1, 1, 0), 1, 1.3f);
			face.gameObject.Add<Button> ().onClick.AddCall (card, "Click");
		}
		Btn ("Prev", hud, 60, H / 2, game, "PrevScene");
		Btn ("Next", hud, W - 60, H / 2, game, "NextScene");
		Btn ("Menu", hud, W - 60, H - 50, game, "OpenMenu");
	}

	/// <summary>
	/// An animal's scene: the animal (Posture: its state and sound on enable and on tap), two sounds
	/// by index (AudioPlayer), sparkles on a button (ParticlePlayer) and a sun kept on (AnimActivator).
	/// </summary>
	private static GameObject AnimalScene (string animal, Transform prefabs)
	{
		// The lowercased name builds the asset names: "Cat" gives "cat", "cat sound", "cat name"
		// and "cat song".
		string a = animal.ToLowerInvariant ();
		// The overlay canvas is parented under prefabs, so the whole animal scene is a template.
		Transform canvas = Overlay (animal + "Scene", 0, prefabs).transform;
		Image body = Img (animal, canvas, W / 2, H / 2, 300, 300, a);
		body.gameObject.Audio (A (a + " sound"));
		body.gameObject.Anim ();
		Posture posture = body.gameObject.Add<Posture> ();
		posture.playState = "Wave";
		// The Button added here makes a tap on the animal call Posture.Play.
		body.gameObject.Add<Button> ().onClick.AddCall (posture, "Play");

		GameObject sounds = Go ("Sounds", canvas);
		sounds.Audio ();
		AudioPlayer player = sounds.Add<AudioPlayer> ();
		player.clips = Clips (a + " name", a + " song");
		// Each clip gets its own button passing its index. (j * 2 - 1) is -1 or 1, which puts the
		// buttons at W/2 - 120 and W/2 + 120.
		for (int j = 0; j < player.clips.Length; j++)
			Btn ("Sound" + j, canvas, W / 2 + (j * 2 - 1) * 120, 120, player, "Play", j);

		ParticlePlayer sparkle = Go ("Sparkle", canvas).Add<ParticlePlayer> ();
		// The particle system is a child of the Sparkle object that plays it.
		sparkle.particleSystem = Particles ("Sparkles", sparkle.transform);
		Btn ("Shine", canvas, W / 2, 220, sparkle, "PlayParticles");
		AnimActivator activator = Go ("SunActivator", canvas).Add<AnimActivator> ();
		// The activator's state is true, with the Sun image, made after it, as its target.
		activator.state = true;
		activator.gameObject = Img ("Sun", canvas, W - 150, H - 150, 100, 100, "sun").gameObject;
		return canvas.gameObject;
	}

	private static void Memory ()
	{
		// AppScene's return value is not kept; the board canvas below holds this game's UI.
		AppScene (4);
		Transform board = Overlay ("Board", 0).transform;
		MemoryGame game = Main<MemoryGame> ("MemoryGame", board);
		game.end = Clips ("well done", "great memory");
		game.endEffect = Img ("EndEffect", board, W / 2, H - 100, 400, 100, "fireworks").gameObject;
		game.endEffect.SetActive (false);
		game.turnText = Txt ("Turns", board, W / 2, H - 40);
		Image panel = Img ("NewGame", board, W - 100, H / 2, 160, 300, "panel");
		game.newGameAnim = panel.gameObject.Anim (0.5f, "newgame_idle");
		string[] sizes = { "2x2", "4x4", "6x6" };
		string[] calls = { "SetTwoByTwo", "SetFourByFour", "SetSixBySix" };
		GameObject[] tables = new GameObject[sizes.Length];
		// Eighteen faces is half of 36, the card count of the 6 by 6 table.
		Sprite[] faces = new Sprite[18];
		for (int i = 0; i < faces.Length; i++)
			faces [i] = S ("face " + (i + 1));
		// sizes, calls and tables are parallel by index. Button i stands at y = H/2 + 80, H/2 and
		// H/2 - 80, and its table is n = 2, 4 or 6 cards a side.
		for (int i = 0; i < sizes.Length; i++)
		{
			Btn (sizes [i], panel.transform, W - 100, H / 2 + (1 - i) * 80, game, calls [i]);
			tables [i] = Table ("Table" + sizes [i], board, 2 * (i + 1), faces);
		}
		game.twobytwo = tables [0];
		game.fourbyfour = tables [1];
		game.sixbysix = tables [2];
	}

	/// <summary>
	/// An n by n table of plain card images; MemoryTable makes them cards.
	/// </summary>
	private static GameObject Table (string name, Transform parent, int n, Sprite[] faces)
	{
		// The table's centre is 60 left of and 20 below the point (W / 2, H / 2).
		float x = W / 2 - 60, y = H / 2 - 20;
		// The sides are n * 70, for example 280 for n = 4.
		RectTransform table = Ui (name, parent, x, y, n * 70, n * 70);
		table.gameObject.Audio ();
		MemoryTable t = table.gameObject.Add<MemoryTable> ();
		t.images = faces;
		t.back = S ("card back");
		t.success = A ("match");
		t.fail = A ("no match");
		t.flipUp = A ("flip up");
		t.flipDown = A ("flip down");
		for (int i = 0; i < n * n; i++)
		{
			// Column i % n and row i / n are centred on (x, y) with a 70-pixel pitch. For n = 2,
			// card 0 lands at (x - 35, y + 35) and card 3 at (x + 35, y - 35), so rows go down as
			// i grows.
			Image card = Img ("Card" + i, table, x + (i % n - (n - 1) / 2f) * 70, y + ((n - 1) / 2f - i / n) * 70, 60, 60);
			// The card Button has no listener here, and each card gets its own Animator (0.3
			// seconds, "idle") and AudioSource.
			card.gameObject.Add<Button> ();
			card.gameObject.Anim (0.3f, "idle");
			card.gameObject.Audio ();
		}
		// All three tables are built inactive.
		table.gameObject.SetActive (false);
		return table.gameObject;
	}

	private static void Picnic ()
	{
		Transform hud = AppScene (5);
		// The camera starts at (0, 10, -10), the same point as StartView.
		Camera.main.transform.position = new Vector3 (0f, 10f, -10f);
		Transform prefabs = Prefabs ();
		PicnicGame game = Main<PicnicGame> ("PicnicGame");
		game.startPos = Go ("StartView", null, 0f, 10f, -10f).transform;
		game.gamePos = Go ("GameView", null, 0f, 0f, -10f).transform;
		game.foodPos = Go ("FoodView", null, 30f, 0f, -10f).transform;
		game.feedPos = Go ("FeedView", null, 0f, -3f, -10f).transform;
		// CharacterSpot matches the point that MascotObj gets below, (-4.5, -2.5).
		game.characterPos = Go ("CharacterSpot", null, -4.5f, -2.5f).transform;
		game.foodSpawn = Go ("FoodSpawn", null, -1f, -4.5f).transform;
		game.curve = Curve (0, 0, 1, 1);
		game.description = Txt ("Description", hud, W / 2, H - 100);
		game.successSound = A ("ding");
		game.failSound = A ("buzz");
		game.correctSounds = Clips ("great", "well done");
		game.wrongSounds = Clips ("try again");
		game.pickFoodSound = A ("pick two foods");
		game.picnicSounds = A ("picnic time");
		// Audio returns the AudioSource it adds, so the announcer is that source.
		game.announcer = Go ("Announcer").Audio ();

		string[] names = { "Tom", "Mia" };
		game.characters = new GameObject[names.Length];
		Transform select = Ui ("SelectPanel", hud, W / 2, H / 2, 400, 200);
		for (int i = 0; i < names.Length; i++)
		{
			Mascot mascot = MascotObj (names [i], prefabs, -4.5f, -2.5f);
			// The mouth sits 0.5 right of and 1 above the mascot, with a 1.2 trigger box.
			Feed mouth = Go ("Mouth", mascot.transform, -4f, -1.5f).Add<Feed> ();
			mouth.gameObject.Box (1.2f, 1.2f, true);
			mouth.game = game;
			mouth.mascot = mascot;
			game.characters [i] = mascot.gameObject;
			// Character buttons stand at W/2 - 100 and W/2 + 100. Each one calls SelectCharacter
			// with its index and also hides the select panel.
			Btn (names [i], select, W / 2 + (i * 2 - 1) * 100, H / 2, game, "SelectCharacter", i).onClick.AddCall (select.gameObject, "SetActive", false);
		}

		SpriteRenderer hills = Spr ("Hills", null, 0f, -1f, "hills");
		// scrollAnimators and scrollStates are parallel: the hills animator (2-second states) goes
		// with "Scroll".
		game.scrollAnimators = new [] { hills.gameObject.Anim (2f) };
		game.scrollStates = new [] { "Scroll" };
		SpriteScroller clouds = Go ("Clouds", null, 0f, 4f).Add<SpriteScroller> ();
		// The container spans x from -10 to 10 and y from 3 to 5. The clouds below are placed at x
		// = -6, 0, 6 and 12.
		clouds.container = new Rect (-10f, 3f, 20f, 2f);
		clouds.speed = 0.5f;
		for (int i = 0; i < 4; i++)
			Spr ("Cloud" + i, clouds.transform, -6f + i * 6f, 4f, "cloud").sprite.size = new Vector2 (6f, 2f);

		// Only the pair question gets the selector ring.
		GameObject selector = Spr ("Selector", prefabs, 0f, 0f, "ring").gameObject;
		// NumberQuestion passes three nulls, so it still gets three choices, with no sprites or
		// texts.
		game.questions = new []
		{
			Question ("FruitQuestion", "Which one is the apple?", prefabs, null, c => c.isSprite = true, new [] { "apple" }, new [] { "banana", "pear" }, new [] { "plum", "grapes" }),
			Question ("WordQuestion", "Which word says cat?", prefabs, null, c => c.isText = true, new [] { "cat" }, new [] { "dog", "cow" }, new [] { "hen", "pig" }),
			Question ("NumberQuestion", "Which number is 3?", prefabs, null, c => c.isNumber = true, null, null, null),
			Question ("PairQuestion", "Tap the two red fruits!", prefabs, selector, c => c.isSprite = true, new [] { "strawberry" }, new [] { "cherry" }, new [] { "banana", "lemon" })
		};

		// The basket stands at x = 30, in the same place as FoodView, and starts disabled.
		Basket basket = game.basket = Go ("Basket", null, 30f, -3f).Add<Basket> ();
		basket.enabled = false;
		basket.game = game;
		Spr ("BasketImage", basket.transform, 30f, -3.5f, "basket");
		string[] foods = { "sandwich", "cake", "cookie", "juice", "pie", "cheese", "grapes", "muffin", "melon", "pretzel" };
		basket.foodPrefabs = new GameObject[foods.Length];
		for (int i = 0; i < foods.Length; i++)
		{
			SpriteRenderer food = Spr (foods [i], prefabs, 0f, 0f, foods [i]);
			food.gameObject.Box (1f, 1f);
			// The food templates get a kinematic Rigidbody2D, a box and a Food spring of 5.
			food.gameObject.Add<Rigidbody2D> ().isKinematic = true;
			food.gameObject.Add<Food> ().spring = 5f;
			basket.foodPrefabs [i] = food.gameObject;
		}
		basket.splines = new SplineComputer[3];
		for (int i = 0; i < basket.splines.Length; i++)
		{
			basket.splines [i] = Go ("FoodPath" + i, null, 0f, 0f).Add<SplineComputer> ();
			// Path i starts at (28 + 2i, -3), bends at (27 + 3i, 1.5) and ends at (22 + 3i, 7).
			// For i = 2 that is (32, -3), (33, 1.5) and (28, 7).
			basket.splines [i].points = new [] { new Vector3 (28f + 2f * i, -3f), new Vector3 (27f + 3f * i, 1.5f), new Vector3 (22f + 3f * i, 7f) };
		}
	}

	/// <summary>
	/// A question with three choices in a row; the first is the right one, or with a selector the
	/// first two are. A choice shows a sprite or a text from its list, or a number (3 for the first,
	/// another for the rest).
	/// </summary>
	private static GameObject Question (string name, string description, Transform prefabs, GameObject selector, Action<PicnicChoice> kind, params string[][] choices)
	{
		// The question is made under prefabs, so it is a template.
		GameObject q = Go (name, prefabs);
		q.Anim ();
		PicnicQuestion question = q.Add<PicnicQuestion> ();
		question.description = description;
		for (int i = 0; i < choices.Length; i++)
		{
			// There is one choice per list in choices. With three lists the choices sit at x = -1,
			// 1.5 and 4.
			GameObject g = Go ("Choice" + i, q.transform, -1f + 2.5f * i, 1.5f);
			g.Box (2f, 2f);
			PicnicChoice choice = g.Add<PicnicChoice> ();
			// kind runs before the other fields are set, and each caller's lambda sets one of
			// isSprite, isText or isNumber.
			kind (choice);
			choice.spriteRenderer = g.Add<SpriteRenderer> ();
			// One TextMesh serves as both the text and the number display.
			choice.textText = choice.numberText = g.Add<TextMesh> ();
			// A null list gives an empty sprite array, while texts stays null.
			choice.sprites = Sprites (choices [i] ?? new string[0]);
			choice.texts = choices [i];
			// The first choice's range is 3 to 3. The others get 0 to 9 with 3 excluded, so only
			// the first can show 3.
			choice.fromNumber = choice.toNumber = 3;
			if (i > 0)
			{
				choice.fromNumber = 0;
				choice.toNumber = 9;
				choice.excludeNumber = 3;
			}
			// correctChoice is set at i = 0, before i = 1 reads it when building the pair.
			if (i == 0)
				question.correctChoice = choice;
			if (i == 1 && selector != null)
				question.correctChoices = new [] { question.correctChoice, choice };
		}
		question.isMultiChoice = selector != null;
		question.selector = selector;
		return q;
	}

	private static void Puzzles ()
	{
		Transform hud = AppScene (6);
		Transform prefabs = Prefabs ();
		PuzzleGame game = Go ("PuzzleGame").Add<PuzzleGame> ();
		// Again calls Spawn.
		game.againButton = Btn ("Again", hud, W / 2, 60, game, "Spawn").gameObject;
		Btn ("Prev", hud, 60, H / 2, game, "Prev");
		Btn ("Next", hud, W - 60, H / 2, game, "Next");
		game.puzzles = new [] { Board ("Farm", prefabs), Board ("Train", prefabs) };
	}

	/// <summary>
	/// A board whose four pieces stand in their places, a 2 by 2 square right of the middle, each
	/// over its shadow.
	/// </summary>
	private static GameObject Board (string name, Transform prefabs)
	{
		GameObject board = Go (name, prefabs);
		PuzzleBoard b = board.Add<PuzzleBoard> ();
		// The spawn area covers x from -6 to -3 and y from -4 to 3, left of the square where the
		// pieces stand.
		b.spawnArea = new Rect (-6f, -4f, 3f, 7f);
		b.pieces = new Transform[4];
		for (int i = 0; i < b.pieces.Length; i++)
		{
			// i % 2 picks the column and i / 2 (an integer) picks the row: piece 0 at (2, 1), 1 at
			// (4, 1), 2 at (2, -1) and 3 at (4, -1). The shadow has no collider; the piece gets
			// one.
			Spr ("Slot" + i, board.transform, 2f + i % 2 * 2f, 1f - i / 2 * 2f, name.ToLowerInvariant () + " shadow " + i);
			SpriteRenderer piece = Spr ("Piece" + i, board.transform, 2f + i % 2 * 2f, 1f - i / 2 * 2f, name.ToLowerInvariant () + " " + i);
			piece.gameObject.Box (2f, 2f);
			b.pieces [i] = piece.transform;
		}
		// The Done sprite sits above the square and starts hidden.
		b.endEffect = Spr ("Done", board.transform, 3f, 3.5f, "well done").gameObject;
		b.endEffect.SetActive (false);
		return board;
	}

	private static void Tracing ()
	{
		Transform hud = AppScene (7);
		Transform prefabs = Prefabs ();
		TraceGame game = Main<TraceGame> ("TraceGame");
		game.endEffect = Img ("EndEffect", hud, W / 2, H - 120, 300, 80, "fireworks").gameObject;
		game.againButton = Btn ("Again", hud, W / 2, 60, game, "Again").gameObject;
		Btn ("Prev", hud, 60, H / 2, game, "Previous");
		Btn ("Next", hud, W - 60, H / 2, game, "Next");
		// Both tracers share one star template.
		GameObject star = Spr ("Star", prefabs, 0f, 0f, "star").gameObject;
		// The first vector is the dot; the vectors after it are the path points.
		game.tracers = new []
		{
			Tracer ("TracerA", prefabs, star, new Vector3 (-4f, 2.5f), new Vector3 (-4f, -1f), new Vector3 (0f, 1f), new Vector3 (4f, -1f)),
			Tracer ("TracerB", prefabs, star, new Vector3 (4f, 2.5f), new Vector3 (-3f, 2f), new Vector3 (-3f, -2f), new Vector3 (3f, -2f))
		};
	}

	/// <summary>
	/// A dot to press and a path to trace, in that order.
	/// </summary>
	private static GameObject Tracer (string name, Transform prefabs, GameObject star, Vector3 dot, params Vector3[] points)
	{
		// Main gives the tracer an AudioSource and parents it under prefabs.
		Tracer tracer = Main<Tracer> (name, prefabs);
		tracer.successSounds = Clips ("good", "super");
		// The dot trace comes first in traces, then the line, matching "press, then trace".
		Trace dotTrace = TraceObj ("DotTrace", tracer.transform);
		dotTrace.isDot = true;
		dotTrace.dot = Spr ("Dot", dotTrace.transform, dot.x, dot.y, "dot").transform;
		// TraceObj made the pointer and end effect at the origin, so they are moved onto the dot
		// here.
		dotTrace.pointer.position = dotTrace.endEffect.transform.position = dot;
		dotTrace.dotRenderer = Spr ("DotDone", dotTrace.transform, dot.x, dot.y, "dot done");
		Trace line = TraceObj ("LineTrace", tracer.transform);
		// PathGenerator and ObjectSpawner are given the same SplineComputer.
		SplineComputer spline = line.gameObject.Add<SplineComputer> ();
		spline.points = points;
		line.gameObject.Add<PathGenerator> ().computer = spline;
		line.gameObject.Add<ObjectSpawner> ().computer = spline;
		line.starPrefab = star;
		line.tutorialMoveCurve = Curve (0, 0, 1, 1);
		tracer.traces = new [] { dotTrace, line };
		return tracer.gameObject;
	}

	private static Trace TraceObj (string name, Transform parent)
	{
		GameObject g = Go (name, parent);
		Trace trace = g.Add<Trace> ();
		// The pointer, hand and sparkle all start at the origin as children of the trace.
		trace.pointer = Spr ("Pointer", g.transform, 0f, 0f, "pointer").transform;
		trace.traceHand = Spr ("Hand", g.transform, 0f, 0f, "hand");
		trace.endEffect = Spr ("Sparkle", g.transform, 0f, 0f, "sparkle").gameObject;
		// Colours go from white at the start to green at the end, and the done colour is gold.
		trace.startColor = Color.white;
		trace.endColor = Color.green;
		trace.doneColor = new Color (1f, 0.8f, 0f);
		return trace;
	}

	private static void Videos ()
	{
		Transform hud = AppScene (8);
		VideoPlayer player = Go ("VideoPlayer").Add<VideoPlayer> ();
		player.ids = new [] { "abc123", "def456" };
		// Video buttons stand at W/3 and 2W/3 and pass their index to Play.
		for (int i = 0; i < player.ids.Length; i++)
			Btn ("Video" + i, hud, W * (i + 1) / 3f, H / 2, player, "Play", i);
		// Window builds two windows, each with its message text.
		player.networkWindow = Window<UIWindow> ("Network", hud, "No internet connection. Try again later.");
		player.waitWindow = Window<UIWindow> ("Wait", hud, "Loading the video...");
	}
}
