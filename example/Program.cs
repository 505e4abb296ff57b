// The host's part: registers the two scenes, loads the main scene and runs it on commands read from standard
// input, one a line (see the README). An optional argument seeds the engine's random numbers.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
if (args.Length > 0) Host.Seed(int.Parse(args[0]));
Host.Load(1);
Host.Frame(1 / 60f);

string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
	var words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
	if (words.Length == 0 || words[0].StartsWith("#")) continue;
	Console.WriteLine("> " + line.Trim());
	try
	{
		switch (words[0])
		{
			case "wait":
				// at most about a thousand frames a second, so that the game's own threads get real time too
				for (var i = Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0 && !Host.quit; i--)
				{
					Host.Frame(1 / 60f);
					Thread.Sleep(1);
				}
				break;
			case "click":
				if (!Host.Click(words[1])) Console.WriteLine("nothing to tap: " + words[1]);
				break;
			case "send":
				Find(words[1]).SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
				break;
			case "key":
				Host.PressKey(Enum.Parse<KeyCode>(words[1], true));
				Host.Frame(1 / 60f);
				Host.Frame(1 / 60f);
				break;
			case "enter":
			case "exit":
				if (!Host.Trigger(Find(words[1]), Find(words[2]), words[0] == "enter")) Console.WriteLine("no enabled trigger on " + words[1]);
				break;
			case "collide":
				Host.Collide(Find(words[1]), Find(words[2]));
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}
	catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
	{
		Console.WriteLine($"can't run '{line.Trim()}': {e.Message}");
	}
}

static GameObject Find(string name) => GameObject.Find(name) ?? throw new InvalidOperationException("no active object " + name);

static object Argument(string word) =>
	int.TryParse(word, out var i) ? i : float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : bool.TryParse(word, out var b) ? b : word;

// The screen: the burgers, the bomb and the camera; each active Text with its font, each active button and
// toggle; the muted sounds, the banner and the pause.
static void Show()
{
	foreach (var burger in Host.Active<BurgerController>())
		Console.WriteLine($"  {burger.name} at {burger.transform.position} facing {Math.Round(burger.transform.rotation.eulerAngles.z)}{(burger.enabled ? "" : ", still")}");
	foreach (var bomb in Host.Active<BombScript>().Where(b => b.target != null))
		Console.WriteLine($"  bomb on {bomb.target.name}");
	Console.WriteLine($"  camera at {Camera.main.transform.position}");
	foreach (var text in Host.Active<Text>().Where(t => t.enabled && t.text != ""))
		Console.WriteLine($"  {text.name} [{text.font?.name}]: {text.text.Replace(Environment.NewLine, " / ")}");
	foreach (var ui in Host.Active<Selectable>())
		Console.WriteLine($"  {ui.name} ({(ui is Toggle t ? (t.isOn ? "on" : "off") : "button")}{(ui.interactable ? "" : ", locked")})");
	Console.WriteLine("  muted: " + string.Join(", ", Host.Active<AudioSource>().Where(a => !a.enabled).Select(a => a.name)));
	Console.WriteLine($"  banner {(AppodealManager.Instance.bannerShown ? "asked for, none loaded" : "off")}{(Time.timeScale == 0 ? "; paused" : "")}");
}
