using UnityEngine;

public class PaintWalls : MonoBehaviour {

	Vector3 shadowOffset = new Vector3(0.036f, -0.036f, 0);

	// Use this for initialization
	void Start () {

		// The integer Range excludes 4, so one of the first four children is hidden. At least four
		// children are required.
		int ran = Random.Range(0, 4);

		transform.GetChild(ran).gameObject.SetActive(false);

		foreach(Transform t in transform)
		{
			t.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));

			// Each child needs a shadow as child 0. It is shifted once, in world space.
			t.GetChild(0).position += shadowOffset;
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
