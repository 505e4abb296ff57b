/*
 * Each frame after the others have moved, either places this object at the target's local position
 * plus its own starting local offset, or leaves it where it is. It either copies the target's
 * rotation or resets to no rotation.
 */
using UnityEngine;

public class MoveAndRotateWith : MonoBehaviour {

	public bool move;
	public bool rotate;
	public bool scale;
	public Transform target;
	public Transform me;
	public float xOffset;
	public float yOffset;

	private Vector3 offset;

	// Use this for initialization
	void Start () {
		// The offset is the starting local x and y; z is dropped, so z follows the target.
		offset = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.0f);
		me = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		transform.localPosition = move ? target.localPosition + offset : me.localPosition;
		transform.rotation = rotate ? target.rotation : Quaternion.identity;
	}
}
