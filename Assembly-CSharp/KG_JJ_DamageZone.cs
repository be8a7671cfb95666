/*
 * Hurts a living player's parent controller on every physics step it overlaps, bouncing it up by
 * damageVelocity.y. Invulnerability blocks the hit unless the zone is on layer 12 or damage is 3
 * or more.
 */
using UnityEngine;

public class KG_JJ_DamageZone : MonoBehaviour {

	public int damage = 1;
	public Vector3 damageVelocity = new Vector3(0,8,0);
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerStay (Collider other){
		if(other.gameObject.tag == "Player"){
			if(!other.transform.parent.GetComponent<CharController>().invulnerable || gameObject.layer == 12 || damage >= 3){
				//Not dead
				if(!other.transform.parent.GetComponent<CharController>().isDead){
					//Kill instantly
					if(this.gameObject.layer == 12 || damage >= 3){
						// In those cases the player is killed first, and then the damage and
						// bounce are still applied.
						other.transform.parent.GetComponent<CharController>().kill(true);
					}
					
					//Hit
					other.transform.parent.GetComponent<CharController>().damage(damage);
					other.transform.parent.GetComponent<CharController>().velocity.y = damageVelocity.y;
				}
			}
		}
	}
}
