using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Players of the opened scene
	/// </summary>
	public List<GameObject> players;
	/// <summary>
	/// Players of the game mode preview scene
	/// </summary>
	public List<GameObject> demoPlayers;
	/// <summary>
	/// The different available fields
	/// </summary>
	public List<GameObject> fields;
	/// <summary>
	/// The goals of the soccer field
	/// </summary>
	public List<GameObject> goals;
	/// <summary>
	/// All the music toggles
	/// </summary>
	public List<GameObject> musicToggles;
	/// <summary>
	/// All the sounds toggles
	/// </summary>
	public List<GameObject> soundToggles;

	public GameObject playersRootParent;
	public GameObject goalCelebration;
	public GameObject monetizer;
	public GameObject monetizerPrefab;
	/// <summary>
	/// The lang controller game object
	/// </summary>
	public GameObject langController;
	/// <summary>
	/// The lang controller prefab
	/// </summary>
	public GameObject langControllerPrefab;
	/// <summary>
	/// The current language strings after the lang controller is found
	/// </summary>
	public StringsSet currentLangStrings;
	/// <summary>
	/// The music engine component
	/// </summary>
	public MusicEngine musicEngine;
	/// <summary>
	/// The sound engine component
	/// </summary>
	public SoundEngine soundEngine;
	/// <summary>
	/// The soccer team 1 score
	/// </summary>
	int soccerTeam1Score;
	/// <summary>
	/// The soccer team 2 score
	/// </summary>
	int soccerTeam2Score;
	/// <summary>
	/// All the UI elements
	/// </summary>
	public GameObject[] UIElements;
	/// <summary>
	/// The soccer field ball
	/// </summary>
	public GameObject ball;
	/// <summary>
	/// The ball holder
	/// </summary>
	public GameObject ballHolder;
	/// <summary>
	/// The bomb object
	/// </summary>
	public GameObject bomb;
	/// <summary>
	/// The bomb prefab
	/// </summary>
	public GameObject bombPrefab;
	/// <summary>
	/// The bump spawns (bump mode)
	/// </summary>
	public GameObject bumpSpawns;
	/// <summary>
	/// The explosion effect
	/// </summary>
	public GameObject explosion;

	/// <summary>
	/// The game mode of the current game
	/// </summary>
	public int gameMode;
	/// <summary>
	/// The amount of goals needed to win the soccer game
	/// </summary>
	public int SoccerScoreToWin;
	/// <summary>
	/// The amount of remaining players (Mainly for bump mode)
	/// </summary>
	public int playersCount;
	/// <summary>
	/// The amount of players human
	/// </summary>
	public int humanPlayers;
	/// <summary>
	/// The removeAdsPrice in local currency
	/// </summary>
	public string localPrice;

	/// <summary>
	/// The texture to draw on top of in paint mode
	/// </summary>
	public Texture2D targetTexture;
	/// <summary>
	/// The paint round timer
	/// </summary>
	public float Timer;
	/// <summary>
	/// The bomb duration timer
	/// </summary>
	public float bombTimer;

	/// <summary>
	/// Starts true so the per-mode timers in Update stay idle until StartRound clears it.
	/// </summary>
	public bool gameOver = true;
	public bool sounds;

	AsyncOperation tutorial;

	/// <summary>
	/// The round start time, 4 seconds for the first time a mode is played, 2 for any  other time
	/// </summary>
	float roundStartTime;

	Color winnerColor = Color.white;

	bool bought;

	#region Page Events

	private void Start()
	{
		Application.targetFrameRate = 60;

		// Setup Notifications
		LocalNotification.CancelNotification(1);
		// "0000" means no mode has ever been started. Then the reminder repeats every 86400 s (one
		// day); otherwise it repeats every 345000 s, about four days (345000 / 86400 ≈ 3.99).
		if (PlayerPrefs.GetString("ModesFirstLaunch", "0000").Equals("0000"))
		{
			LocalNotification.SendRepeatingNotification(1, 86400, 86400, "Boom Burger", "Colorful burgers are missing you", new Color32(0, 0, 0, 0));
		}
		else
		{
			LocalNotification.SendRepeatingNotification(1, 345000, 345000, "Boom Burger", "Colorful burgers are missing you", new Color32(0, 0, 0, 0));
		}

		// Check iap products
		monetizer = GameObject.FindGameObjectWithTag("Monetizer");
		bought = PlayerPrefs.GetInt("Bought", 0) == 1;
		if (monetizer != null && IAPManager.Instance.IsInitialized())
		{
			localPrice = IAPManager.Instance.LocalPriceString;
		}
		if (monetizer == null && !bought)
		{
			monetizer = (GameObject)Instantiate(monetizerPrefab, Vector3.zero, Quaternion.identity);
			monetizer.GetComponent<IAPManager>().InitializePurchasing();
			monetizer.GetComponent<MonetizerScript>().enabled = true;
		}
		else if (monetizer != null)
		{
			monetizer.GetComponent<MonetizerScript>().SwitchBanners(false);
			StartCoroutine(CheckPurchases());
		}
		// load tutorial first if not done yet
		if (PlayerPrefs.GetInt("TutorialDone", 0) == 0)
		{
			// The tutorial scene loads in the background but is held until LoadTutorial sets
			// allowSceneActivation to true.
			tutorial = SceneManager.LoadSceneAsync(2);
			tutorial.allowSceneActivation = false;
		}
		// sort the players list so that we can move between them using A anb D easily
		players = players.OrderBy(x => x.transform.parent.name).ToList();
		playersCount = players.Count;
		// setup the soccer team score
		UIElements[0].GetComponent<Text>().text = $"{soccerTeam1Score} : {soccerTeam2Score}";
		Disable_Control(false);
		Camera.main.gameObject.GetComponent<CameraFollow>().players = demoPlayers;
		// check if game mode have been paused before
		if (PlayerPrefs.GetInt("LoadedMode", -1) > -1)
		{
			gameMode = PlayerPrefs.GetInt("LoadedMode");
			UIElements[6].GetComponent<Animator>().SetTrigger("LevelRestart");
			PlayerPrefs.SetInt("LoadedMode", -1);
			Camera.main.gameObject.GetComponent<CameraFollow>().players = players;
			SetupLevel();
		}
		// setup toggles from player preferences
		SwitchMusic(PlayerPrefs.GetInt("Music", 1) == 1);
		SwitchSounds(PlayerPrefs.GetInt("Sounds", 1) == 1);
		ArrangeToggles();
	}

	#endregion

	#region Main Functions

	public void PreSetupLevel()
	{
		// if modes played for the first time, show tutorial preview
		if (PlayerPrefs.GetInt("TutorialDone", 0) == 0)
		{
			UIElements[6].GetComponent<Animator>().SetTrigger("TutorialAsk");
		}
		else
		{
			SetupLevel();
		}
	}

	/// <summary>
	/// Set the field for current game mode and start the "GetReady" animation
	/// </summary>
	public void SetupLevel()
	{
		// Marks the tutorial as done, so PreSetupLevel goes straight to the level from now on.
		PlayerPrefs.SetInt("TutorialDone", 1);
		Destroy(fields[4]);
		playersRootParent.SetActive(true);
		Camera.main.gameObject.GetComponent<CameraFollow>().players = players;

		switch (gameMode)
		{
			case 0:
				fields[0].SetActive(true);
				
				UIElements[17].transform.GetChild(0).gameObject.SetActive(false);
				UIElements[17].transform.GetChild(1).gameObject.SetActive(true);

				//burger speeds in burger hit mode should be slower
				foreach (var item in players)
				{
					// Scaled once per SetupLevel. The value is fresh again after each scene load.
					item.GetComponent<BurgerController>().rotationSpeed *= .7f;
				}

				Camera.main.backgroundColor = new Color32(57, 55, 54, 255);

				SetupSpawns();
				break;
			case 1:
				fields[1].SetActive(true);
				Camera.main.backgroundColor = new Color32(154, 214, 67, 255);
				UIElements[0].SetActive(true);
				ballHolder.SetActive(true);
				var goalsAndBall = goals.ToList();
				goalsAndBall.Add(ball);
				// The camera frames the players, both goals and the ball.
				Camera.main.gameObject.GetComponent<CameraFollow>().players = players.Concat(goalsAndBall).ToList();

				break;
			case 2:
				fields[2].SetActive(true);
				Camera.main.backgroundColor = new Color32(226,226,226,255);
				UIElements[2].SetActive(true);
				UIElements[3].GetComponent<Text>().alignment = TextAnchor.MiddleCenter;

				// paint mode
				foreach (var player in players)
				{
					player.GetComponent<Paint>().enabled = true;
				}
				ClearTexture();
				break;
			case 3:
				fields[3].SetActive(true);
				Camera.main.backgroundColor = new Color32(54, 30, 17, 255);
				UIElements[2].SetActive(true);
				bomb.SetActive(true);
				break;
			default:
				break;
		}
		var modeFirstLaunch = PlayerPrefs.GetString("ModesFirstLaunch", "0000");
		// ModesFirstLaunch holds one '0'/'1' flag per mode, indexed by gameMode, so gameMode must
		// be 0 to 3. A mode never started gets a 4 s lead-in and later starts get 2 s. For
		// example, "0100" with gameMode 1 gives 2 s and leaves the string unchanged.
		roundStartTime = modeFirstLaunch[gameMode] == '0' ? 4 : 2;
		var sb = new System.Text.StringBuilder(modeFirstLaunch);
		sb[gameMode] = '1';
		PlayerPrefs.SetString("ModesFirstLaunch", sb.ToString());
		StartCoroutine(StartRound());
	}

	IEnumerator StartRound()
	{
		// GameObject.Find only returns active objects, so "Controls" must be active when ToggleAI
		// runs. Control is then switched off again until the countdown ends.
		Enable_Control(false);
		ToggleAI();
		Disable_Control(false);
		musicEngine.ChangeTrack(gameMode);
		yield return new WaitForSeconds(roundStartTime);
		UIElements[6].GetComponent<Animator>().SetTrigger("Controls");
		soundEngine.PlaySound(2);

		if (monetizer != null && !bought)
		{
			monetizer.GetComponent<MonetizerScript>().SwitchBanners(true);
		}

		Enable_Control(false);
		SetAIOtherPlayers();
		gameOver = false;
	}

	/// <summary>
	/// Setups the bump mode spawn locations' states (active/unactive)
	/// </summary>
	private void SetupSpawns()
	{
		// The int overload excludes the max, so 1 to 3 spawns are active.
		var ActiveSpawnsCount = UnityEngine.Random.Range(1, 4);

		var spawns = new List<GameObject>();
		foreach (Transform item in bumpSpawns.transform)
		{
			spawns.Add(item.gameObject);
		}

		// Activating an already active spawn changes nothing, so this repeats until enough
		// distinct spawns are on. The spawns must start inactive and there must be at least three,
		// or the count never matches and the loop never ends.
		while (spawns.Count(x => x.activeSelf) != ActiveSpawnsCount)
		{
			spawns[UnityEngine.Random.Range(0, spawns.Count)].SetActive(true);
		}
	}

	private void Update()
	{
		if (gameMode == 2)
		{
			if (Timer <= 0 && !gameOver)
			{
				Timer = 0;
				gameOver = true;
				UIElements[3].GetComponent<Text>().text = string.Empty;
				Disable_Control(false);

				// execute get color winner inside a thread
				var pixels = targetTexture.GetPixels().ToList();
				// GetPixels is called on the main thread and the copy goes to the worker, which
				// only counts colors. The result arrives through winnerColor, which the check
				// below polls every frame.
				var thread = new System.Threading.Thread(() =>
				   {
					   winnerColor = GetColorWinner(pixels);
				   });
				thread.Start();
			}
			else if (!gameOver)
			{
				// Whole seconds are shown; 9.7 displays as "9".
				UIElements[3].GetComponent<Text>().text = Mathf.Floor(Timer).ToString();
				Timer -= Time.deltaTime;
			}

			// Color.white marks "no result yet", because GetColorWinner only returns one of the
			// four player colors. Resetting it after use shows the winner screen exactly once.
			if (gameOver && winnerColor != Color.white)
			{
				WinnerScreen(winnerColor);
				winnerColor = Color.white;
			}
		}

		if (gameMode == 3)
		{
			if (bombTimer <= 0 && !gameOver)
			{
				gameOver = true;
				bombTimer = 0;
				// "n2" shows two decimals; 3.456 displays as "3.46" in the current culture's
				// format.
				UIElements[3].GetComponent<Text>().text = bombTimer.ToString("n2");
				StartCoroutine(ResetBomb());
			}
			else if (!gameOver)
			{
				UIElements[3].GetComponent<Text>().text = bombTimer.ToString("n2");
				bombTimer -= Time.deltaTime;
			}
		}
	}

	IEnumerator GetColorWinnerCoroutine()
	{
		UIElements[8].SetActive(true);
		yield return new WaitForSecondsRealtime(.5f);

		var pixels = targetTexture.GetPixels().ToList();
		winnerColor = GetColorWinner(pixels);
		UIElements[8].SetActive(false);

	}

	IEnumerator ResetBomb()
	{
		bombTimer = 0;
		Disable_Control(false);
		// Returns true when this death leaves a single player. In that case WinnerScreen is
		// already running and no new bomb is made.
		var lastOne = Player_Die(bomb.GetComponent<BombScript>().target.gameObject);
		bomb.GetComponent<BombScript>().Explode();
		yield return new WaitForSeconds(2);


		// if there are two players left, no need to instantiate a new
		// bomb since this round will end when the exploded melts
		if (!lastOne)
		{
			var bombPos = new Vector2(0, -300);
			bomb = (GameObject)Instantiate(bombPrefab, bombPos, Quaternion.identity);
			bomb.GetComponent<BombScript>().target = players[UnityEngine.Random.Range(0, players.Count)].transform;

			foreach (var item in players)
			{
				item.GetComponent<BurgerController>().bomb = bomb.GetComponent<BombScript>();
			}
			gameOver = false;
			// Each new bomb gives 10 s before it goes off.
			bombTimer = 10;
			Enable_Control(false);
		}
	}

	#endregion

	#region Soccer Functions

	private void SwitchGoals(bool goalStatus)
	{
		foreach (var goal in goals)
		{
			// get all goal colliders
			foreach (var item in goal.GetComponents<BoxCollider2D>().ToList())
			{
				// Only trigger colliders are toggled. Solid box colliders stay on so the goal
				// keeps its physical shape.
				if (item.isTrigger)
				{
					item.enabled = goalStatus;
				}
			}
		}

	}

	/// <summary>
	/// Check if any team is soccer with max goals to declare the teams status
	/// </summary>
	/// <param name="GoalName">What team just got a goal</param>
	public void SoccerScored(string GoalName)
	{
		Disable_Control(false);
		// Goal triggers stay off until ResetBall turns them back on, so a ball resting in the net
		// cannot score again.
		SwitchGoals(false);
		soundEngine.PlaySound(0);
		UIElements[6].GetComponent<Animator>().SetTrigger("Goal");
		var tempGoal = (GameObject)Instantiate(goalCelebration, Camera.main.transform.position + new Vector3(0, 0, 25), Quaternion.identity);
		
		Destroy(tempGoal, 4);
		switch (GoalName)
		{
			// A ball entering Goal1 counts for team 2, and Goal2 counts for team 1.
			case "Goal1":
				soccerTeam2Score++;
				break;
			case "Goal2":
				soccerTeam1Score++;
				break;
			default:
				break;
		}
		UIElements[0].GetComponent<Text>().text = $"{soccerTeam1Score} : {soccerTeam2Score}";
		// Scores rise by one per goal, so an exact match marks the winner.
		if (soccerTeam1Score == SoccerScoreToWin || soccerTeam2Score == SoccerScoreToWin)
		{
			var WinnerName = soccerTeam1Score == SoccerScoreToWin ? currentLangStrings.LeftTeam : currentLangStrings.RightTeam;
			StartCoroutine(WinnerScreen(4f, WinnerName));

		}
		else
		{
			StartCoroutine(ResetBall(4f));
		}
	}

	IEnumerator ResetBall(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		ball.transform.position = Vector3.zero;
		ball.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		Resetplayers(false);
		Enable_Control(false);
		SwitchGoals(true);
	}
	#endregion

	#region Bump Functions

	/// <summary>
	/// Kills the specified player
	/// </summary>
	/// <returns><c>true</c> if this is the last one to die, <c>false</c> otherwise.</returns>
	/// <param name="player">The player gameobject</param>
	public bool Player_Die(GameObject player)
	{
		soundEngine.PlaySound(1);
		// The last character of the parent's name must be a digit from 1 to 4; it selects the
		// indicator child 0 to 3. A name ending in "3" hides child 2.
		var playerNum = (int)char.GetNumericValue(player.transform.parent.name[player.transform.parent.name.Length - 1]) - 1;
		UIElements[4].transform.GetChild(playerNum).gameObject.SetActive(false);
		players.Remove(player);
		var tempExplosion = (GameObject)Instantiate(explosion, null);
		tempExplosion.transform.position = player.transform.position;

		IEnumerable<GameObject> tempObject = new List<GameObject>() { tempExplosion.transform.GetChild(0).gameObject };

		Camera.main.gameObject.GetComponent<CameraFollow>().players = tempObject.Concat(players).ToList();
		Camera.main.gameObject.GetComponent<CameraFollow>().Shake();

		// Destroy is deferred until the end of the frame, so player.transform can still be read
		// after the first call. Destroying the parent also removes the player.
		Destroy(player);
		Destroy(player.transform.parent.gameObject);
		playersCount--;
		// playersCount starts at players.Count and drops by one per death. At 1 the survivor is
		// players[0], since the dead one was removed above.
		if (playersCount == 1)
		{
			gameOver = true;
			players[0].GetComponent<BurgerController>().BeHappy();
			Disable_Control(false);
			StartCoroutine(WinnerScreen(2f, players[0].GetComponent<BurgerController>().MyName));
			return true;
		}
		else
		{
			SetAIOtherPlayers();
		}
		return false;
	}
	#endregion

	#region Win Lose Functions

	/// <summary>
	/// Wait for seconds and show winner screen [Used with green burger]
	/// </summary>
	/// <param name="seconds">Seconds to wait</param>
	/// <param name="winnerName">Name of the winner (team or player)</param>
	/// <returns></returns>
	IEnumerator WinnerScreen(float seconds, string winnerName)
	{
		if (monetizer != null)
		{
			monetizer.GetComponent<MonetizerScript>().SwitchBanners(false);
		}
		
		yield return new WaitForSeconds(seconds);

		musicEngine.GetComponent<AudioSource>().volume = .2f;
		soundEngine.PlaySound(2);
		UIElements[1].SetActive(true);
        // Wins contains a literal "\n" sequence that is turned into a real line break.
        UIElements[2].GetComponent<Text>().text = $"{winnerName} {currentLangStrings.Wins.Replace("\\n", Environment.NewLine)}";

		// if previous sentance is translated, the previous will make the text black !!!
		if (gameMode != 1)
		{
			// Keyed by translated names, so winnerName must equal one of them. Two identical
			// translations would make Add throw.
			var dict = new Dictionary<string, Color32>();
			dict.Add(currentLangStrings.MrBrown, new Color32(255, 186, 101, 255));
			dict.Add(currentLangStrings.MrGreen,  new Color32(168, 249, 132, 255));
			dict.Add(currentLangStrings.MrPink, new Color32(254, 80, 118, 255));
			dict.Add(currentLangStrings.MrBlue, new Color32(39, 201, 196, 255));
			UIElements[2].GetComponent<Text>().text = $"<color=#{ColorUtility.ToHtmlStringRGB(dict[winnerName])}>{winnerName}</color>" +
												      $"<color=#ffffff>{currentLangStrings.Wins.Replace("\\n", Environment.NewLine)}</color>";
		}
		UIElements[6].GetComponent<Animator>().SetTrigger("WinnerScreen");
		UIElements[3].SetActive(false);
		if (!bought)
		{
			StartCoroutine(monetizer.GetComponent<MonetizerScript>().RoundFinished());
		}

	}

	/// <summary>
	/// Show winner screen [Used with paint and soccer mode]
	/// </summary>
	/// <param name="winnerColor">The winner color</param>
	void WinnerScreen(Color32 winnerColor)
	{
		if (monetizer != null)
		{
			monetizer.GetComponent<MonetizerScript>().SwitchBanners(false);
		}
		soundEngine.PlaySound(2);

		musicEngine.GetComponent<AudioSource>().volume = .2f;
		// winnerColor must equal one of these four exactly, or the lookup below throws.
		var colorsNames = new Dictionary<Color32, string>();
		colorsNames.Add(new Color32(255, 186, 101, 255), currentLangStrings.MrBrown);
		colorsNames.Add(new Color32(168, 249, 132, 255), currentLangStrings.MrGreen);
		colorsNames.Add(new Color32(254, 80, 118, 255), currentLangStrings.MrPink);
		colorsNames.Add(new Color32(39, 201, 196, 255), currentLangStrings.MrBlue);

		UIElements[1].SetActive(true);
		UIElements[2].GetComponent<Text>().text = $"<color=#{ColorUtility.ToHtmlStringRGB(winnerColor)}>{colorsNames[winnerColor]}</color>" +
												      $"<color=#ffffff>{currentLangStrings.Wins.Replace("\\n", Environment.NewLine)}</color>";
		UIElements[6].GetComponent<Animator>().SetTrigger("WinnerScreen");
		
		if (!bought)
		{
			StartCoroutine(monetizer.GetComponent<MonetizerScript>().RoundFinished());
		}
	}

	/// <summary>
	/// Sets the specified mode players behaviour to default and update their position to start position for the mode specified
	/// </summary>
	/// <param name="demo">Use the players of the game mode preview scene</param>
	void Resetplayers(bool demo)
	{
		var tempPlayers = demo ? demoPlayers : players;
		foreach (var item in tempPlayers)
		{
			item.GetComponent<BurgerController>().StopForce();
			item.GetComponent<BurgerController>().RestartPosition();
		}
	}

	/// <summary>
	/// Reloads main scene
	/// </summary>
	public void RestartGame()
	{
		// Time.timeScale survives scene loads, so a paused game would stay frozen after the
		// reload.
		Time.timeScale = 1;
		SceneManager.LoadScene(1);
	}

	public void RestartLevel()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetInt("LoadedMode", gameMode);
		// Saved so the track can resume at the same point after the reload; LoadTutorial stores 0
		// instead.
		PlayerPrefs.SetFloat("MusicTime", musicEngine.GetComponent<AudioSource>().time);
		SceneManager.LoadScene(1);
	}

	public void LoadTutorial()
	{
		if (tutorial != null)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetInt("LoadedMode", gameMode);
			PlayerPrefs.SetFloat("MusicTime", 0);
			tutorial.allowSceneActivation = true;
		}
		else
		{
			SceneManager.LoadScene(2);
		}
	}
	#endregion

	#region Control Functions
	/// <summary>
	/// Disables players control in the game mode specified
	/// </summary>
	/// <param name="demo">Use the players of the game mode preview scene</param>
	public void Disable_Control(bool demo)
	{
		var tempPlayers = demo ? demoPlayers : players;
		foreach (var item in tempPlayers)
		{
			item.GetComponent<BurgerController>().StopForce();
			// Unfrozen rotation lets idle burgers tumble; Enable_Control locks rotation again.
			item.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
			item.GetComponent<BurgerController>().enabled = false;
		}
	}

	/// <summary>
	/// Enables players control in the game mode specified
	/// </summary>
	/// <param name="demo">Show the toggles in game mode preview scene</param>
	public void Enable_Control(bool demo)
	{
		UIElements[4].SetActive(true);
		var tempPlayers = demo ? demoPlayers : players;
		foreach (var item in tempPlayers)
		{
			item.GetComponent<BurgerController>().enabled = true;
			item.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;

			if (demo)
			{
				var teamsToggles = UIElements[7].GetComponentsInChildren<Toggle>(true);
				foreach (var toggle in teamsToggles)
				{
					toggle.isOn = false;
					toggle.gameObject.SetActive(true);
				}
				item.transform.parent.GetChild(3).FindChild("SelectionGlow").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	}

	#endregion

	#region Paint Functions

	/// <summary>
	/// Drow target texture with white with 0 alpha [Paint mode]
	/// </summary>   
	public void ClearTexture()
	{
		// Transparent white matches none of the four player colors, so a cleared texture scores
		// zero for everyone.
		var newColor = new Color(1, 1, 1, 0);
		var clear = targetTexture.GetPixels();
		for (int i = 0; i < clear.Count(); i++)
		{
			clear[i] = newColor;
		}
		targetTexture.SetPixels(clear);
		targetTexture.Apply();
	}

	/// <summary>
	/// Gets the color with the highest hit(s) [Paint mode]
	/// </summary>
	/// <returns>The color with the highest hit(s) </returns>
	/// <param name="pixels">The targetTexture found pixels each color</param>
	public Color GetColorWinner(List<Color> pixels)
	{
		var dict = new Dictionary<Color32, int>();
		dict.Add(new Color32(255, 186, 101, 255), 0);
		dict.Add(new Color32(168, 249, 132, 255), 0);
		dict.Add(new Color32(254, 80, 118, 255), 0);
		dict.Add(new Color32(39, 201, 196, 255), 0);

		foreach (var item in pixels)
		{
			// Each Color is converted to Color32 for the lookup. Only pixels that match one of the
			// four colors exactly in 8-bit values are counted; blended or transparent pixels are
			// ignored.
			if (dict.ContainsKey(item))
			{
				dict[item]++;
			}
		}
		foreach (var item in dict)
		{
			Debug.Log(item.Key + " " + item.Value);
		}
		// Any key holding the max is taken. On a tie, or when nothing was painted (all zero), the
		// first matching entry wins.
		return dict.FirstOrDefault(item => item.Value == dict.Values.Max()).Key;
	}
	#endregion

	/// <summary>
	/// Toggles visbility of AI or player toggles based on 0-1 data saved in player prefs
	/// </summary>
	public void ToggleAI()
	{
		var allControllers = GameObject.Find("Controls").transform.GetComponentsInChildren<UnityEngine.EventSystems.EventTrigger>();
		var lastPlayersState = PlayerPrefs.GetString("LastGamePlayers", "0000");
		// '1' marks a human slot: the AI is off and its on-screen controller is shown. players
		// must have at least as many entries as the string has characters.
		for (int i = 0; i < lastPlayersState.Length; i++)
		{
			var activePlayer = lastPlayersState[i] == '1';
			players[i].GetComponent<BurgerAI>().enabled = !activePlayer;
			allControllers[i].gameObject.SetActive(activePlayer);
		}
	}

	public void SetMode(int mode)
	{
		gameMode = mode;
		Resetplayers(true);
		Disable_Control(true);
	}

	void SetAIOtherPlayers()
	{
		foreach (var item in players)
		{
			item.GetComponent<BurgerAI>().SetOtherPlayers(players);
		}
	}

	public void SwitchPause(bool b)
	{
		// At timeScale 0, WaitForSeconds coroutines stall, so round timers and resets wait until
		// resume.
		Time.timeScale = b ? 0 : 1;
		if(!bought)
		{
			monetizer.GetComponent<MonetizerScript>().SwitchBanners(!b);
		}
		musicEngine.GetComponent<AudioSource>().volume = b ? 0.2f : 1;
	}

	#region Main Menu Functions

	public void ModeSpin(bool insist)
	{
		var currentModePos = 0;
		var lastSpinDate = PlayerPrefs.GetString("LastSpinDate", "never");
		// One spin per calendar day: the same day reuses the stored mode unless insist is set.
		if (lastSpinDate == System.DateTime.Today.Date.ToString() && !insist)
		{
			currentModePos = PlayerPrefs.GetInt("CurrentMode");
		}
		else
		{
			// 0 to 3, the int max being excluded.
			currentModePos = UnityEngine.Random.Range(0, 4);
			lastSpinDate = System.DateTime.Today.Date.ToString();
			PlayerPrefs.SetInt("CurrentMode", currentModePos);
			PlayerPrefs.SetString("LastSpinDate", lastSpinDate);
		}
		foreach (Transform mode in UIElements[5].transform.GetChild(0))
		{
			mode.gameObject.GetComponent<Button>().interactable = false;
			mode.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, .5f);
		}

		// Mode n's button is child n of child 0, among the buttons just locked.
		UIElements[5].transform.GetChild(0).GetChild(currentModePos).gameObject.GetComponent<Button>().interactable = true;
		UIElements[5].transform.GetChild(0).GetChild(currentModePos).gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
	}

	public void SwitchMusic(bool b)
	{
		musicEngine.gameObject.GetComponent<AudioSource>().enabled = b;
		PlayerPrefs.SetInt("Music", b ? 1 : 0);
		ArrangeToggles();
	}

	public void SwitchSounds(bool b)
	{
		soundEngine.gameObject.GetComponent<AudioSource>().enabled = b;
		sounds = b;
		foreach (var item in players)
		{
			item.GetComponent<AudioSource>().enabled = b;
		}
		UIElements[6].GetComponent<AudioSource>().enabled = b;
		PlayerPrefs.SetInt("Sounds", b ? 1 : 0);
		ArrangeToggles();
	}

	private void ArrangeToggles()
	{
		var music = PlayerPrefs.GetInt("Music", 1) == 1;
		var sound = PlayerPrefs.GetInt("Sounds", 1) == 1;
		foreach (var item in musicToggles)
		{
			item.GetComponent<Toggle>().isOn = music;
		}
		foreach (var item in soundToggles)
		{
			item.GetComponent<Toggle>().isOn = sound;
		}
	}

	public void SetHumanPlayers(int n)
	{
		humanPlayers = n;
	}

	public void CheckTeamFullness()
	{
		var teamsToggles = UIElements[7].GetComponentsInChildren<Toggle>(true);
		for (int i = 0; i < teamsToggles.Count(); i++)
		{
			// Toggle i lights the glow of demoPlayers[i], so the two lists must line up.
			demoPlayers[i].transform.parent.GetChild(3).FindChild("SelectionGlow").GetComponent<SpriteRenderer>().enabled = teamsToggles[i].isOn;
		}
		// Once the selected count reaches humanPlayers, unselected toggles are hidden so no more
		// can be picked; otherwise all are shown.
		var currentHuman = teamsToggles.Where(x => x.isOn).Count() == humanPlayers;
		UIElements[7].transform.GetChild(4).GetComponent<Animator>().SetBool("Show", currentHuman);

		if (currentHuman)
		{
			foreach (var item in teamsToggles.Where(x => !x.isOn))
			{
				item.gameObject.SetActive(false);
			}
		}
		else
		{
			foreach (var item in teamsToggles)
			{
				item.gameObject.SetActive(true);
			}
		}
	}

	public void ClearUserData()
	{
		PlayerPrefs.DeleteAll();
		SceneManager.LoadScene(1);
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	public void ChangeLanguage()
	{
		// Low setting and inefficient
		UIElements[11].GetComponent<Text>().text = currentLangStrings.SelectYourBurgers;
		UIElements[12].GetComponent<Text>().text = currentLangStrings.SelectGameMode;
		UIElements[13].GetComponent<Text>().text = currentLangStrings.Resume;
		UIElements[19].transform.GetChild(0).GetComponent<Text>().text = currentLangStrings.TutorialAsk;
		UIElements[15].transform.GetChild(0).GetComponent<Text>().text = currentLangStrings.TutorialAsk;
		UIElements[19].transform.GetChild(1).GetComponentInChildren<Text>().text = currentLangStrings.Yes;
		UIElements[15].transform.GetChild(1).GetComponentInChildren<Text>().text = currentLangStrings.Yes;
		UIElements[19].transform.GetChild(2).GetComponentInChildren<Text>().text = currentLangStrings.No;
		UIElements[15].transform.GetChild(2).GetComponentInChildren<Text>().text = currentLangStrings.No;
		UIElements[16].transform.GetChild(0).GetComponent<Text>().text = currentLangStrings.SomethingWentWrong.Replace("\\n", Environment.NewLine);
		UIElements[16].transform.GetChild(1).GetComponentInChildren<Text>().text = currentLangStrings.Okay;
		UIElements[17].GetComponentsInChildren<Text>(true)[0].text = currentLangStrings.Pause;
		UIElements[17].GetComponentsInChildren<Text>(true)[1].text = currentLangStrings.Pause;

		foreach (var item in players)
		{
			switch (item.name)
			{
				case "Mr Brown":
					item.GetComponent<BurgerController>().MyName = currentLangStrings.MrBrown;
					break;
				case "Mr Blue":
					item.GetComponent<BurgerController>().MyName = currentLangStrings.MrBlue;
					break;
				case "Mr Pink":
					item.GetComponent<BurgerController>().MyName = currentLangStrings.MrPink;
					break;
				case "Mr Green":
					item.GetComponent<BurgerController>().MyName = currentLangStrings.MrGreen;
					break;
				default:
					break;
			}
		}
	}

	public void BuyUnlockingEverything()
	{
		IAPManager.Instance.BuyUnlockingAll();
	}

	public IEnumerator CheckPurchases()
	{
		bought = IAPManager.Instance.CheckIfBought("unlockall");
		if (bought)
		{
			monetizer.GetComponent<MonetizerScript>().SwitchBanners(false);
			PlayerPrefs.SetInt("Bought", 1);
			// All four mode flags are set to open after the purchase.
			PlayerPrefs.SetString("OpenMode", "1111");
			var temp = GameObject.FindGameObjectWithTag("GameModes").GetComponent<GameModes>();
			if (temp != null)
			{
				temp.SetupButtons();
			}
			// The monetizer is destroyed one second after its banners are switched off.
			yield return new WaitForSeconds(1);
			Destroy(monetizer.gameObject);
		}
		else
		{
			// If no store price is available yet, a fixed label is shown.
			UIElements[18].GetComponent<Text>().text = string.IsNullOrEmpty(IAPManager.Instance.LocalPriceString) ? "$1.99" : IAPManager.Instance.LocalPriceString;
		}
	}

	/// <summary>
	/// Determines if how the user came across the game (first or second time)
	/// </summary>
	public void SwitchMode()
	{
		// SecondLaunch defaults to 1. The first call plays the carousel and stores 0; later calls
		// open child 8 instead.
		if (PlayerPrefs.GetInt("SecondLaunch", 1) == 0)
		{
			UIElements[5].transform.GetChild(8).gameObject.SetActive(true);
		}
		else
		{
			var gameModes = GameObject.FindGameObjectWithTag("GameModes").GetComponent<GameModes>();
			if (gameModes != null)
			{
				gameModes.PlayCarousel();
			}
			PlayerPrefs.SetInt("SecondLaunch", 0);
		}
	}
	#endregion

	#region Use Case of Consent and UP framework

	/// <summary>
	/// Show rewarded ad [Used in bumb mode]
	/// </summary>
	public void ShowRewarded()
	{
		monetizer.GetComponent<MonetizerScript>().ShowInterstitial(3);
	}

	/// <summary>
	/// If error happened, this function will show the error [Mainly for rewarded video failure]
	/// </summary>
	/// <param name="msg">The error message</param>
	public void ShowError(string msg)
	{
		UIElements[16].SetActive(true);
		UIElements[16].transform.GetChild(0).GetComponent<Text>().text = msg;
	}
	#endregion

	#region Self Ad

	public void ShowSelfAd()
	{
		UnityEngine.Analytics.Analytics.CustomEvent("SelfAdShown");
		UIElements[8].SetActive(true);
	}

	public void GoToSelfAdLink()
	{
		UnityEngine.Analytics.Analytics.CustomEvent("SelfAdClicked");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplestudio.BoxingPhysics");
	}

    public void CloseSelfAd(bool goToAd)
    {
        var gameModes = GameObject.FindGameObjectWithTag("GameModes");
        if (gameModes != null)
        {
            gameModes.GetComponent<GameModes>().PlayCarousel();
        }

        if (goToAd)
        {
            GoToSelfAdLink();
        }
        UIElements[8].SetActive(false);
    }

	#endregion

	#region Rate Our Game

	public void ShowRateGame()
	{
		UIElements[20].SetActive(true);
		var texts = UIElements[20].transform.GetComponentsInChildren<Text>();
		texts[0].text = currentLangStrings.RateGame;
		texts[1].text = currentLangStrings.Skip;
	}

	public void RateGamePressed()
	{
		// Stores 0 under ShowRateOurGame once the player has gone to the store page.
		PlayerPrefs.SetInt("ShowRateOurGame", 0);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplestudio.BoomBurger");
	}
	#endregion

	#region GameSum functions

	void RegisterGameSum()
	{
	}
	#endregion
}
