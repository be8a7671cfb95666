/*
 * Runs a worm boss built from a front drill, head, five body parts and a back drill, laid along a
 * circular arc that is swept once per cycle of phase from 0 to 1.8. While cameraOverride reports
 * the player inside, the boss runs random arcs; otherwise it circles parked far away, and leaving
 * the zone restores every part. deathZoneHit marks struck parts with tile 5, and once all five are
 * marked, the next arc is fixed at center (14,0,0), direction 1, ending in Die. Each step also
 * sets drill frames, and a downward raycast drives the dust and drill sound.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class WormBoss : MonoBehaviour {
	
	public int maxHealth = 3;


	public Sprite head;
	public Sprite frontDrill;
	public Sprite backDrill;
	public Sprite part1;
	public Sprite part2;
	public Sprite part3;
	public Sprite part4;
	public Sprite part5;
	public ParticleSystem particleSign;

	public AudioClip break1;
	public AudioClip break2;
	public AudioClip drill;

	protected bool active = false;
	protected GameObject player;
	public GameObject partPrefab;
	public int health;
	public CameraOverride cameraOverride;


	protected Vector3 spawnPoint;


	public ParticleSystem particleSystem;



	
	protected bool dead;
	protected float deadTimer;
	protected float deadTime = 3;

	protected float explosionTimer;
	protected float explosionTime = 0.05f;
	public GameObject explosionPrefab;


	/// <summary>
	/// Starting at 2, past the 1.8 cycle end, makes the first step pick a fresh arc.
	/// </summary>
	protected float phase = 2;
	protected Vector3 center;
	protected float waitTime = 0.5f;
	protected float waitTimer;
	protected bool waiting;
	protected bool dying;


	public LayerMask particleMask;

	protected float bonusSpeed = 0;
	protected bool hit = false;

	/// <summary>
	/// Each destroyed part adds speedPerPart to the phase speed, so three parts add 0.09 per
	/// second.
	/// </summary>
	protected int destroyedParts = 0;

	protected float radius;

	protected float speedPerPart = 0.03f;

	/// <summary>
	/// The final-arc dust stays off until the last arc turns it on.
	/// </summary>
	void OnEnable () {
		health = maxHealth;
		spawnPoint = transform.position;
		particleSystem.enableEmission = false;


	}

	/// <summary>
	/// Either 1 or -1. It sets which way the arc is swept and how every segment is flipped.
	/// </summary>
	protected int direction = 1;

	public GameObject removeLayer;


	protected float speed = 0.2f;

	void Activate () {
		active = true;

		health = maxHealth;


		transform.localPosition = new Vector3(-16,83,0.2f);
	}

	protected float addRandom;

	public void deathZoneHit (GameObject part) {
		
		// Tile 5 marks a part already broken, so a repeat hit on it spawns no debris, adds no
		// speed and gives no bounce.
		if (part.GetComponent<Sprite>().tile != 5) {


			// The bound is drawn once, 12.5 to 17.5, so 13 to 18 pieces fly.
			float count = 10 + (Random.value + 0.5f) * 5;
			for (int i = 0; i < count; i++) {
				GameObject particle = (GameObject) Instantiate(partPrefab);
				particle.GetComponent<JumperPart>().ChangeMode(JumperPart.WORM);
				particle.transform.position = part.transform.position + new Vector3(0,0, -0.1f);
			}




			destroyedParts ++;


			// The broken part's EnemyDeathZone stays disabled until the player leaves the zone,
			// which re-enables it.
			part.GetComponentInChildren<EnemyDeathZone>().enabled = false;


			CharController c = player.GetComponent<CharController>();

			// Sets the player's vertical velocity to 8.7, bouncing them upward.
			c.velocity.y = 8.7f;


			if (!SaveManager.soundMuted && SaveManager.soundEnabled) {
				GetComponent<AudioSource>().clip = Random.value > 0.5f ? break1 : break2;
				GetComponent<AudioSource>().loop = false;
				GetComponent<AudioSource>().volume = 1;
				GetComponent<AudioSource>().Play();
			}
			hit = true;
		}

		if (part == part1.gameObject) {
			part1.tile = 5;
		}
		

		if (part == part2.gameObject) {
			part2.tile = 5;
		}
		

		if (part == part3.gameObject) {
			part3.tile = 5;
		}
		

		if (part == part4.gameObject) {
			part4.tile = 5;
		}
		

		if (part == part5.gameObject) {
			part5.tile = 5;
		}


		if (!dead && part1.tile == 5 && part2.tile == 5 && part3.tile == 5 && part4.tile == 5 && part5.tile == 5 && !dead) {
			
			dying = true;
			
		}

			



	}

	/// <summary>
	/// Moves the boss far away. From then on, each step only stops the drill sound.
	/// </summary>
	void Die () {
		dead = true;
		deadTimer = 0;
		transform.position = new Vector3 (0,10000,0);
	}

	void FixedUpdate () {
		AudioSource frontSource = frontDrill.GetComponent<AudioSource>();
		if (!SaveManager.soundMuted && SaveManager.soundEnabled && frontSource.volume == 0) {
			frontSource.volume = 1;
		} else {
			frontSource.volume = 0;
		}

		

		if (PauseScreen.paused) {
			return;
		}

		// Looked up lazily. Until it exists, the parked branch runs.
		if (player == null) {
			player = Static.getInstance("player");	
		}

		if (!dead) {

			// Activation waits for an arc to end, so a parked arc in progress finishes first.
			if (!active && cameraOverride.playerInside && phase >= 1.8f) {
				//we need to bring back the dude
				Activate();
			}

			if (active && player != null) {

				// After a hit, bonusSpeed climbs by 1 per second up to the 0.5 cap. A new normal
				// arc clears it.
				if (hit) {
					if (bonusSpeed < 0.5f)
						bonusSpeed += 1.0f * Time.deltaTime;
				}
				if (bonusSpeed > 0.5f)
					bonusSpeed = 0.5f;



				if (dying) {
					// On the final arc, dust emits for phase 0.5 to 1.0 and removeLayer is
					// destroyed once, past 0.75.
					if (center == new Vector3(14,0,0) && direction == 1) {
						particleSystem.enableEmission = phase > 0.5f && phase < 1.0f;
						if (phase > 0.75f) {
							if (removeLayer != null) {
								Destroy(removeLayer);
								removeLayer = null;
							}
						}
					}
				}


				// Leaving the zone heals every part: tile 4, death zones back on, counters and
				// dying cleared, so a return starts the fight afresh.
				if (!cameraOverride.playerInside) {
					active = false;

					part1.tile = 4;
					part2.tile = 4;
					part3.tile = 4;
					part4.tile = 4;
					part5.tile = 4;

					part1.GetComponentInChildren<EnemyDeathZone>().enabled = true;
					part2.GetComponentInChildren<EnemyDeathZone>().enabled = true;
					part3.GetComponentInChildren<EnemyDeathZone>().enabled = true;
					part4.GetComponentInChildren<EnemyDeathZone>().enabled = true;
					part5.GetComponentInChildren<EnemyDeathZone>().enabled = true;

					destroyedParts = 0;
					dying = false;

					hit = false;
					bonusSpeed = 0;
				}

				


				// At arc end, a dying worm first gets the fixed final arc, and finishing that same
				// arc calls Die.
				if (phase >= 1.8f) {
					if (dying) {
						//start on the more or less right side
						if (center == new Vector3(14,0,0) && direction == 1) {
							Die();
							
						}
						else {
							center = new Vector3(14,0,0);
							radius = 7;
							phase = 0;
							speed = 2 / radius;
							direction = 1;
						}
						
					}
					else {
						// A normal arc has center x in [0,15), radius 3 to 9 and speed 2/radius.
						// Example: radius 4 gives 0.5 per second, so 3.6 s per cycle without
						// bonus.
						center = new Vector3(Random.value * 15,0,0);
						radius = 3 + Random.value * 6;
						phase = 0;
						speed = 2 / radius;
						hit = false;
						bonusSpeed = 0;
						direction = Random.value > 0.5 ? 1 : -1;
					}
				}

				Debug.Log(destroyedParts);
				phase += (speed + bonusSpeed + destroyedParts * speedPerPart) * Time.deltaTime;

				// The frame comes from the fractional part of phase*50, times 2.9, truncated to 0,
				// 1 or 2. Example: phase 0.013 gives 0.65, then 1.885, so frame 1.
				frontDrill.tile = (int)((((phase*50)%1)) * 2.9f);
				backDrill.tile = (int)((((phase*50)%1)) * 2.9f);



			} else {
				if (phase >= 1.8f) {
					// Parked arcs are smaller, with radius 3 to 7 and center x in [0,10), while
					// the boss sits at a fixed far local position.
					center = new Vector3(Random.value * 10,0,0);
					radius = 3 + Random.value * 4;
					phase = 0;
					speed = 2 / radius;
					direction = Random.value > 0.5 ? 1 : -1;
				}

				phase += (speed + bonusSpeed)* Time.deltaTime;

				frontDrill.tile = (int)((((phase*50)%1)) * 2.9f);
				backDrill.tile = (int)((((phase*50)%1)) * 2.9f);


				transform.localPosition = new Vector3(-30,100,30.2f);
			}

			if (phase > 0) {

				RaycastHit hit;
				// Casts from 10 above the front drill straight down 15 units, finding a surface
				// from 10 above to 5 below it. Above that surface the loop stops and no dust
				// shows; below it, dust appears at the drill.
				if (Physics.Raycast(frontDrill.transform.position + new Vector3(0,10,0), new Vector3(0, -1, 0), out hit, 15, particleMask.value)) {
					if (frontDrill.transform.position.y > hit.point.y) {
						if (frontDrill.GetComponent<AudioSource>().clip == drill)
							frontDrill.GetComponent<AudioSource>().Stop();
						particleSign.enableEmission = false;

					} else {
						particleSign.enableEmission = true;
						particleSign.transform.position = frontDrill.transform.position + new Vector3(0,0,-1.1f);
						Debug.Log(hit.point.y + " - " + frontDrill.transform.position.y);
						// Volume is 0.5 at ground level and drops by 0.05 per unit of depth. It
						// reaches 0 at 10 units down. Muted, it stays 0 and the loop does not start.
						if (!SaveManager.soundMuted && SaveManager.soundEnabled)
							frontDrill.GetComponent<AudioSource>().volume = Mathf.Max(0, 0.5f + (frontDrill.transform.position.y - hit.point.y)/20);
						// The drill clip is swapped in only when another clip is loaded, so a
						// running loop is not reassigned each step.
						if (frontDrill.GetComponent<AudioSource>().clip != drill){
							frontDrill.GetComponent<AudioSource>().clip = drill;
							frontDrill.GetComponent<AudioSource>().loop = true;
						}
						
						if (!SaveManager.soundMuted && SaveManager.soundEnabled && !frontDrill.GetComponent<AudioSource>().isPlaying)
							frontDrill.GetComponent<AudioSource>().Play();
					}
					
					
				}else {
					particleSign.enableEmission = false;
				}


				// Offsets are arc lengths divided by radius, giving angles signed by direction, so
				// spacing along the curve is the same at any radius. Example: at radius 5 the head
				// is 0.2 rad from the front drill, part1 0.12 rad further, and each later segment
				// 0.26 rad apart.
				float frontDrillOffset = 0;
				float headOffset = frontDrillOffset + 1/ radius * direction;
				float part1Offset = headOffset + 0.6f/ radius * direction;
				float part2Offset = part1Offset + 1.3f/ radius * direction;
				float part3Offset = part2Offset + 1.3f/ radius * direction;
				float part4Offset = part3Offset + 1.3f/ radius * direction;
				float part5Offset = part4Offset + 1.3f/ radius * direction;
				float backDrillOffset = part5Offset + 1.3f/ radius * direction;
				// For direction -1 the front drill angle runs from 0 to 1.8π. For direction 1,
				// phase2 = 1 - phase runs it from π down to -0.8π.
				float phase2 = phase;
				if (direction == 1) {
					phase2 = 1 - phase2;
				}
				Vector3 frontDrill2 = new Vector3(Mathf.Cos(phase2 * Mathf.PI + frontDrillOffset) * radius, Mathf.Sin(phase2 * Mathf.PI + frontDrillOffset) * radius, 0.01f);
				Vector3 head2 = new Vector3(Mathf.Cos(phase2 * Mathf.PI + headOffset) * radius, Mathf.Sin(phase2 * Mathf.PI + headOffset) * radius, 0);
				Vector3 part1_2 = new Vector3(Mathf.Cos(phase2 * Mathf.PI + part1Offset) * radius, Mathf.Sin(phase2 * Mathf.PI + part1Offset) * radius, 0.01f);
				Vector3 part2_2 = new Vector3(Mathf.Cos(phase2 * Mathf.PI + part2Offset) * radius, Mathf.Sin(phase2 * Mathf.PI + part2Offset) * radius, 0.02f);
				Vector3 part3_2 = new Vector3(Mathf.Cos(phase2 * Mathf.PI + part3Offset) * radius, Mathf.Sin(phase2 * Mathf.PI + part3Offset) * radius, 0.03f);
				Vector3 part4_2 = new Vector3(Mathf.Cos(phase2 * Mathf.PI + part4Offset) * radius, Mathf.Sin(phase2 * Mathf.PI + part4Offset) * radius, 0.04f);
				Vector3 part5_2 = new Vector3(Mathf.Cos(phase2 * Mathf.PI + part5Offset) * radius, Mathf.Sin(phase2 * Mathf.PI + part5Offset) * radius, 0.05f);
				Vector3 backDrill2 = new Vector3(Mathf.Cos(phase2 * Mathf.PI + backDrillOffset) * radius, Mathf.Sin(phase2 * Mathf.PI + backDrillOffset) * radius, 0.06f);
				
				frontDrill.transform.localPosition = (center + frontDrill2);
				head.transform.localPosition = (center + head2);
				part1.transform.localPosition = (center + part1_2);
				part2.transform.localPosition = (center + part2_2);
				part3.transform.localPosition = (center + part3_2);
				part4.transform.localPosition = (center + part4_2);
				part5.transform.localPosition = (center + part5_2);
				backDrill.transform.localPosition = (center + backDrill2);
				
				// A quarter-turn shift from the position angle lines each segment up with the
				// circle's tangent, and its sign follows direction.
				float offset = -1* Mathf.PI / 2;

				if (direction == 1) {
					offset *= -1;
				}

				frontDrill.flipVertical = direction == 1;
				backDrill.flipVertical = direction == 1;
				part1.flipVertical = direction == 1;
				part2.flipVertical = direction == 1;
				part3.flipVertical = direction == 1;
				part4.flipVertical = direction == 1;
				part5.flipVertical = direction == 1;


				// Each part's first child sits at y -0.42 and is turned 180 degrees for direction
				// 1, and sits at +0.42 unturned for -1, matching the sprite flip.
				part1.transform.GetChild(0).localPosition = new Vector3(.69f,.42f*-1*direction,0);
				part2.transform.GetChild(0).localPosition = new Vector3(.69f,.42f*-1*direction,0);
				part3.transform.GetChild(0).localPosition = new Vector3(.69f,.42f*-1*direction,0);
				part4.transform.GetChild(0).localPosition = new Vector3(.69f,.42f*-1*direction,0);
				part5.transform.GetChild(0).localPosition = new Vector3(.69f,.42f*-1*direction,0);

				part1.transform.GetChild(0).localRotation = Quaternion.AngleAxis(direction == 1 ? 180 : 0, new Vector3(0,0,1));
				part2.transform.GetChild(0).localRotation = Quaternion.AngleAxis(direction == 1 ? 180 : 0, new Vector3(0,0,1));
				part3.transform.GetChild(0).localRotation = Quaternion.AngleAxis(direction == 1 ? 180 : 0, new Vector3(0,0,1));
				part4.transform.GetChild(0).localRotation = Quaternion.AngleAxis(direction == 1 ? 180 : 0, new Vector3(0,0,1));
				part5.transform.GetChild(0).localRotation = Quaternion.AngleAxis(direction == 1 ? 180 : 0, new Vector3(0,0,1));
				
				head.flipVertical = direction == 1;
				
				frontDrill.transform.localRotation = Quaternion.AngleAxis((((offset) + phase2 * Mathf.PI + frontDrillOffset) / Mathf.PI * 180)%360, new Vector3(0,0,1));
				head.transform.localRotation = Quaternion.AngleAxis((((offset) + phase2 * Mathf.PI + headOffset) / Mathf.PI * 180)%360, new Vector3(0,0,1));
				part1.transform.localRotation = Quaternion.AngleAxis((((offset) + phase2 * Mathf.PI + part1Offset) / Mathf.PI * 180)%360, new Vector3(0,0,1));
				part2.transform.localRotation = Quaternion.AngleAxis((((offset) + phase2 * Mathf.PI + part2Offset) / Mathf.PI * 180)%360, new Vector3(0,0,1));
				part3.transform.localRotation = Quaternion.AngleAxis((((offset) + phase2 * Mathf.PI + part3Offset) / Mathf.PI * 180)%360, new Vector3(0,0,1));
				part4.transform.localRotation = Quaternion.AngleAxis((((offset) + phase2 * Mathf.PI + part4Offset) / Mathf.PI * 180)%360, new Vector3(0,0,1));
				part5.transform.localRotation = Quaternion.AngleAxis((((offset) + phase2 * Mathf.PI + part5Offset) / Mathf.PI * 180)%360, new Vector3(0,0,1));
				backDrill.transform.localRotation = Quaternion.AngleAxis((((offset) + phase2 * Mathf.PI + backDrillOffset) / Mathf.PI * 180)%360, new Vector3(0,0,1));
			}
		

		} else {
			frontDrill.GetComponent<AudioSource>().Stop();
		}




	}
}
