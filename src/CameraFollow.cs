/*
 * Keeps the camera centred on the mean position of the live objects in players, at its own depth,
 * and after Shake jitters it randomly for shakeTime seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CameraFollow : MonoBehaviour {

	/// <summary>
	/// The objects to keep in the middle of the view
	/// </summary>
	public List<GameObject> players;

	public float shakeTime = .5f;
	public float shakeAmount = .3f;

	private float shaking;

	void LateUpdate () {
		var alive = players.Where(x => x != null).ToList();
		if (alive.Count > 0)
		{
			var centre = alive.Aggregate(Vector3.zero, (sum, x) => sum + x.transform.position) / alive.Count;
			transform.position = new Vector3(centre.x, centre.y, transform.position.z);
		}

		if (shaking > 0)
		{
			shaking -= Time.deltaTime;
			// While any player is alive the next frame recentres first, so the jitter does not
			// build up.
			transform.position += new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
		}
	}

	public void Shake () {
		shaking = shakeTime;
	}
}
