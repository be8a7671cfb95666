/*

Triggered when you enter special zones, like the jetpack forest

*/

using UnityEngine;

public class CameraOverride : MonoBehaviour {
	
	public Vector3 cameraPosition = Vector3.zero;
	public bool playerInside = false;
	public bool doOverride = true;
	
	public float movementDamping = 1;
	
	
	public AudioClip overrideMusic;

	
	public Vector3 minMovement;
	public Vector3 maxMovement;

	public Vector3 playerOffset; //plus the position

	protected AudioClip oldMusic;
	
	/// <summary>
	/// Music stage: 0 idle, 1 fading the current clip out, 2 fading overrideMusic in, 3 zone music
	/// at full, 4 fading it out, 5 fading the remembered clip in, 6 done.
	/// </summary>
	protected int fading;
	protected AudioSource musicSource;
	
	
	void Start () {
	}
	
	void OnTriggerEnter(Collider collider) {
		
		if (doOverride && collider.tag == "Player") {
			
			if(overrideMusic != null) {
				Debug.Log("AAAA");
				// The source is looked up through the _HUD object on every entry into a zone with
				// music, and stage 1 starts from whatever volume it has.
				musicSource = GameObject.Find("_HUD").GetComponent<AudioSource>();
				fading = 1;
				// Back in before the fade out swapped: the zone music still plays, oldMusic stays.
				if (musicSource.clip != overrideMusic)
					oldMusic = musicSource.clip;
			}
			
		}
		
	}
	
	void OnTriggerStay(Collider collider) {
		if (doOverride && collider.tag == "Player") {
			
			if (doOverride) {
				GameObject player = Static.getInstance("player");
				// The camera follows the player's offset from cameraPosition divided by
				// movementDamping, clamped on x and y. Example: a 10-unit x offset with damping 2
				// gives 5, cut to 3 if maxMovement.x is 3.
				Vector3 v = (player.transform.position + playerOffset - cameraPosition)/movementDamping;
				if (v.x < minMovement.x)
					v.x = minMovement.x;
				if (v.y < minMovement.y)
					v.y = minMovement.y;
				
				if (v.x > maxMovement.x)
					v.x = maxMovement.x;
				if (v.y > maxMovement.y)
					v.y = maxMovement.y;
				
				v.z = 0;
								
				// This is written every step while the player is inside, and CameraController uses
				// it in place of its own follow point.
				player.GetComponent<CharController>().overrideCameraPosition = cameraPosition + v;
			} else {
				
				Static.getInstance("player").GetComponent<CharController>().overrideCameraPosition = Vector3.zero;
			}
			playerInside = true;
		}
		
		if (!doOverride && collider.tag == "Player") {
			Static.getInstance("player").GetComponent<CharController>().overrideCameraPosition = Vector3.zero;
		}
	}
	
	
	
	void OnTriggerExit(Collider collider) {
		
		if (doOverride && collider.tag == "Player") {
			
			// Zero tells CameraController to go back to its own following.
			Static.getInstance("player").GetComponent<CharController>().overrideCameraPosition = Vector3.zero;
			
			playerInside = false;
			
			if(overrideMusic != null) {
				fading = 4;
			}
		}
		
	}
	
	void FixedUpdate () {
		if (!doOverride) {
			playerInside = false;
		}

		
		if (fading == 1) {
			musicSource.volume -= 2 * Time.deltaTime;
			
			
			// At 2 volume per second stage 1 takes about 0.45 s from full. It swaps clips at 0.1,
			// while stage 4 waits for 0.
			if (musicSource.volume <= 0.1f) {
				fading = 2;
				
				musicSource.clip = overrideMusic;
				musicSource.Play();
				
			}
			
		}
		
		if (fading == 2) {
			musicSource.volume += 2 * Time.deltaTime;
			
			if (musicSource.volume >= 1) {
				musicSource.volume = 1;
				fading = 3;
			}
			
		}
		
		// Switching doOverride off while the zone music plays at full starts the return to the old
		// clip.
		if (!doOverride && fading == 3) {
			fading = 4;
			
		}
		
		if (fading == 4) {
			musicSource.volume -= 2 * Time.deltaTime;
			
			
			if (musicSource.volume <= 0f) {
				fading = 5;
				
				musicSource.clip = oldMusic;
				musicSource.Play();
				
			}
		}
		
		if (fading == 5) {
			musicSource.volume += 2 * Time.deltaTime;
			
			if (musicSource.volume >= 1) {
				musicSource.volume = 1;
				fading = 6;
			}
		}
	}
}
