using UnityEngine;
using UnityEngine.UI;

public class MainCanvasScript : MonoBehaviour {

	public Text textHolder;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChangeTextNow(string s)
	{
		textHolder.text = s;
	}

	public void SetFirstLaunchBool(bool b)
	{
		// Needs an Animator on this object with a bool parameter "FirstStart".
		GetComponent<Animator> ().SetBool ("FirstStart", b);
	}
}
