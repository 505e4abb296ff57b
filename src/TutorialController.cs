using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {

	public StringsSet strings;

	public Text stepText;
	/// <summary>
	/// The Next / Finish button, its label in a child
	/// </summary>
	public Button button;
	public Transform burger;
	public Transform target;
	public float reachDistance;

	private int step;

	void Update () {
		// step 2 ends when the burger reaches the target
		if (step == 2 && (burger.position - target.position).magnitude < reachDistance)
		{
			NextStep();
		}
	}

	public void NextStep () {
		if (step == 3)
		{
			// back to the main scene, which starts the mode stored by LoadTutorial
			SceneManager.LoadScene(1);
			return;
		}
		step++;
		ChangeLanguage();
	}

	public void ChangeLanguage () {
		stepText.text = new[] { strings.BurgerIsAlwaysRotating, strings.HoldToMove, strings.ReachTheTarget, strings.WellDone }[step];
		button.gameObject.SetActive(step != 2);
		button.GetComponentInChildren<Text>().text = step == 3 ? strings.Finish : strings.Next;
		target.gameObject.SetActive(step == 2);
	}
}
