/*
 * Lets a keyboard key work a UI control. The mode picks which component Start fetches; releasing
 * the key flips the toggle, invokes the button's click or sends a pointer-up to the trigger, and
 * any Animator gets "Pressed" on key down and "Normal" on key up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleKey : MonoBehaviour {

	[SerializeField]
	private Toggle toggle;

	private Button bttn;

	private EventTrigger trigger;

	public KeyCode button;

	public enum Mode { Toggle, Button, EventTrigger }
	public Mode mode;

	void Start () {

		switch(mode)
		{
			case Mode.Toggle:
				// In Toggle mode this replaces any toggle set in the Inspector with the one on
				// this object.
				toggle = GetComponent<Toggle> ();
				break;
			case Mode.Button:
				bttn = GetComponent<Button> ();
				break;
			case Mode.EventTrigger:
				trigger = GetComponent<EventTrigger> ();
				break;
		}
	
	}
	
	void Update () {

		if (Input.GetKeyUp (button))
		{
			switch(mode)
			{
				case Mode.Toggle:
					toggle.isOn = !toggle.isOn;
					break;
				case Mode.Button:
					bttn.onClick.Invoke();
					break;
				case Mode.EventTrigger:
					// No event data is passed, so handlers get null.
					trigger.OnPointerUp(null);
					break;
			}

			Animator anim = GetComponent<Animator> ();
			if (anim != null)
				anim.SetTrigger ("Normal");
		}
		
		if (Input.GetKeyDown (button))
		{
			Animator anim = GetComponent<Animator> ();
			if (anim != null)
				anim.SetTrigger ("Pressed");
		}
		
	}
}
