using UnityEngine;
using System.Collections;

public class EndCannonController : MonoBehaviour
{
	public bool aiming = false;
	/// <summary>
	/// Rotation limits on z only; minRot is no rotation.
	/// </summary>
	public Quaternion maxRot = new Quaternion(0, 0, -0.59f, 0.81f);
	public Quaternion minRot = new Quaternion(0, 0, 0, 1);

	public float speed = 2;

	private bool turnRight = true;

	private bool fired = false;
	private Transform targetPlayer;
	private float camStartingSize;

	public float camOverrideAddX = 3;
	public float camOverrideAddY = 1;

	private CharController charController;
	private CameraController camController;
	
	private bool shootable;
	
	protected float rotation = 5.3f;
	protected float minRotation = 6.5f;
	protected float maxRotation = 7.8f;
	
	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// The player's tagged collider entering the cannon's trigger makes it aim (its arrow goes) and
	/// starts NextLevel once.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player" && !fired) {
			aiming = true;
			fired = true;
			StartCoroutine (NextLevel ());
		}
	}

	/// <summary>
	/// Waits two seconds after the shot before showing the end screen.
	/// </summary>
	public IEnumerator NextLevel(){
		yield return new WaitForSeconds (2);
		EndScreen.instance.Show();
	}
}
