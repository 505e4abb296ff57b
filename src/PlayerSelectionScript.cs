/*
 * Saves which player toggles are on as a string of '1' and '0' in child order, inactive ones
 * included, for example "1101".
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectionScript : MonoBehaviour {

	void OnEnable()
	{
	}

	public void RegisterLastPlayers()
	{
		Toggle[] toggles = GetComponentsInChildren<Toggle> (true);
		
		string s = string.Empty;
		
		for (int i = 0; i < toggles.Length; i++)
		{
			s += toggles [i].isOn ? '1' : '0';
		}
		
		PlayerPrefs.SetString ("LastGamePlayers", s);
	}
}
