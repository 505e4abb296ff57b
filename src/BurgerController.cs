using UnityEngine;

public class BurgerController : MonoBehaviour {

	/// <summary>
	/// Degrees a second the burger always turns while enabled
	/// </summary>
	public float rotationSpeed;
	/// <summary>
	/// Forward speed while its player holds
	/// </summary>
	public float speed;
	/// <summary>
	/// The bomb of bomb mode
	/// </summary>
	public BombScript bomb;
	/// <summary>
	/// The translated name, shown on the winner screen
	/// </summary>
	public string MyName;

	private bool holding;
	private float bombTakenAt;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private GameController GC;

	void Awake () {
		startPosition = transform.position;
		startRotation = transform.rotation;
		// null in the tutorial scene, whose controller is a TutorialController
		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	void Update () {
		transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
		GetComponent<Rigidbody2D>().velocity = holding ? (Vector2)(transform.up * speed) : Vector2.zero;
	}

	/// <summary>
	/// Called by the player's on-screen controller (pointer down and up) and by the AI
	/// </summary>
	public void Move (bool hold) {
		holding = hold;
	}

	public void StopForce () {
		holding = false;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().angularVelocity = 0;
	}

	public void RestartPosition () {
		transform.position = startPosition;
		transform.rotation = startRotation;
	}

	public void BeHappy () {
		GetComponent<Animator>().SetTrigger("Happy");
	}

	void OnTriggerExit2D (Collider2D other) {
		// bump mode: leaving the field kills
		if (GC != null && GC.gameMode == 0 && !GC.gameOver && other == GC.fields[0].GetComponent<Collider2D>())
		{
			GC.Player_Die(gameObject);
		}
	}

	void OnCollisionEnter2D (Collision2D collision) {
		GetComponent<AudioSource>().Play();

		// bomb mode: the carrier passes the bomb on, but not back within a second of getting it
		var other = collision.gameObject.GetComponent<BurgerController>();
		if (GC != null && GC.gameMode == 3 && other != null && bomb != null && bomb.target == transform && Time.time > bombTakenAt + 1)
		{
			bomb.target = other.transform;
			other.bombTakenAt = Time.time;
		}
	}
}
