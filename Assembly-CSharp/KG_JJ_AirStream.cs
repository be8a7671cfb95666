/*
 * While a player in power-up mode 4 stays in the trigger, each nonzero axis of force replaces its
 * parent body's velocity on that axis. When only one axis is set, the other axis is damped.
 * Leaving the trigger sets a fixed exit velocity.
 */
using UnityEngine;

public class KG_JJ_AirStream : MonoBehaviour {

	public Vector3 force;
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerStay(Collider hit){
		// The collider tagged Player is a child; its parent holds the controller and the Rigidbody.
		Transform other = hit.transform.parent;
		if(hit.gameObject.tag == "Player" && other.GetComponent<KG_2DCharController>().powerUpMode == 4){
			if(force.x != 0){
				other.rigidbody.velocity = new Vector3(force.x, other.rigidbody.velocity.y, other.rigidbody.velocity.z);

				if(force.y == 0){
					// The divisor grows with play time: at Time.time 2 s it is 2000, so a vertical
					// speed of 4 becomes 0.002.
					other.rigidbody.velocity = new Vector3(other.rigidbody.velocity.x, other.rigidbody.velocity.y / (Time.time*1000), other.rigidbody.velocity.z);
				}
			}

			if(force.y != 0){
				other.rigidbody.velocity = new Vector3(other.rigidbody.velocity.x, force.y, other.rigidbody.velocity.z);

				if(force.x == 0){
					other.rigidbody.velocity = new Vector3(other.rigidbody.velocity.x / (Time.time*1000), other.rigidbody.velocity.y, other.rigidbody.velocity.z);
				}
			}
		}
	}
	
	void OnTriggerExit(Collider hit){
		Transform other = hit.transform.parent;
		if(hit.gameObject.tag == "Player" && other.GetComponent<KG_2DCharController>().powerUpMode == 4){
			// On exit the body moves left at 2 units per second and its vertical speed is zeroed.
			other.rigidbody.velocity = new Vector3(-2, other.rigidbody.velocity.y, other.rigidbody.velocity.z);
			other.rigidbody.velocity = new Vector3(other.rigidbody.velocity.x, 0, other.rigidbody.velocity.z);
		}
	}
}
