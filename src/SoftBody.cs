using UnityEngine;

public class SoftBody : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Casts a radius-2 circle with zero direction, then logs the contact in this object's
		// local space.
		RaycastHit2D hit = Physics2D.CircleCast(transform.position, 2.0f, Vector2.zero, 2.37f);

		if (hit)
		{
			Debug.Log(transform.InverseTransformPoint(hit.point));
		}
	}
}
