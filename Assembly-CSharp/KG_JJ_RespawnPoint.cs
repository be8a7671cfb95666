using UnityEngine;

public class KG_JJ_RespawnPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider other) {
		// Unlike the checkpoint, this updates lastCheckpoint even while the player is dead.
		if (other.gameObject.tag == "Player") 
			other.transform.parent.GetComponent<CharController>().lastCheckpoint = transform.position;
	}
}
