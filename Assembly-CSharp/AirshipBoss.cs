/*
 * Drives a flying boss that patrols while the player is outside its camera zone. Once the player
 * is inside, it flies to a firing spot, repositions at random, then charges and sweeps a laser.
 * All movement and timing run in FixedUpdate, which steers toward nextTarget by accelerating on
 * each axis and capping speed. It also mirrors the four sprite parts to face the direction of
 * travel. Hits arrive through deathZoneHit, which lowers health; at zero the boss flies to a fixed
 * point, then explodes until the end screen shows. OnEnable must run first, because it caches the
 * part positions and colliders that later steps use.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AirshipBoss : MonoBehaviour {
	/// <summary>
	/// Size of the box around the ship over which death explosions are scattered.
	/// </summary>
	protected float height = 1.7f;
	protected float width = 2;

	public Sprite body;
	public Sprite engine;
	public Sprite gun;
	public Sprite connector;
	protected Vector3 bodyPosition;
	protected Vector3 enginePosition;
	protected Vector3 gunPosition;
	protected Vector3 connectorPosition;
	public GameObject laserBeam;
	
	protected bool active;
	protected GameObject player;
	public GameObject partPrefab;
	public int health = 3;
	public int maxHealth = 3;
	public CameraOverride cameraOverride;
	
	/// <summary>
	/// Recorded on enable; the idle patrol alternates between 10 units left and right of this
	/// point.
	/// </summary>
	protected Vector3 spawnPoint;
	protected bool dead;
	protected float deadTimer;
	protected float deadTime = 3;
    /// <summary>
    /// Explosion bursts repeat roughly every explosionTime seconds during the death phase.
    /// </summary>
    protected float explosionTimer;
    protected float explosionTime = 0.05f;
	protected bool inPosition;
	public GameObject explosionPrefab;

	protected Vector3 nextTarget;
	public Vector3 velocity;
	
	protected Sprite laserBeamSprite;
	protected BoxCollider laserBeamCollider;
	
	protected float waitTimer;
	/// <summary>
	/// Charge time before firing; the gun tile animates through it.
	/// </summary>
	protected float waitTime = 1.6f;
	protected float laserTimer;
	protected float laserTime = 3.25f;
	/// <summary>
	/// Degrees below horizontal, swept between 0 and 45 while firing; it also sets the body and gun
	/// tilt.
	/// </summary>
	protected float laserAngle;
	protected bool waiting;
	protected bool shooting;
	
	public ParticleSystem particleSystem;
	
	protected MeshCollider deathZoneCollider;
	protected BoxCollider damageZoneCollider;
	
	public AudioClip laser;
	
	protected bool dying;
	/// <summary>
	/// 0 while the sweep angle grows toward 45, 1 while it shrinks back toward 0.
	/// </summary>
	protected int laserPhase;
	
	/// <summary>
	/// +1 or -1 from the sign of velocity.x; it keeps its old value when velocity.x is exactly
	/// zero.
	/// </summary>
	protected int direction = 1;
	
	protected float engineRotation;
	
	/// <summary>
	/// Grows by 15 units per second until it reaches the raycast hit distance.
	/// </summary>
	protected float laserLength;

	protected float invincibleTimer;
	protected float invincibleTime = 1.5f;
	protected bool invincible;

	public GameObject removeLayer;
	
	/// <summary>
	/// Rises by 0.1 with each extra random reposition, so the next one has chance 0.5 - addRandom.
	/// After five repositions that chance is about zero and the boss charges.
	/// </summary>
	protected float addRandom;

	/// <summary>
	/// Caches the local positions of the four parts so flipping can mirror their x.
	/// GetComponentInChildren also searches this object itself.
	/// </summary>
	void OnEnable()
	{
		health = maxHealth;
		spawnPoint = transform.position;
		enginePosition = engine.transform.localPosition;
		gunPosition = gun.transform.localPosition;
		bodyPosition = body.transform.localPosition;
		connectorPosition = connector.transform.localPosition;
		laserBeamSprite = laserBeam.GetComponent<Sprite>();
		laserBeamCollider = laserBeam.GetComponent<BoxCollider>();
		particleSystem.enableEmission = false;
		deathZoneCollider = GetComponentInChildren<MeshCollider>();
		damageZoneCollider = GetComponentInChildren<BoxCollider>();
	}
	
	/// <summary>
	/// Runs each time the player enters the zone, so leaving and re-entering restores full health.
	/// </summary>
	private void Activate()
	{
		active = true;
		health = maxHealth;
		invincible = false;
		deathZoneCollider.enabled = true;
		damageZoneCollider.enabled = true;
		deathZoneCollider.isTrigger = false;
	}
	
	/// <summary>
	/// Ignored during invincibility; otherwise bounces the player up and spawns 5 to 15 debris
	/// parts. For example, Random.value 0.3 gives (int)8.0 = 8.
	/// </summary>
	public void deathZoneHit()
	{
		if (invincible)
        {
			return;
		}
		
		CharController character = player.GetComponent<CharController>();
		character.velocity.y = 6;
		
		for (int i = 0, count = (int)((Random.value + 0.5f) * 10); i < count; i++)
		{
			GameObject part = (GameObject)Instantiate(partPrefab);
			part.GetComponent<JumperPart>().ChangeMode(JumperPart.AIRSHIP);
			part.transform.position = transform.position + new Vector3(0, 0, 0);
		}
		
		invincible = true;
		invincibleTimer = 0;
		
		// Both colliders stay off and the death zone becomes a trigger until the 1.5 second window
		// ends.
		damageZoneCollider.enabled = false;
		deathZoneCollider.enabled = false;
		deathZoneCollider.isTrigger = true;
		
		// Once dead, hits still bounce the player and spawn debris but no longer change health.
		if (dead == false)
        {
			health -= 1;
			
			if (health <= 0)
            {
				// Velocity becomes the whole offset to the fixed point, so it arrives in about one
				// second, because dying skips steering and clamping.
				nextTarget = new Vector3(-14, 23, 1);
				velocity = nextTarget - transform.position;
				dying = true;
				particleSystem.enableEmission = false;
			}
		}
	}
	
	/// <summary>
	/// From the next step on, FixedUpdate runs only the explosion branch.
	/// </summary>
	private void Die()
	{
		dead = true;
		deadTimer = 0;
	}
	
	private void FixedUpdate()
	{
		if (PauseScreen.paused) {
			return;
		}
		
		// Retried every step until an object registered as "player" exists.
		if (player == null)
		{
			player = Static.getInstance("player");
		}
		
		if (dead == false) {
			
			if (dying == false) {

				
				if (active == false && cameraOverride.playerInside == true) {
					Activate();
				}
			
				if (active == true && player != null) {
					// Counts the window up; at 1.5 seconds the colliders become solid again.
					if (invincible == true && invincibleTimer < invincibleTime){
						invincibleTimer += Time.deltaTime;
						if(invincibleTimer >= invincibleTime){
							invincible = false;
							damageZoneCollider.enabled = true;
							deathZoneCollider.enabled = true;
							deathZoneCollider.isTrigger = false;
						}
					}
					
					// Leaving the zone collapses the beam, cancels shooting and clears inPosition,
					// so the next activation returns to the firing spot.
					if (cameraOverride.playerInside == false) {
						active = false;
						laserBeamSprite.width = 0.1f;
						laserBeamSprite.recalculateSize = true;
						laserBeam.transform.localPosition = new Vector3(0, 0, 0.2f) / 2;
						shooting = false;
						particleSystem.enableEmission = false;
						inPosition = false;
					}
					
					if (shooting) {
						// laserAngle is degrees below horizontal; 45 gives a direction of
						// (0.707*direction, -0.707).
						Vector3 laserDirection = new Vector3(direction * Mathf.Cos(laserAngle / 180 * Mathf.PI), -Mathf.Sin(laserAngle / 180 * Mathf.PI), 0);
						Debug.DrawLine(gun.transform.position, gun.transform.position + laserDirection * 10);
						RaycastHit hit;
						// Raycasts up to 20 units. If nothing is hit, the beam keeps its last size
						// for this step.
						if (Physics.Raycast(gun.transform.position, laserDirection, out hit, 20))
						{
							float distance = hit.distance;
							laserLength += Time.deltaTime * 15;
							if (laserLength > distance)
							{
								laserLength = distance;
								particleSystem.transform.position = hit.point;
								particleSystem.enableEmission = true;
							}
							else
							{
								particleSystem.enableEmission = false;
							}
							laserBeamSprite.width = laserLength + 1;
							laserBeamSprite.recalculateSize = true;
							// The beam is centred halfway along its length. For example,
							// laserLength 4 and direction -1 give localPosition (-2.5, 0, 0.1).
							laserBeam.transform.localPosition = new Vector3(laserLength * this.direction + 1 * this.direction, 0, 0.2f) / 2;
							laserBeamCollider.size = new Vector3(laserLength * this.direction + 2, 0.4f, 2);
							particleSystem.transform.rotation = Quaternion.LookRotation(-laserDirection);
						}
						
						
					}
					
					
					if (shooting) {
						// At 50 degrees per second one pass from 0 to 45 takes 0.9 seconds, so a
						// 3.25 second shot makes about 3.6 passes.
						if (laserPhase == 0) {
							laserAngle += 50 * Time.deltaTime;
							if (laserAngle > 45) {
								laserAngle = 45;
								laserPhase = 1;
							}
						}
						else if (laserPhase == 1) {
							laserAngle -= 50 * Time.deltaTime;
							if (laserAngle < 0) {
								laserAngle = 0;
								laserPhase = 0;
							}
						}
					
						// When firing ends, the beam resets, the damage zone closes and a new
						// random spot is chosen.
						if (laserTimer < laserTime) {
							laserTimer += Time.deltaTime;
							if (laserTimer >= laserTime) {
								
								laserLength = 0;
							gun.tile = 4;
							particleSystem.enableEmission = false;
								                            
								laserBeamSprite.width = 0.1f;
								laserBeamSprite.recalculateSize = true;
								laserBeam.transform.localPosition = new Vector3(0, 0, 0.2f);
								laserBeamCollider.size = new Vector3(2, 0.4f, 2);
								laserTimer = laserTime;
								shooting = false;
								// Each branch gives an offset of 0 to 0.25 on one side; times 12,
								// that puts x between -17 and -11.
								nextTarget = new Vector3(-14 + ((Random.value > 0.5)?(-0.25f - Random.value * -0.25f):(0.25f - Random.value * 0.25f)) * 12, 28.2f, 0);
								damageZoneCollider.enabled = false;
							}
						}
					}
				
				
				
					// The damage zone opens during the charge (unless invincible). The tile runs
					// from 4 to 7; halfway, 4 + 0.5 * 3.9 = 5.95, truncated to 5.
					if(waiting && waitTimer < waitTime){
						
						if (!invincible)
							damageZoneCollider.enabled = true;
						waitTimer += Time.deltaTime;
						gun.tile = (int)(4 + (waitTimer / waitTime) * 3.9f);
						if(waitTimer >= waitTime){
							gun.tile = 1;
							
							waitTimer = waitTime;
							waiting = false;
							// Firing starts with a fresh timer but keeps the last laserAngle and
							// laserPhase.
							laserTimer = 0;
							shooting = true;
							particleSystem.enableEmission = true;
						}
					}
					
					// Until the first arrival after activation, the target is the fixed firing
					// spot.
					if (!inPosition){
						nextTarget = new Vector3(-14, 28.2f, 0);
					}

					
				}
			}
			else
			{
				// While dying the ship keeps spinning, since nothing clamps laserAngle now.
				laserAngle += 50 * Time.deltaTime;
			}
			
			
			// Flipping mirrors the cached offsets: facing right (1) negates each part's local x.
			gun.flipHorizontal = (direction == 1);
			body.flipHorizontal = (direction == 1);
			connector.flipHorizontal = (direction == 1);
			engine.flipHorizontal = (direction == 1);
			gun.transform.localPosition = new Vector3(gunPosition.x * (0 - direction), gunPosition.y, gunPosition.z);
			body.transform.localPosition = new Vector3(bodyPosition.x * (0 - direction), bodyPosition.y, bodyPosition.z);
			connector.transform.localPosition = new Vector3(connectorPosition.x * (0 - direction), connectorPosition.y, connectorPosition.z);
			engine.transform.localPosition = new Vector3(enginePosition.x * (0 - direction), enginePosition.y, enginePosition.z);
			
			// The body tilts by a third of the laser angle and the gun by a further two thirds.
			float tilt = laserAngle * -direction / 3;
			
			transform.localRotation = Quaternion.AngleAxis(tilt, new Vector3(0,0,1));
			
			if (dying == false) {
				gun.transform.localRotation = Quaternion.AngleAxis(laserAngle * -direction / 3 * 2, new Vector3(0,0,1));
			}
			
			
			// nextTarget starts at zero, so an idle boss begins its patrol at the left point.
			if (active == false && nextTarget == Vector3.zero) {
				nextTarget = spawnPoint + new Vector3(-10, 0, 0);
			}
			
			if (dying == false) {
				// Accelerates 5 per second on x and z and 3 on y toward the target, then clamps
				// each axis to 10.
				if (transform.position.x < nextTarget.x) {
					velocity.x += 5 * Time.deltaTime;
				}
				if (transform.position.x > nextTarget.x) {
					velocity.x -= 5 * Time.deltaTime;
				}
				
				if (transform.position.y < nextTarget.y) {
					velocity.y += 3 * Time.deltaTime;
				}
				if (transform.position.y > nextTarget.y) {
					velocity.y -= 3 * Time.deltaTime;
				}
				
				if (transform.position.z < nextTarget.z) {
					velocity.z += 5 * Time.deltaTime;
				}
				if (transform.position.z > nextTarget.z) {
					velocity.z -= 5 * Time.deltaTime;
				}
				
				if (velocity.x < -10) {
					velocity.x = -10;
				}
				if (velocity.x > 10) {
					velocity.x = 10;
				}
				if (velocity.y < -10) {
					velocity.y = -10;
				}
				if (velocity.y > 10) {
					velocity.y = 10;
				}
				if (velocity.z < -10) {
					velocity.z = -10;
				}
				if (velocity.z > 10) {
					velocity.z = 10;
				}
				
				// Caps each axis at twice the remaining distance so the ship eases in; for
				// example, 1 unit away allows at most 2 per second.
				if (velocity.x < 0) {
					if(velocity.x < (nextTarget.x - transform.position.x) * 2){
						velocity.x = (nextTarget.x - transform.position.x) * 2;
					}
				}
				if (velocity.x > 0) {
					if(velocity.x > (nextTarget.x - transform.position.x) * 2){
						velocity.x = (nextTarget.x - transform.position.x) * 2;
					}
				}
				if (velocity.y < 0) {
					if(velocity.y < (nextTarget.y - transform.position.y) * 2){
						velocity.y = (nextTarget.y - transform.position.y) * 2;
					}
				}
				if (velocity.y > 0) {
					if(velocity.y > (nextTarget.y - transform.position.y) * 2){
						velocity.y = (nextTarget.y - transform.position.y) * 2;
					}
				}
				if (velocity.z < 0) {
					if(velocity.z < (nextTarget.z - transform.position.z) * 2){
						velocity.z = (nextTarget.z - transform.position.z) * 2;
					}
				}
				if (velocity.z > 0) {
					if(velocity.z > (nextTarget.z - transform.position.z) * 2){
						velocity.z = (nextTarget.z - transform.position.z) * 2;
					}
				}
			}
			
			direction = (velocity.x > 0) ? 1 : ((velocity.x < 0) ? -1 : direction);
			
			// Computed before the arrival check, so this step still moves even when velocity is
			// zeroed below.
			Vector3 position = transform.position + velocity * Time.deltaTime;
			
			// The arrival radius is 0.1, widened to 0.9 while dying.
			if (Vector3.Distance(transform.position, nextTarget) < 0.1f + ((dying)?0.8f:0)) {
				if (dying == true) {
					Die();
				}
				else
				{
					if (active == false) {
						// The patrol toggles between the two points 10 units either side of
						// spawnPoint.
						if (nextTarget == spawnPoint + new Vector3(-10, 0, 0)) {
							nextTarget = spawnPoint + new Vector3(10, 0, 0);
						}
						else {
							nextTarget = spawnPoint + new Vector3(-10, 0, 0);
						}
					}
					else {
						// A new action is chosen only when not charging or firing.
						if (waiting == false && shooting == false) {
							
							inPosition = true;
							if(addRandom == 0 || Random.value < 0.5f - addRandom){
								nextTarget = new Vector3(-14 + ((Random.value > 0.5)?(-0.25f - Random.value * -0.25f):(0.25f - Random.value * 0.25f)) * 12, 28.2f, 0);
								addRandom += 0.1f;
							}
							else {
								if (!SaveManager.soundMuted && SaveManager.soundEnabled){
									GetComponent<AudioSource>().clip = laser;
									GetComponent<AudioSource>().Play();
								}
								waiting = true;
								addRandom = 0;
								waitTimer = 0;
							}
						}
					}
				}
				
				velocity = Vector3.zero;
			}
			
			transform.position = position;
		}
		else
		{
			// Each burst spawns two double-size explosions in the box around the ship, plus one
			// debris part. The second explosion loses its AudioSource, so each burst plays one
			// sound.
			if (explosionTimer < explosionTime) {
				explosionTimer += Time.deltaTime;
				cameraOverride.doOverride = false;

				if(explosionTimer > explosionTime){
					explosionTimer = 0;
					for(int j = 0; j < 2; j++){
						GameObject explosionEffect = (GameObject)Instantiate(explosionPrefab);
						if(j > 0){
							Destroy(explosionEffect.GetComponent<AudioSource>());
						}
						explosionEffect.transform.localScale = new Vector3(2, 2, 2);
						explosionEffect.transform.position = new Vector3(transform.position.x - width / 2 + Random.value * width, transform.position.y - height / 2 + Random.value * (height + 1), transform.position.z - 0.2f);
					}
					for(int j = 0; j < 1; j++){
						GameObject part = (GameObject)Instantiate(partPrefab);
						part.GetComponent<JumperPart>().ChangeMode(JumperPart.AIRSHIP);
						part.transform.position = transform.position + new Vector3(0, 0, 0);
					}
				}
			}
			// After deadTime seconds the end screen is shown and the boss is destroyed.
			if (deadTimer < deadTime) {
				deadTimer += Time.deltaTime;
				if (deadTimer > deadTime) {
					EndScreen.instance.Show();
					Destroy(gameObject);
				}
			}
		}
	}
}
