using UnityEngine;
using UnityEngine.UI;

public class GameModes : MonoBehaviour {

	private GameController GC;

	void Awake () {
		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	void Start () {
		// today's mode
		GC.ModeSpin(false);
		SetupButtons();
	}

	/// <summary>
	/// Spins a new mode of the day, keeping the bought modes open
	/// </summary>
	public void PlayCarousel () {
		GC.ModeSpin(true);
		SetupButtons();
	}

	/// <summary>
	/// Opens each mode flagged '1' in "OpenMode"
	/// </summary>
	public void SetupButtons () {
		var openModes = PlayerPrefs.GetString("OpenMode", "0000");
		var buttons = GC.UIElements[5].transform.GetChild(0);

		for (int i = 0; i < openModes.Length; i++)
		{
			if (openModes[i] == '1')
			{
				buttons.GetChild(i).GetComponent<Button>().interactable = true;
				buttons.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 1);
			}
		}
	}
}
