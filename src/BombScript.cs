using UnityEngine;

public class BombScript : MonoBehaviour {

	/// <summary>
	/// The burger carrying the bomb
	/// </summary>
	public Transform target;

	void LateUpdate () {
		if (target != null)
		{
			transform.position = target.position;
		}
	}

	public void Explode () {
		Destroy(gameObject);
	}
}
