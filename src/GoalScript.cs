/*
 * Reports this goal's name to the game controller's SoccerScored each time the ball enters its
 * trigger.
 */
using UnityEngine;

public class GoalScript : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D other) {
		GameController GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

		if (other.gameObject == GC.ball)
		{
			GC.SoccerScored(name);
		}
	}
}
