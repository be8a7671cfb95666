/*
 * Eases the attached camera each fixed step toward a goal point. The goal is the character's
 * overrideCameraPosition when that is not zero, else target plus (8,1,-23), else the character's
 * position led by its clamped velocity and set distance units back. OnEnable needs charController
 * assigned, and it seeds both points so easing starts at rest.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	public CharController charController;
	
	
	public Camera camera;
	
	protected Vector3 nextPosition;
	protected Vector3 position;
		
	protected float distance = 10;
	protected float speed = 10;
	protected float verticalSpeed = 5;
	
	public Transform target;
	
	void Start () {
		
	}
	
	
	void OnEnable () {
		camera = GetComponent<Camera>();
		distance = 10;
		camera.transform.position = charController.transform.position + new Vector3(0,0,-distance);
		
		nextPosition = camera.transform.position;
		position = nextPosition;
		camera.transparencySortMode = TransparencySortMode.Orthographic;
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
	
	
	
	
	void FixedUpdate () {

		if (PauseScreen.paused) {
			return;
		}

		if (charController.overrideCameraPosition != Vector3.zero) {
			nextPosition = charController.overrideCameraPosition;
		}else if(target != null) {
			nextPosition = target.position + new Vector3(8,1,-23);
		} else {
			Vector3 velocity = charController.lastVelocity;
			
			// Vertical lead is halved and kept downward only, so x ends in [-3,3] and y in [-7,0].
			// Example: lastVelocity (10,-20) gives a lead of (3,-7).
			velocity.y = velocity.y /2;
			if (velocity.y > 0) {
				velocity.y = 0;
			}

			if (velocity.x < -3)
				velocity.x = -3;

			if (velocity.y < -7)
				velocity.y = -7;
			
			if (velocity.x > 3)
				velocity.x = 3;
			

			if (velocity.y > 3)
				velocity.y = 3;
			
			nextPosition = charController.transform.position + velocity + new Vector3(0,0,-distance);
			
		}

		// Each step closes 1/12 of the gap on x and 1/8 on y and z, so a 12-unit x gap moves 1
		// unit.
		position.x = position.x + (nextPosition.x - position.x) / (12);
		position.y = position.y + (nextPosition.y - position.y) / 8;
		position.z = position.z + (nextPosition.z - position.z) / 8;

		// distance moves 5 units per second toward 10 plus half the speed without passing it, and
		// only the velocity-led goal uses it.
		float idealDistance = 10 + Vector3.Distance(Vector3.zero, charController.lastVelocity)/2;

		if (distance < idealDistance) {
			distance = distance + (5) * Time.deltaTime;
			if (distance > idealDistance)
				distance = idealDistance;
		}

		if (distance > idealDistance) {
			distance = distance - (5) * Time.deltaTime;
			if (distance < idealDistance)
				distance = idealDistance;
		}

		camera.transform.position = position;


	



		
		
		
	}
}
