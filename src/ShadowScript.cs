using UnityEngine;

public class ShadowScript : MonoBehaviour {

	public Vector3 pos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// A world-space offset, so parent rotation does not turn it. LateUpdate runs after the
		// parent has moved.
		transform.position = transform.parent.position + pos;
	}
}
