using UnityEngine;

/// <summary>
/// Visual bubble that follows the player and removes itself once bubble mode ends.
/// </summary>
public class KG_JJ_BubbleScript : MonoBehaviour {

	private Transform player;
	public SpriteSheet spriteSheet;
	
	// Use this for initialization
	void Start () {
		// Follows the parent of the first object tagged Player (the tagged collider is the player's
		// child); at least one must exist when this starts.
		player = GameObject.FindGameObjectsWithTag("Player")[0].transform.parent;
		GetComponent<Sprite>().spriteSheet = spriteSheet;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(player.position.x, transform.position.y, transform.position.z);
		
		transform.position = new Vector3(transform.position.x, player.position.y, transform.position.z);

		// Sits 0.2 in front of the player on z so the bubble draws over the sprite.
		transform.position = new Vector3(transform.position.x, transform.position.y, player.position.z-0.2f);

		// The bubble stays only while powerUpMode is 4; any other mode destroys it.
		if(player.GetComponent<KG_2DCharController>().powerUpMode != 4)
			Destroy(this.gameObject);

		// Width swings between 1 and 1.2 and height between 1 and 1.12 at different rates, so the
		// bubble wobbles.
		transform.localScale = new Vector3(1+Mathf.PingPong(Time.time*0.8f, 0.2f), transform.localScale.y, transform.localScale.z);

		transform.localScale = new Vector3(transform.localScale.x, 1+Mathf.PingPong(Time.time*0.4f, 0.12f), transform.localScale.z);
	}
}
