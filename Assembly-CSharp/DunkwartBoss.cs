using UnityEngine;

[ExecuteInEditMode]
public class DunkwartBoss : MonoBehaviour {
	protected float height = 10f, width = 10f;
	
	public Sprite body, connector, dunkwart, laser; // body and attack sprites for Dunkwart.
	public GameObject laserBeam; // GameObject whose Sprite will be manipulated for a beam effect.
	protected bool active; // boss cannot move until active.
	protected GameObject player; // keep track of players position and actions.
	
	public GameObject partPrefab; // explosion part to launch when this boss dies.
	public int maxHealth = 3; // number of "lives" this boss has.
	public int health;
	
	public CameraOverride cameraOverride; // checks if player is inside camera; 
										  // once he is, start the attack!
	protected Vector3 spawnPoint; // location to spawn/respawn/move around.
	protected bool dead; // dead stops all operations.
	protected float deadTimer, deadTime = 3f; // when dead, dead timer goes up until dead time...
	protected float explosionTimer, explosionTime = 0.05f; // on death, spew out explosion effects...
	protected bool inPosition; // true when Dunkwart gets to where he's supposed to be...
	public GameObject explosionPrefab; // explosion spawned on death...
	
	// Control the Dunkwart movements:
	protected float nextDistance; // next height above the spawn point Dunkwart moves to.
	protected float distance; // distance currently over/under spawn point.
	
	// Laser properties:
	protected Sprite laserBeamSprite;
	protected BoxCollider laserBeamCollider;
	protected float waitTimer, waitTime = 2.5f;
	protected float laserChargeTimer, laserChargeTime = 1.6f;
	protected bool charging;
	protected float laserTimer, laserTime = 3.7f;
	protected float laserAngle; // current firing angle of the laser.
	protected bool waiting; // Waiting for tell laser...
	protected bool shooting; // Shooting that beeem...
	protected Vector3 laserBeamPosition; // where the laser beam is.
	public AudioClip laserSound;
	public ParticleSystem particleSystem; // particle system at the end of the laser...
	
	// Reaction to hit:
	protected float invincibleTimer, invincibleTime = 1.5f; // after a hit, invincible...
	protected bool invincible; // don't get hit twice for one hit...
	protected MeshCollider deathZoneCollider; // colliders for getting hit.
	protected BoxCollider damageZoneCollider;
	
	// For Dunkwart Boss: 
	protected bool dying; // hides laser until Dunkwart actually kills player...
	protected int direction = 1;
	protected int laserPhase;
	protected float engineRotation;
	protected float laserLength;
	public GameObject removeLayer;
	protected float addRandom;

	/**
	 * OnEnable: uses change in Boss in CameraOverride to get going..
	 */
	void OnEnable(){
		// Caches the beam's components and rest position. Every beam reset returns to this local
		// position.
		health = maxHealth;
		
		laserBeamSprite = laserBeam.GetComponent<Sprite>();
		laserBeamCollider = laserBeam.GetComponent<BoxCollider>();
		particleSystem.enableEmission = false;
		laserBeamPosition = laserBeam.transform.localPosition;
		// Vertical bobbing is always measured from this enable-time position.
		spawnPoint = transform.position;
		
		deathZoneCollider = GetComponentInChildren<MeshCollider>();
		damageZoneCollider = GetComponentInChildren<BoxCollider>();
	}
	
	/**
	 * Activate: when alive and player enters camera area.
	 */
	void Activate(){
		Debug.Log(spawnPoint);
		active = true;
		health = maxHealth;
		
		// The first hover target is a random height from 0 up to just below 6 above spawn.
		nextDistance = Random.value * 6f;
		waiting = true;
		invincible = false;
		deathZoneCollider.enabled = true;
		damageZoneCollider.enabled = true;
		deathZoneCollider.isTrigger = false;
	}
	
	/**
	 * deathZoneHit: when the player hits the death zone, spit out a bunch of particle effects...
	 */
	public void deathZoneHit(){
		if(invincible)
			return;
		
		CharController controller = player.GetComponent<CharController>();
		controller.velocity.y = 6f; // wow bounce drive!
		
		// Spawns between 5 and 14 debris parts per hit, depending on Random.value.
		for(int i = 0, count = (int)((Random.value + 0.5f) * 10f); i < count; i++){
			GameObject newPart = (GameObject)Instantiate(partPrefab);
			newPart.transform.position = body.transform.position +
				new Vector3(0f, 0f, 0f);
			newPart.GetComponent<JumperPart>().ChangeMode(JumperPart.DUNKWART);
		}
		
		// Both hit colliders are disabled while invincible, so one stomp cannot count twice. The
		// timer in FixedUpdate re-enables them after 1.5 s.
		invincible = true;
		invincibleTimer = 0f;
		damageZoneCollider.enabled = false;
		deathZoneCollider.enabled = false;
		deathZoneCollider.isTrigger = true;
		// Once dead, further hits still bounce the player but never lower health again.
		if(!dead){ // decrement health if not dead already...
			health--;
			if(health <= 0){
				Die();
			}
		}
	}
	
	/**
	 * Die: starts death stuff for the Dunkwart...
	 */
	void Die(){
		dead = true;
		deadTimer = 0f;
	}
	
	/*
	 * FixedUpdate: every physics frame, update the last-known player position and...
	 * if not in an attack, wander around to make a better dodging opportunity for the player!
	 */
	void FixedUpdate(){
		if(PauseScreen.paused)
			return;
		
		if(player == null){
			player = Static.getInstance("player");
		}
		
		if(!dead){ // very standard boss stuff, reused...
			if(!dying){
				
				if(!active && cameraOverride.playerInside){ // check to fire the boss..
					Activate();
				}
				
				if(active && player != null){
					
					// The timer stops advancing at invincibleTime, so this block runs only until
					// invincibility ends.
					if(invincible && invincibleTimer < invincibleTime){ // turn off invincibility
						invincibleTimer += Time.deltaTime;				// when it's done...
						if(invincibleTimer >= invincibleTime){
							invincible = false;
							damageZoneCollider.enabled = true;
							deathZoneCollider.enabled = true;
							deathZoneCollider.isTrigger = false;
						}
					}
					
					// up and down movement...
					if(distance < nextDistance){ // if dunkwart is behind at where he's supposed to be,
						distance += Time.deltaTime * 2f; // slowly catch up at the right speed...
						if(distance >= nextDistance){
							distance = nextDistance;
						}
					}
					if(distance > nextDistance){ // if dunkwart is at a better position, slow down
						distance -= Time.deltaTime * 2f; // to where he's supposed to be.
						if(distance <= nextDistance){
							distance = nextDistance;
						}
					}
					// Exact float equality works here because both branches above clamp distance
					// to nextDistance.
					if(distance == nextDistance){ // this is so dunkwart gets varied movements.
						nextDistance = Random.value * 6f; // sounds good, right?
					}
					transform.position = spawnPoint + 
						new Vector3(0f, distance, 0f); // transform position with movement!
					
					// calculate when Dunkwart is supposed to turn around for laser firing...
					float targetAngle = Mathf.Atan2(player.transform.position.y - 
						(body.transform.position.y),
							player.transform.position.x - 
								(body.transform.position.x));
					// Keeps the target angle at or below zero so it never wraps across PI. Without
					// this the body would swing the long way round when the player crosses the
					// left side.
					if(targetAngle > 0f){
						targetAngle -= 2f * Mathf.PI;
					}
					// Offsets the target by 2.75 rad. Example: with the player straight below,
					// Atan2 gives -PI/2, so the target is about 1.18.
					targetAngle += (2.75f);
					
					// Turns at 0.2 rad per second, clamped so the angle lands exactly on the
					// target. This slow turn is what gives the player time to dodge the beam.
					if(laserAngle < targetAngle){ // slow turn-around if not there
						laserAngle += 0.2f * Time.deltaTime;
						if(laserAngle >= targetAngle){
							laserAngle = targetAngle;
						}
					}
					if(laserAngle > targetAngle){ // same thing but other direction
						laserAngle -= 0.2f * Time.deltaTime;
						if(laserAngle <= targetAngle){
							laserAngle = targetAngle;
						}
					}
					
					// Converts radians to degrees for AngleAxis around Z.
					body.transform.localRotation = Quaternion.AngleAxis(laserAngle/Mathf.PI * 180f,
						new Vector3(0f, 0f, 1f));
					
					// When the player leaves the camera area, the boss is reset to spawn with its beam
					// idle. It reactivates with full health on the next entry and waits again.
					if(!cameraOverride.playerInside){ // reset world position when player is done...
						active = false;
						transform.position = spawnPoint;
						shooting = charging = false;
						particleSystem.enableEmission = false;
						laserBeamSprite.width = .1f;
						laserBeamSprite.recalculateSize = true;
						laserBeamCollider.size = new Vector3(2f, .4f, 2f);
						waitTimer = 0f;
					}
					
					if(shooting){
						laser.tile = 9; // full-on laser from the sprites in question.
						
						// Beam direction is derived from the body angle through a fixed 2.65
						// offset. The Y component is negated, so this must change together with
						// the 2.75 offset above.
						float laserDirection = 2.65f - laserAngle;
						Vector3 laserDirectionVector = new Vector3(Mathf.Cos(laserDirection),
							-Mathf.Sin(laserDirection), 0f);
						
						// check for raycast collision with objects
						Debug.DrawLine(laser.transform.position + 
							laser.transform.rotation * new Vector3(.5f, 0f, 0f), 
								laser.transform.position + 
								laser.transform.rotation * new Vector3(.5f, 0f, 0f) +
							laserDirectionVector * 10f, Color.red);
						
						Debug.DrawLine(laser.transform.position - 
							laser.transform.rotation * new Vector3(.9f, 0f, 0f), 
								laser.transform.position - 
								laser.transform.rotation * new Vector3(.9f, 0f, 0f) +
							laserDirectionVector * 10f, Color.red);
						
						RaycastHit hit, hit1, hit2;
						bool raycastHit = Physics.Raycast(laser.transform.position +
							laser.transform.rotation * new Vector3(.5f, 0f, 0f), 
							laserDirectionVector, out hit1, 20f);
						
						bool raycastHit2 = Physics.Raycast(laser.transform.position -
							laser.transform.rotation * new Vector3(.9f, 0f, 0f), 
							laserDirectionVector, out hit2, 20f);
						
						// Takes the larger distance of the two edge rays. If only one ray hit, the
						// other's distance is 0, so the hit that exists is chosen.
						if(hit1.distance > hit2.distance){
							hit = hit1; // use the farther hit so beams align...
						}
						else{
							hit = hit2;
						}
						if(raycastHit || raycastHit2){ // if there's a hit, do raycasts to determine
											// how to render the sprite.
							if(raycastHit){
								Debug.DrawLine(laser.transform.position +
									laser.transform.rotation * new Vector3(.5f, 0f, 0f), 
									laser.transform.position + 
									laser.transform.rotation * new Vector3(.5f, 0f, 0f) +
									laserDirectionVector * hit1.distance, Color.blue);
							}
							
							if(raycastHit2){
								Debug.DrawLine(laser.transform.position -
									laser.transform.rotation * new Vector3(.9f, 0f, 0f), 
									laser.transform.position - 
									laser.transform.rotation * new Vector3(.9f, 0f, 0f) +
									laserDirectionVector * hit2.distance, Color.blue);
							}
							
							// stop and start particle emissions...
							
							if(laserLength < hit.distance){
								particleSystem.enableEmission = false;
								laserLength += Time.deltaTime * 20f;
								if(laserLength >= hit.distance){
									laserLength = hit.distance;
								}
							}
							else{
								laserLength = hit.distance;
								particleSystem.enableEmission = true;
							}
							
							// The sprite is 2 units longer than the hit distance. It is moved by
							// half its length along its own rotation, so it stays anchored at the
							// emitter.
							laserBeamSprite.width = laserLength + 2f;
							laserBeamSprite.recalculateSize = true;
							laserBeam.transform.localPosition = laserBeamPosition +
								(laserBeam.transform.localRotation * 
								new Vector3(-laserLength + 2f, 0f, .2f))/2f;
							
							particleSystem.transform.position = hit.point;
							// The collider is kept one unit longer than the sprite so it reaches
							// into the surface that was hit.
							laserBeamCollider.size = new Vector3(laserLength + 3f, .4f, 2f);
							particleSystem.transform.rotation = Quaternion.LookRotation(-laserDirectionVector);
						}
						if(laserTimer < laserTime){ // stop with the shootin'
							laserTimer += Time.deltaTime;
							// When the beam ends, everything is restored to its idle size and the
							// wait phase starts again. The cycle runs wait 2.5 s, then charge 1.6
							// s, then fire 3.7 s.
							if(laserTimer >= laserTime){
								laserLength = 0f;
								particleSystem.enableEmission = false;
								laserBeamSprite.width = .1f;
								laserBeam.transform.localPosition = laserBeamPosition;
								laserBeamSprite.recalculateSize = true;
								laserBeamCollider.size = new Vector3(2f, .4f, 2f);
								laserTimer = laserTime;
								shooting = false;
								waitTimer = 0f;
								waiting = true;
								laser.tile = 3;
							}
						}
					}
					
					// The tile steps from 3 up to 9 over the charge. The factor 6.9 keeps the cast
					// below 10: at full charge 3 + 6.9 = 9.9, which becomes 9.
					if(charging && laserChargeTimer < laserChargeTime){ // charge countdown...
						laserChargeTimer += Time.deltaTime; // go through laser sprites up to full charge...
						laser.tile = (int)(3 + (laserChargeTimer/laserChargeTime *
							6.9f)); // until fully charged...
						if(laserChargeTimer >= laserChargeTime){ 
							charging = false; // go for the dramatic kill...
							shooting = true; // FIRE LAZORZ!!!
							laserTimer = 0f;
						}
					}
					
					if(waiting){ // when Dunkwart doesn't have a beam...
						Debug.Log("WAITING");
						if(waitTimer < waitTime){ // slow countdown until laser is supposed to shoot.
							waitTimer += Time.deltaTime;
							if(waitTimer >= waitTime){ // start laserin'
								laserLength = 0f;
								waitTimer = waitTime;
								waiting = false;
								laserChargeTimer = 0f; // get ready for awesome lasers!
								laserTimer = 0f;
								charging = true;
								// Sound plays only when it is both enabled and not muted.
								if(!SaveManager.soundMuted && SaveManager.soundEnabled){
										GetComponent<AudioSource>().clip = laserSound;
									GetComponent<AudioSource>().Play();
								}
							}
						}
					}
				}
			}
		}
		else{ // handle standard death...
			if(explosionTimer < explosionTime){ // swarms of explosions...
				explosionTimer += Time.deltaTime;
				cameraOverride.doOverride = false;
				// Uses a strict greater-than. A burst fires on the first frame past 0.05 s, and
				// resetting to 0 makes the bursts repeat for as long as the body is dead.
				if(explosionTimer > explosionTime){
					explosionTimer = 0f;
					for(int i = 0; i < 2; i++){
						GameObject explosion = (GameObject)Instantiate(explosionPrefab);
						// Only the first explosion in each burst keeps its AudioSource, so each
						// burst makes one sound instead of two.
						if(i > 0)
							Destroy(explosion.GetComponent<AudioSource>());
						explosion.transform.localScale = new Vector3(4f, 4f, 4f);
						// Spreads explosions across a 10x10 area around removeLayer rather than
						// around this object.
						explosion.transform.position = new Vector3(removeLayer.transform.position.x -
							width/2f + Random.value * width, removeLayer.transform.position.y -
							height/2f + Random.value * (height + 1f), transform.position.z-0.2f);
					}
					for(int i = 0; i < 1; i++){ // spew body parts...
						GameObject part = (GameObject)Instantiate(partPrefab);
						part.GetComponent<JumperPart>().ChangeMode(JumperPart.DUNKWART);
						part.transform.position = body.transform.position +
							new Vector3(0f, 0f, 0f);
					}
				}
			}
			if(deadTimer < deadTime){ // remove Dunkwart and his layer when the death is done.
				deadTimer += Time.deltaTime;
				// Strict greater-than means removal happens on the first frame after 3 s.
				// removeLayer is destroyed along with the boss.
				if(deadTimer > deadTime){
					Destroy(gameObject);
					Destroy(removeLayer);
				}
			}
		}
	}
}
