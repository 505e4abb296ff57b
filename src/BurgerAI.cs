using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BurgerAI : MonoBehaviour {

	/// <summary>
	/// Degrees off the target within which the burger moves
	/// </summary>
	public float aim = 20;

	private List<GameObject> otherPlayers = new List<GameObject>();
	private GameController GC;

	void Awake () {
		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	public void SetOtherPlayers (List<GameObject> players) {
		otherPlayers = players.Where(x => x != gameObject).ToList();
	}

	void Update () {
		// the ball in soccer, else the nearest other burger
		var target = GC.gameMode == 1 ? GC.ball : otherPlayers.Where(x => x != null)
			.OrderBy(x => (x.transform.position - transform.position).magnitude).FirstOrDefault();

		GetComponent<BurgerController>().Move(target != null &&
			Vector2.Angle(transform.up, target.transform.position - transform.position) < aim);
	}
}
