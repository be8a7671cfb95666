/*
 * A Unity boss that flies around its spawn point, charges and sweeps a laser, and loses health
 * each time deathZoneHit is called. FixedUpdate drives all behaviour each physics tick: activation
 * when the camera override reports the player inside, a wait-then-shoot laser cycle, steering
 * toward nextTarget, and, once dead, repeated explosions and the end screen. deathZoneHit is the
 * public entry for a hit. It grants a short invincibility, bounces the player and lowers health;
 * at zero it sets a crash target, and reaching that target calls Die. OnEnable must run first,
 * because it caches the spawn point and the colliders the other methods toggle.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class VanIceBoss : MonoBehaviour
{
	/// <summary>
	/// Because of ExecuteInEditMode this also runs in the editor. The spawn point stored here
	/// anchors every later nextTarget.
	/// </summary>
	private void OnEnable()
	{
		this.health = this.maxHealth;
		this.spawnPoint = base.transform.position;
		this.enginePosition = this.engine.transform.localPosition;
		this.gunPosition = this.gun.transform.localPosition;
		this.bodyPosition = this.body.transform.localPosition;
		// GetComponentInChildren also searches this object and returns the first match, so which
		// MeshCollider and BoxCollider become the death and damage zones depends on hierarchy
		// order.
		this.deathZoneCollider = base.GetComponentInChildren<MeshCollider>();
		this.damageZoneCollider = base.GetComponentInChildren<BoxCollider>();
		this.laserBeamCollider = this.laserBeam.GetComponent<BoxCollider>();
		this.laserBeamSprite = this.laserBeam.GetComponent<Sprite>();
		this.particleSystem.enableEmission = false;
	}

	/// <summary>
	/// Also restores full health, so leaving and re-entering the area resets the fight unless it is
	/// already dying.
	/// </summary>
	private void Activate()
	{
		this.active = true;
		this.health = this.maxHealth;
		this.invincible = false;
		this.deathZoneCollider.enabled = true;
		this.damageZoneCollider.enabled = true;
		this.deathZoneCollider.isTrigger = false;
	}

	public void deathZoneHit()
	{
		// The flag is cleared only after invincibleTime (1.5 s) passes in FixedUpdate, so repeated
		// contacts within that window count once.
		if (this.invincible)
		{
			return;
		}
		CharController controller = this.player.GetComponent<CharController>();
		controller.velocity.y = 6f;
		// The count is (value + 0.5) * 10, truncated, giving 5 to 15 parts; for example, a value
		// of 0.37 gives 8.7, so 8 parts.
		for (int i = 0, count = (int)((UnityEngine.Random.value + 0.5f) * 10f); i < count; i++)
		{
			GameObject part = UnityEngine.Object.Instantiate(this.partPrefab) as GameObject;
			part.transform.position = base.transform.position + new Vector3(0f, 0f, 0f);
			part.GetComponent<JumperPart>().ChangeMode(JumperPart.VANICE);
		}
		this.invincible = true;
		this.invincibleTimer = 0f;
		this.damageZoneCollider.enabled = false;
		this.deathZoneCollider.enabled = false;
		// As a trigger, the death zone no longer blocks the player while the boss is invincible.
		this.deathZoneCollider.isTrigger = true;
		if (!this.dead)
		{
			this.health--;
			if (this.health <= 0)
			{
				this.nextTarget = this.spawnPoint + new Vector3(-6f, -12f, 1f);
				// The velocity is set to the whole offset to the crash point, but FixedUpdate
				// clamps it to ±10 on x and z and -10..30 on y on the same tick.
				this.velocity = this.nextTarget - base.transform.position;
				this.dying = true;
				// Collapses the beam to its idle size and stops the hit particles, so a sweep that
				// was in progress does not stay drawn during the crash.
				this.particleSystem.enableEmission = false;
				this.laserBeamSprite.width = 0.1f;
				this.laserBeamSprite.recalculateSize = true;
				this.laserBeam.transform.localPosition = Vector3.zero;
				this.laserBeamCollider.size = new Vector3(2f, 0.4f, 2f);
				this.laserBeamSprite.CreateNewMesh();
			}
		}
	}

	private void Die()
	{
		// From the next tick, FixedUpdate skips movement and runs only the explosion and
		// end-screen timers.
		this.dead = true;
		this.deadTimer = 0f;
	}

	private void FixedUpdate()
	{
		// Returning early freezes all timers while the game is paused.
		if (PauseScreen.paused)
		{
			return;
		}
		if (this.player == null)
		{
			// The player is looked up again on every tick until it is found; until then the active
			// branch below does nothing.
			this.player = Static.getInstance("player");
		}
		if (!this.dead)
		{
			// The beam's rotated diagonal is reduced to an XY angle and rebuilt as a direction
			// with z = 0, which the raycast and the particle rotation use.
			Vector3 aimDirection = this.laserBeam.transform.rotation * new Vector3(1f, 1f, 1f);
			Debug.Log(aimDirection);
			float aimAngle = Mathf.Atan2(aimDirection.y, aimDirection.x);
			aimAngle = -(aimAngle + 7.0685835f);
			aimDirection = new Vector3(-Mathf.Sin(aimAngle), -Mathf.Cos(aimAngle), 0f);
			Debug.DrawLine(this.gun.transform.position, this.gun.transform.position + aimDirection.normalized * 10f, Color.red);
			if (!this.dying)
			{
				if (!this.active && this.cameraOverride.playerInside)
				{
					this.Activate();
				}
				if (this.active && this.player != null)
				{
					// Counts up to invincibleTime, then makes both zones solid again and hittable.
					if (this.invincible && this.invincibleTimer < this.invincibleTime)
					{
						this.invincibleTimer += Time.deltaTime;
						if (this.invincibleTimer >= this.invincibleTime)
						{
							this.invincible = false;
							this.damageZoneCollider.enabled = true;
							this.deathZoneCollider.enabled = true;
							this.deathZoneCollider.isTrigger = false;
						}
					}
					// Leaving clears only active; a wait or shot in progress stays set, but it is
					// not advanced until the player returns.
					if (!this.cameraOverride.playerInside)
					{
						this.active = false;
					}
					if (this.shooting || this.waiting)
					{
						RaycastHit raycastHit;
						// The beam is limited to surfaces within 20 units of the gun; on a miss,
						// its length and mesh keep their last values.
						if (Physics.Raycast(this.gun.transform.position, aimDirection.normalized, out raycastHit, 20f))
						{
							float distance = raycastHit.distance;
							if (this.shooting)
							{
								if (this.laserLength < distance)
								{
									// The beam grows at 20 units per second, so reaching a wall 8
									// units away takes 0.4 s.
									this.laserLength += Time.deltaTime * 20f;
									if (this.laserLength >= distance)
									{
										this.laserLength = distance;
									}
								}
							}
							// This also shortens the beam at once when the sweep turns onto a
							// nearer surface.
							if (this.laserLength >= distance)
							{
								this.laserLength = distance;
							}
							Debug.DrawLine(raycastHit.point, raycastHit.point + new Vector3(0f, 1f, 0f), Color.blue);
							this.laserBeamSprite.width = this.laserLength + 1f;
							this.laserBeamSprite.recalculateSize = true;
							// The offset is half the length, so the widened sprite extends out
							// from the gun rather than being centred on it.
							this.laserBeam.transform.localPosition = new Vector3(-0.01439285f, this.laserLength * -1f + 1f, 0.07339954f) / 2f;
							// Exact equality holds because laserLength was just assigned distance
							// whenever it reached it, so particles appear only where the beam
							// touches.
							if (this.laserLength == distance)
							{
								this.particleSystem.transform.position = raycastHit.point;
								this.particleSystem.enableEmission = true;
							}
							else
							{
								this.particleSystem.enableEmission = false;
							}
							this.laserBeamCollider.size = new Vector3(this.laserLength + 1f, 0.4f, 2f);
							this.particleSystem.transform.rotation = Quaternion.LookRotation(-aimDirection);
							this.laserBeamSprite.CreateNewMesh();
						}
					}
					if (this.shooting)
					{
						// Ping-pongs the gun angle between -25 and +25 degrees at 50 degrees per
						// second, so one full sweep takes 2 s. laserAngle carries over between
						// attacks.
						if (this.laserPhase == 0)
						{
							this.laserAngle += 50f * Time.deltaTime;
							if (this.laserAngle > 25f)
							{
								this.laserAngle = 25f;
								this.laserPhase = 1;
							}
						}
						else if (this.laserPhase == 1)
						{
							this.laserAngle -= 50f * Time.deltaTime;
							if (this.laserAngle < -25f)
							{
								this.laserAngle = -25f;
								this.laserPhase = 0;
							}
						}
						// When laserTime (3.5 s) runs out, the beam collapses to its idle size,
						// the gun returns to frame 0 and the damage zone switches off.
						if (this.laserTimer < this.laserTime)
						{
							this.laserTimer += Time.deltaTime;
							if (this.laserTimer >= this.laserTime)
							{
								this.laserLength = 0f;
								this.particleSystem.enableEmission = false;
								this.laserBeamSprite.width = 0.1f;
								this.laserBeamSprite.recalculateSize = true;
								this.laserBeam.transform.localPosition = Vector3.zero;
								this.laserBeamCollider.size = new Vector3(2f, 0.4f, 2f);
								this.laserBeamSprite.CreateNewMesh();
								// Pinning the timer at laserTime keeps this block from running
								// again until the next charge resets it to 0.
								this.laserTimer = this.laserTime;
								this.shooting = false;
								this.gun.tile = 0;
								this.damageZoneCollider.enabled = false;
							}
						}
					}
					if (this.waiting)
					{
						if (this.waitTimer < this.waitTime)
						{
							this.waitTimer += Time.deltaTime;
							this.laserLength = 0f;
							// The charge animation steps through frames 0 to 3 over waitTime; for
							// example, 0.9 s of 1.5 gives 2.4, so frame 2. The tick that ends the
							// charge reaches frame 4.
							this.gun.tile = (int)(this.waitTimer / this.waitTime * 4f);
							if (this.waitTimer >= this.waitTime)
							{
								this.waitTimer = this.waitTime;
								this.waiting = false;
								this.laserTimer = 0f;
								this.shooting = true;
								this.particleSystem.enableEmission = true;
								this.damageZoneCollider.enabled = true;
							}
						}
					}
				}
			}
			// direction is 1 on the first tick and -1 afterwards, so tilt is normally laserAngle /
			// 3; at 25 degrees it is about 8.3.
			float tilt = this.laserAngle * -this.direction / 3f;
			if (!this.dying)
			{
				this.gun.transform.localRotation = Quaternion.AngleAxis(this.laserAngle, new Vector3(0f, 0f, 1f));
				this.gun.transform.localPosition = new Vector3(this.gunPosition.x * -this.direction, this.gunPosition.y, this.gunPosition.z);
			}
			// A zero nextTarget is treated as unset and gets an idle point 10 units left of spawn,
			// 0 to 5 units up.
			if (!this.active && this.nextTarget == Vector3.zero)
			{
				this.nextTarget = this.spawnPoint + new Vector3(-10f, UnityEngine.Random.value * 5f, 0f);
			}
			Vector3 previousVelocity = this.velocity;
			Debug.DrawLine(this.nextTarget + new Vector3(-0.3f, -0.3f, 0f), this.nextTarget + new Vector3(0.3f, -0.3f, 0f), Color.cyan);
			Debug.DrawLine(this.nextTarget + new Vector3(-0.3f, 0.3f, 0f), this.nextTarget + new Vector3(0.3f, 0.3f, 0f), Color.cyan);
			Debug.DrawLine(this.nextTarget + new Vector3(-0.3f, -0.3f, 0f), this.nextTarget + new Vector3(-0.3f, 0.3f, 0f), Color.cyan);
			Debug.DrawLine(this.nextTarget + new Vector3(0.3f, -0.3f, 0f), this.nextTarget + new Vector3(0.3f, 0.3f, 0f), Color.cyan);
			Debug.DrawLine(base.transform.position + new Vector3(-0.3f, -0.3f, 0f), base.transform.position + new Vector3(0.3f, -0.3f, 0f), Color.red);
			Debug.DrawLine(base.transform.position + new Vector3(-0.3f, 0.3f, 0f), base.transform.position + new Vector3(0.3f, 0.3f, 0f), Color.red);
			Debug.DrawLine(base.transform.position + new Vector3(-0.3f, -0.3f, 0f), base.transform.position + new Vector3(-0.3f, 0.3f, 0f), Color.red);
			Debug.DrawLine(base.transform.position + new Vector3(0.3f, -0.3f, 0f), base.transform.position + new Vector3(0.3f, 0.3f, 0f), Color.red);
			// Each axis compares the position with the target minus one step of the current
			// velocity. It accelerates 10 units/s² on x and y and 40 on z toward the target, which
			// lets it start slowing before it arrives.
			if (base.transform.position.x < this.nextTarget.x - this.velocity.x * Time.deltaTime)
			{
				this.velocity.x = this.velocity.x + 10f * Time.deltaTime;
			}
			if (base.transform.position.x > this.nextTarget.x - this.velocity.x * Time.deltaTime)
			{
				this.velocity.x = this.velocity.x - 10f * Time.deltaTime;
			}
			if (base.transform.position.y < this.nextTarget.y - this.velocity.y * Time.deltaTime)
			{
				this.velocity.y = this.velocity.y + 10f * Time.deltaTime;
			}
			if (base.transform.position.y > this.nextTarget.y - this.velocity.y * Time.deltaTime)
			{
				this.velocity.y = this.velocity.y - 10f * Time.deltaTime;
			}
			if (base.transform.position.z < this.nextTarget.z - this.velocity.z * Time.deltaTime)
			{
				this.velocity.z = this.velocity.z + 40f * Time.deltaTime;
			}
			if (base.transform.position.z > this.nextTarget.z - this.velocity.z * Time.deltaTime)
			{
				this.velocity.z = this.velocity.z - 40f * Time.deltaTime;
			}
			if (this.velocity.x < -10f)
			{
				this.velocity.x = -10f;
			}
			if (this.velocity.x > 10f)
			{
				this.velocity.x = 10f;
			}
			if (this.velocity.y < -10f)
			{
				this.velocity.y = -10f;
			}
			// Upward speed may reach 30, three times the other limits.
			if (this.velocity.y > 30f)
			{
				this.velocity.y = 30f;
			}
			if (this.velocity.z < -10f)
			{
				this.velocity.z = -10f;
			}
			if (this.velocity.z > 10f)
			{
				this.velocity.z = 10f;
			}
			// Drag of 5 units/s² pulls x and y speed toward zero without crossing it; z has no
			// drag.
			if (this.velocity.x > 0f)
			{
				this.velocity.x = this.velocity.x - 5f * Time.deltaTime;
				if (this.velocity.x < 0f)
				{
					this.velocity.x = 0f;
				}
			}
			if (this.velocity.x < 0f)
			{
				this.velocity.x = this.velocity.x + 5f * Time.deltaTime;
				if (this.velocity.x > 0f)
				{
					this.velocity.x = 0f;
				}
			}
			if (this.velocity.y > 0f)
			{
				this.velocity.y = this.velocity.y - 5f * Time.deltaTime;
				if (this.velocity.y < 0f)
				{
					this.velocity.y = 0f;
				}
			}
			if (this.velocity.y < 0f)
			{
				this.velocity.y = this.velocity.y + 5f * Time.deltaTime;
				if (this.velocity.y > 0f)
				{
					this.velocity.y = 0f;
				}
			}
			this.direction = -1;
			// The new position is computed from this tick's velocity but applied only at the end,
			// after the arrival checks.
			Vector3 newPosition = base.transform.position + this.velocity * Time.deltaTime;
			// The lean comes from the change in velocity, with a 0.6 upward bias. With no change
			// this gives atan2(0.6, 0) = 90 degrees. The override below sets exactly 90 and drops
			// the tilt.
			float targetRotation = Mathf.Atan2(this.velocity.y - previousVelocity.y + 0.6f, previousVelocity.x - this.velocity.x) * 180f / Mathf.PI - tilt;
			if (Vector3.Distance(Vector3.zero, this.velocity - previousVelocity) < 0.1f)
			{
				targetRotation = 90f;
			}
			if (this.dying)
			{
				// While crashing, the engine spins steadily at 100 degrees per second instead of
				// seeking an angle.
				this.engineRotation += 100f * Time.deltaTime;
			}
			else
			{
				// The engine turns 70 degrees per second toward the target angle and can step back
				// and forth around it.
				if (this.engineRotation < targetRotation)
				{
					this.engineRotation += 70f * Time.deltaTime;
				}
				if (this.engineRotation > targetRotation)
				{
					this.engineRotation -= 70f * Time.deltaTime;
				}
			}
			// The whole boss leans a third as far as the engine, in the opposite sense.
			base.transform.rotation = Quaternion.AngleAxis(0f - (this.engineRotation - 90f) / 3f, new Vector3(0f, 0f, 1f));
			this.engine.transform.rotation = Quaternion.AngleAxis(this.engineRotation - 90f, new Vector3(0f, 0f, 1f));
			this.body.transform.localScale = new Vector3(-1f, 1f, 1f);
			// The arrival radius is 2 units, or 2.8 while dying, so the crash ends within 2.8
			// units of its target.
			if (Vector3.Distance(base.transform.position, this.nextTarget) < 2f + ((!this.dying) ? 0f : 0.8f))
			{
				if (this.dying)
				{
					this.Die();
				}
				else if (!this.active)
				{
					this.nextTarget = this.spawnPoint + new Vector3(-10f * UnityEngine.Random.value, UnityEngine.Random.value * -5f, 0f);
				}
				else
				{
					this.inPosition = true;
					// addRandom makes an attack more likely after each plain reposition. The first
					// arrival always repositions and sets it to 0.1, so the next arrival attacks
					// with chance 0.6, then 0.7 and so on, until an attack is certain at 0.5.
					// Arrivals during a wait or shot only reposition and reset it.
					if (this.waiting || this.shooting || this.addRandom == 0f || UnityEngine.Random.value < 0.5f - this.addRandom)
					{
						this.nextTarget = this.spawnPoint + new Vector3(-15f * UnityEngine.Random.value, UnityEngine.Random.value * -5f, 0f);
						this.addRandom += 0.1f;
						if (this.waiting || this.shooting)
						{
							this.addRandom = 0f;
						}
					}
					else
					{
						if (!SaveManager.soundMuted && SaveManager.soundEnabled)
						{
							base.GetComponent<AudioSource>().clip = this.laserSound;
							base.GetComponent<AudioSource>().Play();
						}
						this.nextTarget = this.spawnPoint + new Vector3(-15f * UnityEngine.Random.value, UnityEngine.Random.value * -5f, 0f);
						// Starting the charge here is the only way a laser attack begins.
						this.waiting = true;
						this.addRandom = 0f;
						this.waitTimer = 0f;
					}
				}
			}
			base.transform.position = newPosition;
		}
		else
		{
			if (this.explosionTimer < this.explosionTime)
			{
				this.explosionTimer += Time.deltaTime;
				// The camera override is released again on each tick of the dead branch.
				this.cameraOverride.doOverride = false;
				if (this.explosionTimer > this.explosionTime)
				{
					// Resetting to 0 repeats the burst every explosionTime (0.05 s) for as long as
					// the object exists.
					this.explosionTimer = 0f;
					for (int i = 0; i < 2; i++)
					{
						GameObject explosion = UnityEngine.Object.Instantiate(this.explosionPrefab) as GameObject;
						if (i > 0)
						{
							// Only the first explosion of each pair keeps its AudioSource, so each
							// burst plays one sound.
							UnityEngine.Object.Destroy(explosion.GetComponent<AudioSource>());
						}
						explosion.transform.localScale = new Vector3(2f, 2f, 2f);
						// The explosions land in a box width wide and height + 1 tall around the
						// boss, just in front of it in z.
						explosion.transform.position = new Vector3(base.transform.position.x - this.width / 2f + UnityEngine.Random.value * this.width, base.transform.position.y - this.height / 2f + UnityEngine.Random.value * (this.height + 1f), base.transform.position.z - 0.2f);
					}
					for (int j = 0; j < 1; j++)
					{
						GameObject part = UnityEngine.Object.Instantiate(this.partPrefab) as GameObject;
						part.GetComponent<JumperPart>().ChangeMode(JumperPart.VANICE);
						part.transform.position = base.transform.position + new Vector3(0f, 0f, 0f);
					}
				}
			}
			if (this.deadTimer < this.deadTime)
			{
				this.deadTimer += Time.deltaTime;
				// deadTimer stays above deadTime afterwards, so Show is called once, about 3 s
				// after Die.
				if (this.deadTimer > this.deadTime)
				{
					EndScreen.instance.Show();
				}
			}
		}
	}

	public GameObject body;

	public GameObject engine;

	public Sprite gun;

	protected Vector3 bodyPosition;

	protected Vector3 enginePosition;

	protected Vector3 gunPosition;

	protected Vector3 connectorPosition;

	public GameObject laserBeam;

	protected bool active;

	protected GameObject player;

	public GameObject partPrefab;

	/// <summary>
	/// Reset to maxHealth in OnEnable and Activate, and lowered by deathZoneHit.
	/// </summary>
	public int health;

	public int maxHealth = 3;

	public CameraOverride cameraOverride;

	protected Vector3 spawnPoint;

	protected bool dead;

	protected float deadTimer;

	protected float deadTime = 3f;

	protected float explosionTimer;

	protected float explosionTime = 0.05f;

	protected bool inPosition;

	public GameObject explosionPrefab;

	/// <summary>
	/// A zero value means no target yet; every set target is an offset from spawnPoint.
	/// </summary>
	protected Vector3 nextTarget;

	public Vector3 velocity;

	protected Vector3 gravity = new Vector3(0f, -5f, 0f);

	protected Sprite laserBeamSprite;

	protected BoxCollider laserBeamCollider;

	protected float waitTimer;

	protected float waitTime = 1.5f;

	protected float laserTimer;

	protected float laserTime = 3.5f;

	protected float laserAngle;

	protected bool waiting;

	protected bool shooting;

	public AudioClip laserSound;

	public ParticleSystem particleSystem;

	protected MeshCollider deathZoneCollider;

	protected BoxCollider damageZoneCollider;

	protected float height = 1.7f;

	protected float width = 2f;

	protected bool dying;

	/// <summary>
	/// 0 sweeps the gun angle upward and 1 sweeps it downward.
	/// </summary>
	protected int laserPhase;

	protected int direction = 1;

	protected float engineRotation;

	protected float laserLength;

	protected float invincibleTimer;

	protected float invincibleTime = 1.5f;

	protected bool invincible;

	public GameObject removeLayer;

	/// <summary>
	/// Chance bonus for starting a laser attack, reset to 0 whenever an attack starts or an arrival
	/// happens mid-attack.
	/// </summary>
	protected float addRandom;
}
