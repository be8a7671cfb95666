using UnityEngine;

/**
 * JumperBoss: Obstinate jumping fiend. It can kill, but the player can
 * turn the tables on the Jumper.
 */
[ExecuteInEditMode]
public class JumperBoss : MonoBehaviour {
	protected float height = 1.7f, width = 2.0f;
	
	public Sprite foot, head; // Sprites for foot (up and down movements), head (for the
							  	// colors that indicate how powerful you are!)
	protected bool active; // boss cannot move until active.
	protected GameObject player; // keep track of players position and actions.
	
	// Jump properties:
	protected bool jumping; 
	protected bool prepareJump;
	protected Vector3 jumpTo; // attempts jump right at the player target
	protected float jumpTimer, jumpTime = 0.4f; // probably won't hit, so make it regular tempo...
	protected float waitTimer, waitTime = 0.6f; // in between spaces...
	protected float landingTimer, landingTime = 0.2f; // landing animation (suspension bounce...)
	protected bool landing;
	protected Vector3 velocity;
	protected float headOffset = 0.65f; // Positional correction to show head position in air.
	
	public LayerMask colliderMask; // landing layer...
	
	public GameObject partPrefab; // explosion part to launch when this boss dies.
	public int maxHealth = 3; // number of "lives" this boss has.
	public int health;
	
	public CameraOverride cameraOverride; // checks if player is inside camera; 
										  // once he is, start jumping stuff on him!
	protected Vector3 spawnPoint; // location to spawn/respawn/move around.
	protected bool dead; // dead stops all operations.
	protected float deadTimer, deadTime = 3f; // when dead, dead timer goes up until dead time...
	protected float explosionTimer, explosionTime = 0.05f; // on death, spew out explosion effects...
	public GameObject explosionPrefab; // explosion spawned on death...
	public GameObject reward; // reward spawn on the death of this Doom Jumper.
	
	// Reaction to hit:
	protected float invincibleTimer, invincibleTime = 1.5f; // after a hit, invincible...
	protected bool invincible; // don't get hit twice for one hit...
	protected MeshCollider deathZoneCollider; // colliders for getting hit.
	protected BoxCollider damageZoneCollider;
	
	public AudioClip stomp; // sounds for the stomp and also the hydraulic preparation...
	public AudioClip hydraulic;
	public AudioClip break1; // Sounds for breaking upon getting stomped...
	public AudioClip break2;
	
	/**
	 * OnEnable: uses change in Boss in CameraOverride to get going..
	 */
	void OnEnable(){
		foot.transform.localPosition = new Vector3(0f, -1f, 0f);
		health = maxHealth;
		spawnPoint = transform.position;
		deathZoneCollider = GetComponentInChildren<MeshCollider>();
		damageZoneCollider = GetComponentInChildren<BoxCollider>();
	}
	
	/**
	 * Activate: when alive and player enters camera area.
	 */
	void Activate(){
		active = true;
		transform.position = spawnPoint;
		health = maxHealth;
		head.tile = 4; // reset head color.
		jumpTimer = 0f;
		prepareJump = false;
		jumping = false;
		waitTimer = 0f;
		invincible = false;
		deathZoneCollider.enabled = true;
		damageZoneCollider.enabled = true;
		deathZoneCollider.isTrigger = false;
	}
	
	/**
	 * Jump: After waiting for a certain amount of time, prepare to jump.
	 */
	void Jump(){
		jumpTimer = 0f;
		// This target is overwritten in DoJump after the wind-up, so the jump aims at where the
		// player is at launch.
		jumpTo = player.transform.position; // go to base coordinates of the player at jump time!
		prepareJump = true;
	}
	
	/**
	 * DoJump: launch toward the player's current position.
	 */
	void DoJump(){
		// only some movements from the given position, not entirely accurate
		jumpTo = player.transform.position;
		velocity.y = 14f; // nice arc...
		// Horizontal speed covers half the gap per second, clamped to ±10. Example: a player 8
		// units to the right gives 4; one 30 units away gives 10.
		velocity.x = (jumpTo.x - transform.position.x)/2f;
		if(velocity.x > 10f) // maximum acceleration...
			velocity.x = 10f;
		if(velocity.x < -10f)
			velocity.x = -10f;
		
		head.transform.localPosition = new Vector3(0f, 0f, -0.1f); // get back to normal sprite
		jumping = true; // heck yes, need to do some hopping...
		prepareJump = false; // not jumping anymore, jeez
	}
	
	/**
	 * deathZoneHit: when the player hits the death zone, spit out a bunch of particle effects...
	 */
	public void deathZoneHit(){
		if(invincible)
			return;
		
		CharController controller = player.GetComponent<CharController>();
		controller.velocity.y = 6f; // wow bounce drive!
		
		for(int i = 0, count = (int)((Random.value + 0.5f) * 10f); i < count; i++){
			GameObject newPart = (GameObject)Instantiate(partPrefab);
			newPart.GetComponent<JumperPart>().ChangeMode(JumperPart.JUMPER);
			newPart.transform.position = transform.position +
				new Vector3(0f, 0f, 0f);
		}
		
		// A stomp in mid-air cuts upward speed by 8 so the boss drops sooner.
		if(jumping){
			velocity.y -= 8f;
		}
		
		if(!dead){ // decrement health if not dead already...
			health--;
			// The head tile changes to show damage once health falls below 2.
			if(health < 2){
				head.tile = 5;
			}
			if(health <= 0){
				Die();
			}
		}
		
		if(!SaveManager.soundMuted && SaveManager.soundEnabled){
			GetComponent<AudioSource>().clip = (Random.value > .5f)?break1:break2;
			GetComponent<AudioSource>().Play();
		}
		
		invincible = true;
		invincibleTimer = 0f;
		damageZoneCollider.enabled = false;
		deathZoneCollider.enabled = false;
		deathZoneCollider.isTrigger = true;
	}
	
	/**
	 * Die: starts death stuff for the enemy...
	 */
	void Die(){
		dead = true;
		deadTimer = 0f;
	}
	
	/**
	 * FixedUpdate: wait, jump at the player and land while active; explode when dead...
	 */
	void FixedUpdate(){
		if(PauseScreen.paused)
			return;
		
		if(player == null){ // find the player if not known yet...
			player = Static.getInstance("player");
		}
		
		if(!dead){ // Moves like Jagger if head is alive...
			if(!active && cameraOverride.playerInside){ // check to fire the boss..
				Activate();
			}
			
			if(active && player != null){
				// The boss deactivates but still finishes this frame. Activate resets the position
				// to spawn on the next entry.
				if(!cameraOverride.playerInside){
					active = false;
				}
				
				if(invincible && invincibleTimer < invincibleTime){ // turn off invincibility
					invincibleTimer += Time.deltaTime;				// when it's done...
					if(invincibleTimer >= invincibleTime){
						invincible = false;
						damageZoneCollider.enabled = true;
						deathZoneCollider.enabled = true;
						deathZoneCollider.isTrigger = false;
					}
				}
				
				if(!jumping){ // if not jump, do an up-and-down motion while waiting...
					if(prepareJump){ // download jump order from Mss. Jumper 9000...
						// Strict greater-than: the jump fires on the first frame after 0.4 s. The
						// head sinks by up to headOffset over the wind-up.
						if(jumpTimer < jumpTime){ // a little wind-up time to go down...
							jumpTimer += Time.deltaTime;
							if(jumpTimer > jumpTime){
								jumpTimer = jumpTime;
								DoJump();
							}
						}
						head.transform.localPosition = new Vector3(0f, 
							(-jumpTimer/jumpTime) * headOffset, -0.1f);
					}
					else if(waitTimer < waitTime){ // a little wind-up in the hydraulics...
						waitTimer += Time.deltaTime;
						// The head rises from -headOffset/3 back to 0 during the first third of
						// the wait, then holds there.
						head.transform.localPosition = new Vector3(0f, -headOffset/3f +
							Mathf.Min(1f, (waitTimer/(waitTime/3f)))*(headOffset/3f), -0.1f);
						if(waitTimer > waitTime){ // jump command delay...
							if(!SaveManager.soundMuted && SaveManager.soundEnabled){
								GetComponent<AudioSource>().clip = hydraulic;
								GetComponent<AudioSource>().Play();
							}
							waitTimer = waitTime; // ensure waita session ends...
							Jump();
						}
					}
				}
				else{
					// The position is integrated before gravity is applied, so this frame moves
					// with the old velocity.
					Vector3 endPos = transform.position + velocity * Time.deltaTime;
					velocity.y -= 20f * Time.deltaTime; // go downward at acceleration differences..
					// Landing is checked only while falling, so ground contact never stops the
					// rising part of the arc.
					if(velocity.y < 0){
						RaycastHit hit, hit1, hit2;
						// Three downward rays from the bottom at the left, centre and right. Each
						// ray reaches this frame's fall plus a 5 + height margin, so fast falls
						// don't pass through thin floors.
						bool collider = Physics.Raycast(transform.position + 
							new Vector3(0f, -height, 0f),
							new Vector3(0, -1f, 0f), out hit1, -velocity.y * Time.deltaTime + 5f + height,
							colliderMask.value);
						bool collider1 = Physics.Raycast(transform.position +
							new Vector3(-width/2f, -height, 0f),
							new Vector3(0, -1f, 0f), out hit2, -velocity.y * Time.deltaTime + 5f + height,
							colliderMask.value);
						bool collider2 = Physics.Raycast(transform.position +
							new Vector3(width/2f, -height, 0f),
							new Vector3(0, -1f, 0f), out hit, -velocity.y * Time.deltaTime + 5f + height,
							colliderMask.value);
						
						if(collider || collider1 || collider2){ // check for landing to known as much space 
													// width-wise as possible...
							RaycastHit middle = new RaycastHit();
							// Sentinel far below any terrain, so the first real hit always wins.
							middle.point = new Vector3(0,-10000,0);

							if(collider){
								// Keeps the highest of the hit points, so the boss lands on the
								// tallest ground under its width.
								middle = (hit1.point.y > middle.point.y)?hit1:middle;
							}
							if(collider1){
								middle = (hit2.point.y > middle.point.y)?hit2:middle;
							}
							if(collider2){
								middle = (hit.point.y > middle.point.y)?hit:middle;
							}
							// Lands only when the ground reaches the feet at the end position,
							// then snaps the feet exactly onto it.
							if(middle.point.y >= endPos.y-height){
								velocity.y = 0;
								if(!SaveManager.soundMuted && SaveManager.soundEnabled){ // STOMP GET OUT THE WAY.
									GetComponent<AudioSource>().clip = stomp;
									GetComponent<AudioSource>().Play();
								}
								jumping = false;
								waitTimer = 0f;
								endPos.y = middle.point.y + height;
							}
						}
					}
					head.transform.localPosition = new Vector3(0f, 0f, -0.1f);
					if(velocity.x < 0){ // stop boss from moving into the wall...
						RaycastHit hit;
						
						bool collider = Physics.Raycast(transform.position, new Vector3(-1, height/2f, 0)
							,out hit, -velocity.x * Time.deltaTime + 2f, colliderMask.value);
						// The second diagonal ray is cast only if the first one missed, so hit
						// keeps whichever ray found the wall.
						bool collider1 = !collider && Physics.Raycast(transform.position, new Vector3(-1, -height/2f, 0)
							,out hit, -velocity.x * Time.deltaTime + 2f, colliderMask.value);
						
						
						if(collider || collider1){
							// Clamps the end position so the half-width edge stops at the wall
							// point.
							if(endPos.x - width/2f < hit.point.x)
								endPos.x = hit.point.x + width/2f;
						}
					}
					if(velocity.x > 0){ // stop boss from moving into the wall...
						RaycastHit hit;
						
						bool collider = Physics.Raycast(transform.position, new Vector3(1, height/2f, 0)
							,out hit, velocity.x * Time.deltaTime + 2f, colliderMask.value);
						bool collider1 = !collider && Physics.Raycast(transform.position, new Vector3(1, -height/2f, 0)
							,out hit, velocity.x * Time.deltaTime + 2f, colliderMask.value);
						
						if(collider || collider1){
							if(endPos.x + width/2f > hit.point.x)
								endPos.x = hit.point.x - width/2f;
						}
					}
					transform.position = endPos;
				}
			}
		}
		else{ // dead stuff happens...
			if(explosionTimer < explosionTime){ // swarms of explosions...
				explosionTimer += Time.deltaTime;
				cameraOverride.doOverride = false;
				if(explosionTimer > explosionTime){
					explosionTimer = 0f;
					for(int i = 0; i < 2; i++){
						GameObject explosion = (GameObject)Instantiate(explosionPrefab);
						if(i > 0)
							Destroy(explosion.GetComponent<AudioSource>());
						explosion.transform.localScale = new Vector3(2f, 2f, 2f);
						explosion.transform.position = new Vector3(transform.position.x -
							width/2f + Random.value * width, transform.position.y -
							height/2f + Random.value * (height + 1f), transform.position.z-0.2f);
					}
					for(int i = 0; i < 1; i++){ // spew body parts...
						GameObject part = (GameObject)Instantiate(partPrefab);
						part.GetComponent<JumperPart>().ChangeMode(JumperPart.JUMPER);
						part.transform.position = transform.position +
							new Vector3(0f, 0f, 0f);
					}
				}
			}
			if(deadTimer < deadTime){ // boss dead: drop the reward and go away...
				deadTimer += Time.deltaTime;
				if(deadTimer > deadTime){
					// The reward spawns where the boss died, just before the boss object is
					// removed.
					GameObject newReward = (GameObject)Instantiate(reward);
					newReward.transform.position = transform.position;
					
					Destroy(gameObject);
				}
			}
			
		}
	}
}
