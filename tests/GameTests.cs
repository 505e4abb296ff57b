// Each test runs the game's own classes in the scenes that the example builds, on frames of 1/60 s.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the stub host. Launch resets all host state, registers the scenes, seeds
/// the random source and loads scene 1. Helpers then click UI by name, send pointer and physics
/// messages, and step frames before asserting on shown text, positions and game state. All tests
/// share static host state, so the assembly turns off parallel runs and each test starts with
/// Launch.
/// </summary>
public class GameTests
{
	// Seeds whose mode of the day is that mode.
	const int PaintDay = 0, BumpDay = 1, BombDay = 2, SoccerDay = 3;
	/// <summary>
	/// Indexed by mode number: the mode-of-the-day test reads modes[CurrentMode], and a finished
	/// Paint tutorial leaves gameMode 2, which is "Paint" here.
	/// </summary>
	static readonly string[] modes = { "Bump", "Soccer", "Paint", "Bomb" };
	/// <summary>
	/// Launch points Host.output here, so the purchase test can find the store's PaymentDeclined
	/// message among the logged lines.
	/// </summary>
	readonly List<string> log = new List<string>();

	/// <summary>
	/// Looked up on each use, because a scene reload destroys the old controller and a stored
	/// reference would then compare equal to null.
	/// </summary>
	static GameController GC => GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	static GameObject Find(string name) => GameObject.Find(name);
	static string Shown(string name) => Find(name).GetComponent<Text>().text;
	static Vector3 At(string name) => Find(name).transform.position;
	/// <summary>
	/// A mode counts as open when its menu button is interactable; the result keeps the order of
	/// modes.
	/// </summary>
	static string[] OpenModes() => modes.Where(m => Find(m).GetComponent<Button>().interactable).ToArray();

	static void Run(float seconds)
	{
		// Steps round(seconds × 60) frames, e.g. Run(4.1f) gives 246 frames and Run(1 / 60f) one.
		for (int i = 0; i < Mathf.Round(seconds * 60); i++) Host.Frame(1 / 60f);
	}

	// A fresh start of the game: nothing kept from an earlier test, the store not yet set up.
	void Launch(int seed)
	{
		Host.Reset();
		Host.output = log.Add;
		foreach (var field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(IAPManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
		// Seeded before the load, so the scene build and the mode of the day draw from the same
		// sequence on every run.
		Host.Seed(seed);
		Host.Load(1);
		// Load only awakens behaviours; this one frame runs their Start.
		Run(1 / 60f);
	}

	// Starts the mode from the menu, declining the tutorial, and runs past the countdown.
	static void Play(string mode)
	{
		// Click returns false when the button is missing, inactive or not interactable, so a
		// closed mode fails the test here.
		Assert.True(Host.Click(mode));
		Assert.True(Host.Click("No"));
		Run(5);
	}

	static void Hold(string controller, float seconds)
	{
		// Goes to every behaviour on the controller object, including its EventTrigger, which runs
		// its PointerDown entries.
		Find(controller).SendMessage("OnPointerDown");
		Run(seconds);
		Find(controller).SendMessage("OnPointerUp");
	}

	static void KillBurgers(params string[] burgers)
	{
		// Leaving the trigger of the first field is what kills a burger. Trigger returns false
		// when the field has no enabled trigger or either object is inactive.
		foreach (var burger in burgers) Assert.True(Host.Trigger(GC.fields[0], Find(burger), false));
	}

	[Fact]
	public void HeldBurgerMovesForwardWhileTurningAndStopsWhenLetGo()
	{
		Launch(PaintDay);
		Host.Click("Team1");
		Play("Paint");
		var burger = Find("Mr Brown").transform;
		var start = burger.position;
		var facing = burger.up;
		Hold("Controller1", .1f);
		var moved = burger.position - start;
		// Holding for 0.1 s is 6 frames, so 0.4–0.7 units means roughly 4–7 units a second. The
		// 5–20° drift from the facing comes from the burger turning while it moves.
		Assert.InRange(moved.magnitude, .4f, .7f);
		Assert.InRange(Vector2.Angle(moved, facing), 5, 20);
		Run(.1f);
		var stopped = burger.position;
		var angle = burger.rotation.eulerAngles.z;
		Run(.5f);
		// After release plus 0.1 s to settle, the burger stays in place while its rotation keeps
		// changing.
		Assert.Equal(stopped, burger.position);
		Assert.NotEqual(angle, burger.rotation.eulerAngles.z);
	}

	[Fact]
	public void AiBurgersHeadForTheNearestBurgerOrForTheBallInSoccer()
	{
		Launch(BumpDay);
		Play("Bump");
		// Each burger's distance to its nearest other burger right after the countdown; two
		// seconds later every one must be more than a unit closer.
		var nearest = Scenes.Burgers.Select(b => Scenes.Burgers.Where(o => o != b).Min(o => (At(o) - At(b)).magnitude)).ToList();
		Run(2);
		Assert.All(Scenes.Burgers.Select((b, i) => Scenes.Burgers.Where(o => o != b).Min(o => (At(o) - At(b)).magnitude) < nearest[i] - 1), Assert.True);

		Launch(SoccerDay);
		Play("Soccer");
		var distances = Scenes.Burgers.Select(b => (At(b) - At("Ball")).magnitude).ToList();
		Run(2);
		Assert.All(Scenes.Burgers.Select((b, i) => (At(b) - At("Ball")).magnitude < distances[i] - 1), Assert.True);
	}

	[Fact]
	public void BumpBurgersThatLeaveTheFieldDieUntilTheWinnerIsNamedInItsColour()
	{
		Launch(BumpDay);
		Host.Click("Bump");
		Host.Click("No");
		Run(1);
		// Only 1 s after the click, the countdown is still running, so this exit leaves Mr Pink
		// alive.
		KillBurgers("Mr Pink");
		Assert.NotNull(Find("Mr Pink"));
		Run(4);
		KillBurgers("Mr Pink", "Mr Brown");
		Run(.1f);
		Assert.Null(Find("Mr Pink"));
		// Find gives null once the indicator is gone, and the Object-to-bool conversion turns null
		// into false.
		Assert.False(Find("Indicator3"));
		Assert.True(Find("Indicator2"));
		KillBurgers("Mr Green");
		Assert.True(GC.gameOver);
		Run(2.1f);
		Assert.Equal($"<color=#27C9C4>Mr Blue</color><color=#ffffff>{System.Environment.NewLine}wins!</color>", Shown("Winner"));
	}

	[Fact]
	public void SoccerGoalsScoreForTheOtherSideUntilSoccerScoreToWin()
	{
		Launch(SoccerDay);
		Play("Soccer");
		var ball = Find("Ball");
		Assert.True(Host.Trigger(Find("Goal2"), ball, true));
		Assert.Equal("1 : 0", Shown("Score"));
		// False because, right after a goal, one of the two objects is inactive or the goal's
		// trigger is disabled; after 4.1 s the ball is back at the origin and play resumes.
		Assert.False(Host.Trigger(Find("Goal1"), ball, true));
		Run(4.1f);
		Assert.Equal(Vector3.zero, ball.transform.position);
		Host.Trigger(Find("Goal1"), ball, true);
		Assert.Equal("1 : 1", Shown("Score"));
		// Two more goals on Goal2 make 3 : 1, which ends the match for the left team.
		for (int goal = 0; goal < 2; goal++)
		{
			Run(4.1f);
			Host.Trigger(Find("Goal2"), ball, true);
		}
		Run(4.1f);
		Assert.Equal("3 : 1", Shown("Score"));
		Assert.StartsWith("Left team", Shown("Winner"));
	}

	[Fact]
	public void BombPassesOnCollisionAndEachExplosionBringsANewBombForAnyBurgerLeft()
	{
		// Player indices that carried the next bomb. Across the four seeds, index 2 must turn up
		// at least once.
		var carriers = new HashSet<int>();
		foreach (var seed in new[] { BombDay, 4, 6, 8 })
		{
			Launch(seed);
			Play("Bomb");
			var bomb = GC.bomb.GetComponent<BombScript>();
			Assert.Equal("Mr Brown", bomb.target.name);
			Host.Collide(Find("Mr Brown"), Find("Mr Blue"));
			// Single() also fails if Hit played more or fewer times than once after the first
			// collision.
			Assert.Equal("Hit", Find("Mr Brown").GetComponent<AudioSource>().played.Single().name);
			Host.Collide(Find("Mr Brown"), Find("Mr Blue"));
			Assert.Equal("Mr Blue", bomb.target.name);
			Run(.1f);
			Assert.Equal(At("Mr Blue"), bomb.transform.position);
			// Waits out the bomb's remaining time, plus 0.1 s for the explosion to happen.
			Run(GC.bombTimer + .1f);
			Assert.Null(Find("Mr Blue"));
			// A destroyed bomb converts to false through Object's bool operator.
			Assert.False(bomb);
			Run(2);
			var next = GC.bomb.GetComponent<BombScript>();
			Assert.True(next != bomb && next.gameObject.activeInHierarchy);
			Assert.Contains(next.target.gameObject, GC.players);
			Assert.Equal(3, GC.players.Count);
			carriers.Add(GC.players.IndexOf(next.target.gameObject));
		}
		Assert.Contains(2, carriers);
	}

	[Fact]
	public void PaintRoundEndsWithTheColourThatCoveredMost()
	{
		Launch(PaintDay);
		Play("Paint");
		// A burger at the texture's top right corner, then at its right edge, paints up to the border and not round it.
		var brown = Find("Mr Brown").GetComponent<Paint>();
		foreach (var y in new[] { 88.5f, 0 })
		{
			brown.transform.position = new Vector3(88.5f, y, 0);
			Run(1 / 60f);
		}
		var texture = GC.targetTexture.GetPixels32();
		var colour = (Color32)brown.paintColor;
		// GetPixels32 is a 256×256 array, so skipping 250 rows leaves the last six rows. Column 0
		// of every row is the left edge, which painting at the right edge must not reach.
		Assert.Contains(colour, texture.Skip(250 * 256));
		Assert.DoesNotContain(colour, Enumerable.Range(0, 256).Select(row => texture[row * 256]));
		Run(20);
		// the winner is counted on another thread
		SpinWait.SpinUntil(() => { Host.Frame(1 / 60f); return Find("WinnerPanel"); }, 5000);
		Assert.Matches("^<color=#(FFBA65>Mr Brown|27C9C4>Mr Blue|FE5076>Mr Pink|A8F984>Mr Green)</color>", Shown("Winner"));

		var pink = new Color32(254, 80, 118, 255);
		var pixels = new List<Color> { pink, pink, new Color32(39, 201, 196, 255), new Color32(39, 201, 196, 128), new Color32(39, 201, 196, 128), new Color(1, 1, 1, 0) };
		// Pink is expected with two pixels, although blue's RGB is on three of them, only one of
		// which is opaque.
		Assert.Equal((Color)pink, GC.GetColorWinner(pixels));
	}

	[Fact]
	public void CameraCentresOnItsObjectsAndKeepsItsDepth()
	{
		Launch(BumpDay);
		Play("Bump");
		// The camera should sit at the mean of the four players' positions and keep z = -10.
		var centre = GC.players.Aggregate(Vector3.zero, (sum, p) => sum + p.transform.position) / 4;
		var camera = Camera.main.transform.position;
		Assert.Equal(centre.x, camera.x, 3);
		Assert.Equal(centre.y, camera.y, 3);
		Assert.Equal(-10, camera.z);
	}

	[Fact]
	public void ModeOfTheDayOpensOneModeForTheDayUnlessASpinInsists()
	{
		Launch(BombDay);
		Assert.Equal(new[] { "Bomb" }, OpenModes());
		Assert.False(Host.Click("Soccer"));
		GC.RestartGame();
		Run(.1f);
		Assert.Equal(new[] { "Bomb" }, OpenModes());
		// The first spin opens the mode stored as CurrentMode in place of Bomb; a second spin
		// brings up SwitchModePanel.
		Host.Click("SwitchMode");
		Assert.Equal(new[] { modes[PlayerPrefs.GetInt("CurrentMode")] }, OpenModes());
		Assert.NotEqual(new[] { "Bomb" }, OpenModes());
		Host.Click("SwitchMode");
		Assert.True(Find("SwitchModePanel"));
	}

	[Fact]
	public void PurchaseIsDeclinedUnlessPaidThenOpensAllModesAndRemovesTheAds()
	{
		Launch(PaintDay);
		Assert.Equal("$1.99", Shown("Price"));
		Host.Click("UnlockAll");
		Assert.Contains(log, l => l.Contains("PaymentDeclined"));
		Assert.Equal(new[] { "Paint" }, OpenModes());

		// Until this call the stub store declines the purchase, as the first click above shows.
		UnityPurchasing.PayForTest("unlockall");
		Host.Click("UnlockAll");
		Assert.Equal(modes, OpenModes());
		Run(1.1f);
		// 1.1 s after paying, no Monetizer-tagged object is left, and the later round shows no
		// banner.
		Assert.Null(GameObject.FindGameObjectWithTag("Monetizer"));
		Play("Bomb");
		Assert.False(AppodealManager.Instance.bannerShown);
	}

	[Fact]
	public void TutorialRunsOnInputAndFinishLeadsBackToTheChosenMode()
	{
		Launch(PaintDay);
		Host.Click("Paint");
		Assert.True(Host.Click("Yes"));
		Run(.1f);
		Assert.Equal("Your burger is always rotating", Shown("Step"));
		Host.Click("Next");
		Assert.Equal("Hold to move forward", Shown("Step"));
		Host.Click("Next");
		Assert.Equal("Reach the target", Shown("Step"));
		// At "Reach the target" the Next button cannot be tapped; the step advances only by
		// steering the burger.
		Assert.False(Host.Click("Next"));
		Run(1.8f);
		for (int i = 0; i < 3; i++)
		{
			// Three presses of 0.25 s, each followed by 1.75 s of waiting, are enough to reach the
			// targets.
			Hold("Controller", .25f);
			Run(1.75f);
		}
		Assert.Equal("Well done!", Shown("Step"));
		Assert.Equal("Finish", Shown("NextText"));
		Host.Click("Next");
		Run(.1f);
		Assert.Equal(2, GC.gameMode);
		Assert.True(Find("PaintField"));
		Assert.Null(Find("TutorialAsk"));
		Run(4.5f);
		Assert.Equal("19", Shown("Timer"));
	}

	[Fact]
	public void LanguagesSwitchWithTheirFontAndFallBackToEnglish()
	{
		var culture = CultureInfo.CurrentCulture;
		// Set only around Launch and restored in finally even if Launch throws, so later tests run
		// under the original culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Launch(PaintDay); }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal("Wähle deine Burger", Shown("SelectYourBurgers"));
		Assert.Equal("Font0", Find("SelectYourBurgers").GetComponent<Text>().font.name);

		var lm = Find("LangManager").GetComponent<LangManager>();
		foreach (var language in new[] { "Azerbaijani", "Turkish", "English", "Russian", "Spanish", "French", "German" })
		{
			lm.setLanguage(language);
			Assert.Equal(language, PlayerPrefs.GetString("GameLanguage"));
			// Every listed language must give the four burgers four distinct names.
			Assert.Equal(4, GC.players.Select(p => p.GetComponent<BurgerController>().MyName).Distinct().Count());
			Assert.Contains("\\n", lm.currentLangStrings.Wins);
		}
		// An unknown language falls back to the English strings and to Font1.
		lm.setLanguage("Klingon");
		Assert.Equal("Select your burgers", Shown("SelectYourBurgers"));
		Assert.Equal("Font1", Find("SelectYourBurgers").GetComponent<Text>().font.name);
	}

	[Fact]
	public void RoundEndWithNoAdLoadedShowsTheSelfAdAndLaterTheRatePrompt()
	{
		Launch(BumpDay);
		Play("Bump");
		for (int round = 1; round <= 4; round++)
		{
			// Leaves only Mr Blue, which ends the round.
			KillBurgers("Mr Pink", "Mr Brown", "Mr Green");
			Run(4.1f);
			// The self ad shows after rounds 1–3 and the rate prompt after round 4, so three
			// SelfAdShown events are expected.
			Assert.Equal(round < 4, (bool)Find("SelfAd"));
			Assert.Equal(round == 4, (bool)Find("RateUs"));
			Host.Click("Replay");
			Run(3);
		}
		Assert.Equal(3, UnityEngine.Analytics.Analytics.events.Count(e => e == "SelfAdShown"));
	}

	[Fact]
	public void DailyReminderRepeatsDailyUntilAModeIsPlayedThenEveryFourDays()
	{
		Launch(PaintDay);
		// 86400 s is one day. After a mode has been played the repeat becomes 345000 s, just under
		// four days (345600 s).
		Assert.Equal(86400, LocalNotification.pending[1].repeat);
		Play("Paint");
		GC.RestartLevel();
		Run(.1f);
		Assert.Equal(345000, LocalNotification.pending[1].repeat);
	}

	[Fact]
	public void PauseStopsTheRoundUntilResumedAndSwitchesAreRemembered()
	{
		Launch(BombDay);
		Host.Click("Music");
		Host.Click("Sounds");
		Play("Bomb");
		Host.PressKey(KeyCode.Escape);
		// PressKey marks Escape as down on the next frame; the second frame lets the pause take
		// effect.
		Run(2 / 60f);
		Assert.Equal(0, Time.timeScale);
		var timer = GC.bombTimer;
		Run(1);
		// With timeScale 0, deltaTime is 0, so the bomb timer cannot run down.
		Assert.Equal(timer, GC.bombTimer);
		Host.Click("Resume");
		Run(1);
		Assert.True(GC.bombTimer < timer);

		GC.RestartGame();
		Run(.1f);
		// Music and Sounds were switched off before the round; they must still be off after
		// RestartGame.
		Assert.False(Find("Music").GetComponent<Toggle>().isOn);
		Assert.False(GC.musicEngine.GetComponent<AudioSource>().enabled);
		Assert.False(GC.sounds);
	}
}
