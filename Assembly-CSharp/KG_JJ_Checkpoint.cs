using UnityEngine;

public class KG_JJ_Checkpoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other) {
		// The collider tagged Player is a child; the CharController sits on its parent, so a
		// parent is required. A dead player cannot set a checkpoint.
		if(other.gameObject.tag == "Player" && !other.gameObject.transform.parent.gameObject.GetComponent<CharController> ().isDead){
			other.transform.parent.GetComponent<CharController>().lastCheckpoint = transform.position;
		}
	}
}
