// The host's scenes, built in code as the editor would have saved them: the main scene (1) and the tutorial
// scene (2), each object wired as the inspector would wire it, with blank placeholders for art, fonts and
// sound. The example and the tests both use them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Index i names the burger whose start corner is starts[i] and whose paint is colors[i]; the
	/// tutorial's burger takes index 0.
	/// </summary>
	public static readonly string[] Burgers = { "Mr Brown", "Mr Blue", "Mr Pink", "Mr Green" };
	static readonly Color32[] colors = { new Color32(255, 186, 101, 255), new Color32(39, 201, 196, 255), new Color32(254, 80, 118, 255), new Color32(168, 249, 132, 255) };
	/// <summary>
	/// The order is used twice: it names the buttons of the language list and the icons given to
	/// LangManager, so icon i belongs to language i.
	/// </summary>
	static readonly string[] languages = { "Azerbaijani", "Turkish", "English", "Russian", "Spanish", "French", "German" };
	/// <summary>
	/// Local positions of the four player parents, one per corner; Player1 sits at (-4, 4), the top
	/// left.
	/// </summary>
	static readonly Vector3[] starts = { new Vector3(-4, 4, 0), new Vector3(4, 4, 0), new Vector3(-4, -4, 0), new Vector3(4, -4, 0) };

	/// <summary>
	/// Scene 1 must be registered before Host.Load(1), and TutorialController returns to the main
	/// scene by that number.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene(1, MainScene);
		Host.RegisterScene(2, TutorialScene);
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The component is added first and then handed to set, so each field a builder assigns lands
	/// on the added instance before it is returned.
	/// </summary>
	static T With<T>(GameObject go, Action<T> set = null) where T : Component, new()
	{
		var c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject At(GameObject go, Vector3 position)
	{
		go.transform.localPosition = position;
		return go;
	}

	static GameObject Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>().gameObject;

	static GameObject Click(string name, GameObject parent, params Action[] calls)
	{
		var button = With<Button>(Make(name, parent));
		foreach (var call in calls) button.onClick.AddListener(call);
		return button.gameObject;
	}

	// A button with its label in a child.
	static GameObject Labelled(string name, GameObject parent, params Action[] calls)
	{
		var button = Click(name, parent, calls);
		Label(name + "Text", button);
		return button;
	}

	static Toggle Switch(string name, GameObject parent, params Action<bool>[] calls)
	{
		var toggle = With<Toggle>(Make(name, parent));
		foreach (var call in calls) toggle.onValueChanged.AddListener(call);
		return toggle;
	}

	static void Key(GameObject go, KeyCode key, ToggleKey.Mode mode) => With<ToggleKey>(go, k => { k.button = key; k.mode = mode; });

	static List<AudioClip> Sounds(params string[] names) => names.Select(n => new AudioClip { name = n }).ToList();

	// The player's on-screen controller: holds its burger's move while pressed.
	static GameObject Controller(string name, GameObject parent, BurgerController burger, KeyCode key)
	{
		var controller = Make(name, parent);
		var trigger = With<EventTrigger>(controller);
		// Two entries: pointer down calls Move(true), pointer up Move(false); each pass of foreach
		// has its own hold, so each lambda keeps its own value.
		foreach (var hold in new[] { true, false })
		{
			var entry = new EventTrigger.Entry { eventID = hold ? EventTriggerType.PointerDown : EventTriggerType.PointerUp };
			entry.callback.AddListener(data => burger.Move(hold));
			trigger.triggers.Add(entry);
		}
		Key(controller, key, ToggleKey.Mode.EventTrigger);
		return controller;
	}

	static BurgerController Burger(string name, GameObject parent)
	{
		var burger = Make(name, parent);
		burger.AddComponent<Rigidbody2D>();
		burger.AddComponent<CircleCollider2D>();
		burger.AddComponent<Animator>();
		// The Hit clip is what BurgerController.OnCollisionEnter2D plays on each collision.
		With<AudioSource>(burger, a => a.clip = new AudioClip { name = "Hit" });
		With<ShadowScript>(Make("Shadow", burger), s => s.pos = new Vector3(.1f, -.1f, 0));
		// BurgerController comes last, after the Rigidbody2D, Animator and AudioSource it fetches
		// with GetComponent; at 180 degrees a second it turns a full circle every 2 seconds.
		return With<BurgerController>(burger, b => { b.rotationSpeed = 180; b.speed = 6; });
	}

	// The four burgers of a field, each the child 0 of "Player1" to "Player4"; child 3 holds its selection glow.
	static List<GameObject> Players(GameObject root, string parentName, Texture2D texture)
	{
		var players = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			var parent = At(Make(parentName + (i + 1), root), starts[i]);
			var burger = Burger(Burgers[i], parent);
			// All four burgers get a BurgerAI.
			burger.gameObject.AddComponent<BurgerAI>();
			// Paint starts disabled; all burgers of both fields share the one texture passed in,
			// each with its own colour.
			With<Paint>(burger.gameObject, p => { p.enabled = false; p.radius = 4; p.step = .5f; p.paintColor = colors[i]; p.targetTexture = texture; });
			With<MoveAndRotateWith>(Make("Label", parent), m => { m.target = burger.transform; m.move = true; });
			With<MoveAndRotateWith>(Make("Ring", parent), m => { m.target = burger.transform; m.move = m.rotate = true; });
			Make("SelectionGlow", Make("Selection", parent)).AddComponent<SpriteRenderer>();
			players.Add(burger.gameObject);
		}
		return players;
	}

	// The language manager, and its button that opens the list of languages under `parent`.
	static LangManager Languages(GameObject canvas, GameObject parent)
	{
		// Declared before the button because the button's lambda captures list, which is only
		// assigned after it.
		GameObject list = null;
		var langToggle = Click("Language", parent, () => list.SetActive(true));
		langToggle.AddComponent<Image>();
		// The list starts hidden; the Language button shows it, and each language button hides it
		// again.
		list = Make("Languages", parent, false);
		var lm = With<LangManager>(Make("LangManager"), l =>
		{
			l.canvas = canvas;
			l.langToggle = langToggle;
			l.fonts = new[] { new Font { name = "Font0" }, new Font { name = "Font1" } };
			l.langIcons = languages.Select(n => new Sprite { name = n }).ToArray();
		});
		// Each language's button calls setLanguage with that name, then hides the list; the
		// foreach variable is fresh each pass, so each button keeps its own language.
		foreach (var language in languages)
			Click(language, list, () => lm.setLanguage(language), () => list.SetActive(false));
		return lm;
	}

	public static void MainScene()
	{
		// The GameController tag is how BurgerAI, BurgerController, GameModes and GoalScript find
		// this component.
		var gc = With<GameController>(Make("GameController", tag: "GameController"), g => { g.SoccerScoreToWin = 3; g.Timer = 20; g.bombTimer = 10; });
		var camera = At(Make("Main Camera", tag: "MainCamera"), new Vector3(0, 0, -10));
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFollow>();
		Make("EventSystem");
		// GameModes.Start spins the mode and reads UIElements[5], so it relies on the canvas built
		// further down.
		Make("GameModes", tag: "GameModes").AddComponent<GameModes>();
		var music = Make("MusicEngine");
		music.AddComponent<AudioSource>();
		gc.musicEngine = With<MusicEngine>(music, m => m.music = Sounds("BumpTrack", "SoccerTrack", "PaintTrack", "BombTrack"));
		var sound = Make("SoundEngine");
		sound.AddComponent<AudioSource>();
		gc.soundEngine = With<SoundEngine>(sound, s => s.sounds = Sounds("Goal", "Explosion", "Whistle"));

		// the fields: bump, soccer, paint, bomb, then the menu's preview
		gc.fields = new[] { "BumpField", "SoccerField", "PaintField", "BombField", "Preview" }.Select(n => Make(n, active: n == "Preview")).ToList();
		// Bump mode's field edge: BurgerController compares the collider it exits with this one,
		// the only collider on BumpField, and in bump mode, with the game not over, calls
		// Player_Die when they match.
		With<CircleCollider2D>(gc.fields[0], c => c.isTrigger = true);
		gc.bumpSpawns = Make("BumpSpawns", gc.fields[0]);
		for (int i = 1; i <= 4; i++) Make("Spawn" + i, gc.bumpSpawns, false);
		// Goal1 at x = -12 and Goal2 at x = 12; GoalScript reports its object's name, so these
		// names reach SoccerScored.
		gc.goals = new[] { -12, 12 }.Select((x, i) => At(Make("Goal" + (i + 1), gc.fields[1]), new Vector3(x, 0, 0))).ToList();
		foreach (var goal in gc.goals)
		{
			// The first box is the trigger GoalScript listens on; the second, plain box stays
			// solid.
			With<BoxCollider2D>(goal, c => c.isTrigger = true);
			goal.AddComponent<BoxCollider2D>();
			goal.AddComponent<GoalScript>();
		}
		var walls = Make("Walls", gc.fields[2]);
		for (int i = 1; i <= 4; i++) Make("WallShadow", Make("Wall" + i, walls));
		walls.AddComponent<PaintWalls>();

		// One 256 by 256 texture, shared by the eight Paint components of both fields.
		gc.targetTexture = new Texture2D(256, 256);
		gc.playersRootParent = Make("Players", active: false);
		gc.players = Players(gc.playersRootParent, "Player", gc.targetTexture);
		gc.demoPlayers = Players(gc.fields[4], "Demo", gc.targetTexture);
		At(Make("Jelly", gc.fields[4]), new Vector3(40, 40, 0)).AddComponent<SoftBody>();

		gc.ballHolder = Make("BallHolder", active: false);
		var ball = Make("Ball", gc.ballHolder);
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<CircleCollider2D>();
		// BurgerAI chases GC.ball in mode 1 and GoalScript compares with it, so this object must
		// be the one assigned.
		gc.ball = ball;
		gc.bomb = Make("Bomb", active: false);
		// One bomb, first carried by Mr Brown; every player's BurgerController holds this same
		// BombScript, so a collision can hand it on by changing target.
		var bomb = With<BombScript>(gc.bomb, b => b.target = gc.players[0].transform);
		gc.players.ForEach(p => p.GetComponent<BurgerController>().bomb = bomb);
		gc.bombPrefab = Host.Asset(Make("Bomb"));
		gc.bombPrefab.AddComponent<BombScript>();
		gc.explosion = Host.Asset(Make("Explosion"));
		Make("Blast", gc.explosion);
		gc.goalCelebration = Host.Asset(Make("GoalCelebration"));
		gc.monetizerPrefab = Host.Asset(Make("Monetizer", tag: "Monetizer"));
		gc.monetizerPrefab.AddComponent<IAPManager>();
		With<MonetizerScript>(gc.monetizerPrefab, m => { m.enabled = false; m.roundsToVideo = 1; });

		// the canvas, UIElements 0 to 20
		var ui = new GameObject[21];
		// Slot 6 is the canvas; the slots' numbers are what the game reads, such as UIElements[5]
		// in GameModes.
		var canvas = ui[6] = Make("Canvas");
		var canvasAnimator = canvas.AddComponent<Animator>();
		canvas.AddComponent<AudioSource>();
		var menu = Make("Menu", canvas);
		ui[11] = Label("SelectYourBurgers", menu);
		ui[7] = Make("Teams", menu);
		var selection = ui[7].AddComponent<PlayerSelectionScript>();
		for (int i = 1; i <= 4; i++) Switch("Team" + i, ui[7], on => selection.RegisterLastPlayers(), on => gc.CheckTeamFullness());
		Make("Ready", ui[7]).AddComponent<Animator>();
		// n copies i because the for variable is shared by all passes: without it, every Humans
		// button would call SetHumanPlayers(5), the value i ends at.
		for (int i = 0; i <= 4; i++) { var n = i; Click("Humans" + i, menu, () => gc.SetHumanPlayers(n)); }

		ui[5] = Make("ModeMenu", menu);
		// Modes must stay child 0 of ModeMenu: SetupButtons takes GetChild(0), then child i for
		// flag i of OpenMode.
		var modes = Make("Modes", ui[5]);
		// Select pairs each name with its index, so Bump is mode 0, Soccer 1, Paint 2 and Bomb 3,
		// the numbers the scripts test gameMode against.
		foreach (var (name, mode) in new[] { "Bump", "Soccer", "Paint", "Bomb" }.Select((n, i) => (n, i)))
			Click(name, modes, () => gc.SetMode(mode), () => menu.SetActive(false), gc.PreSetupLevel).AddComponent<Image>();
		ui[12] = Label("SelectGameMode", ui[5]);
		Click("SwitchMode", ui[5], gc.SwitchMode);
		ui[18] = Label("Price", Click("UnlockAll", ui[5], gc.BuyUnlockingEverything));
		gc.musicToggles = new List<GameObject> { Switch("Music", ui[5], gc.SwitchMusic).gameObject };
		gc.soundToggles = new List<GameObject> { Switch("Sounds", ui[5], gc.SwitchSounds).gameObject };
		var lm = Languages(canvas, ui[5]);
		var switchPanel = Make("SwitchModePanel", ui[5], false);
		Click("WatchAd", switchPanel, gc.ShowRewarded, () => switchPanel.SetActive(false));
		Click("CloseSwitch", switchPanel, () => switchPanel.SetActive(false));
		ui[19] = Make("TutorialAgain", canvas, false);
		Click("Tutorial", ui[5], () => ui[19].SetActive(true));

		ui[0] = Label("Score", canvas);
		ui[0].SetActive(false);
		ui[3] = Label("Timer", canvas);
		ui[4] = Make("Indicators", canvas, false);
		for (int i = 1; i <= 4; i++) Make("Indicator" + i, ui[4]).AddComponent<Image>();
		var pausePanel = Make("PausePanel", canvas, false);
		ui[17] = Make("PauseButtons", canvas);
		// Two pause toggles, each calling SwitchPause and then showing or hiding PausePanel with
		// the toggle's new value.
		var pauses = new[] { "Pause", "PauseBump" }.Select(n => Switch(n, ui[17], gc.SwitchPause, pausePanel.SetActive)).ToList();
		pauses.ForEach(p => { Label(p.name + "Text", p.gameObject); Key(p.gameObject, KeyCode.Escape, ToggleKey.Mode.Toggle); });
		pauses[1].gameObject.SetActive(false);
		// Resume turns both toggles off, whichever of them is showing; ui[13] is its label.
		ui[13] = Label("ResumeText", Click("Resume", pausePanel, () => pauses.ForEach(p => p.isOn = false)));
		Click("Restart", pausePanel, gc.RestartLevel);
		Click("Home", pausePanel, gc.RestartGame);
		Click("ClearData", pausePanel, gc.ClearUserData);
		Click("Quit", pausePanel, gc.QuitGame);

		ui[1] = Make("WinnerPanel", canvas, false);
		ui[2] = Label("Winner", ui[1]);
		Key(Click("Replay", ui[1], gc.RestartLevel), KeyCode.R, ToggleKey.Mode.Button);
		Key(Click("Menu", ui[1], gc.RestartGame), KeyCode.M, ToggleKey.Mode.Button);
		ui[8] = Make("SelfAd", canvas, false);
		Click("OpenAd", ui[8], () => gc.CloseSelfAd(true));
		Click("CloseAd", ui[8], () => gc.CloseSelfAd(false));
		ui[15] = Make("TutorialAsk", canvas, false);
		Label("TutorialAskText", ui[15]);
		Labelled("Yes", ui[15], gc.LoadTutorial);
		Labelled("No", ui[15], () => ui[15].SetActive(false), gc.SetupLevel);
		Label("TutorialAgainText", ui[19]);
		Labelled("TutorialYes", ui[19], gc.LoadTutorial);
		Labelled("TutorialNo", ui[19], () => ui[19].SetActive(false));
		ui[16] = Make("Error", canvas, false);
		Label("ErrorText", ui[16]);
		Labelled("Okay", ui[16], () => ui[16].SetActive(false));
		ui[20] = Make("RateUs", canvas, false);
		Label("RateText", ui[20]);
		Labelled("Skip", ui[20], () => ui[20].SetActive(false));
		Click("Rate", ui[20], gc.RateGamePressed, () => ui[20].SetActive(false));
		// With these spares every slot from 0 to 20 holds an object.
		foreach (var i in new[] { 9, 10, 14 }) ui[i] = Make("Spare" + i, canvas);
		With<MainCanvasScript>(canvas, m => m.textHolder = Label("Countdown", canvas).GetComponent<Text>());
		// Triggers fired on the canvas Animator run these: TutorialAsk shows the tutorial
		// question, LevelRestart hides the menu.
		canvasAnimator.clips["TutorialAsk"] = () => ui[15].SetActive(true);
		canvasAnimator.clips["LevelRestart"] = () => menu.SetActive(false);
		gc.UIElements = ui;
		gc.langController = lm.gameObject;

		var controls = Make("Controls", canvas);
		var keys = new[] { KeyCode.A, KeyCode.F, KeyCode.J, KeyCode.L };
		// Keys A, F, J and L hold players 1 to 4 in turn.
		for (int i = 0; i < 4; i++) Controller("Controller" + (i + 1), controls, gc.players[i].GetComponent<BurgerController>(), keys[i]);
	}

	public static void TutorialScene()
	{
		// The tutorial's controller carries the GameController tag too, so scripts searching by
		// tag find this object, which has no GameController component.
		var tc = With<TutorialController>(Make("TutorialController", tag: "GameController"), t => t.reachDistance = 1.5f);
		At(Make("Main Camera", tag: "MainCamera"), new Vector3(0, 0, -10)).AddComponent<Camera>();
		Make("EventSystem");
		var canvas = Make("Canvas");
		tc.stepText = Label("Step", canvas).GetComponent<Text>();
		tc.button = Labelled("Next", canvas, tc.NextStep).GetComponent<Button>();
		Key(tc.button.gameObject, KeyCode.Return, ToggleKey.Mode.Button);
		tc.burger = Burger(Burgers[0], Make("Player1")).transform;
		// The target starts hidden, 5 units from the burger at the origin and so beyond the 1.5
		// reach, until step 2 shows it.
		tc.target = At(Make("Target", active: false), new Vector3(0, 5, 0)).transform;
		Controller("Controller", canvas, tc.burger.GetComponent<BurgerController>(), KeyCode.Space);
		Languages(canvas, canvas);
	}
}
