/*
 * Drives a player character's state around sprite sets, moving platforms, damage and respawn.
 * Awake picks one of two sprite-sheet sets by playerCharacter, and Start, which runs after it,
 * caches the SpriteSheetAnimator on each chosen sheet, applies powerUpMode and copies the
 * player-one keys from KG_ConfigKeys. Touching a movingPlatform makes the player its child so it
 * rides along. DamageTaken, run as a coroutine, spends a power-up before health, and Death and
 * Respawn switch the collider, input and freeze flag around lastCheckpoint.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public partial class KG_2DCharController : MonoBehaviour
{
//character
public int playerCharacter = 1;
public KeyCode btLeft;
public KeyCode btRight;
public KeyCode btJump;
public KeyCode btUse;
public bool colBotL = false;
public bool colBotR = false;
private bool colLeft = false;
private bool colRight = false;
public bool moveRight = false;
public bool moveLeft = false;
public bool moveJump = false;
public bool directionRight = true;
private bool wallLeft = false;
private bool wallRight = false;
private bool onMovingPlatform = false;
private Vector3 externalForce;
public float zAim = 0;
public Vector3 lastCheckpoint;
public bool alive = false;
public int health = 3;
private int oldHealth = 3;
private float deathBlink = 0f;
public bool invulnerable = false;
public float hitCooldown = 3.0f;
private bool hitFreeze = false;
public int powerUpMode = 0;
public Sprite powerUpIndicator;
public Transform touchBtnLeft;
public Transform touchBtnRight;
public Transform touchBtnJump;
public Transform touchBtnSpecial;
public int playerLayer = 8;
public int throwableLayer = 10;
public bool grounded;
public float speed = 10f;
public float maxSpeed = 20f;
public float jumpForce = 10f;
public float maxJump = 15f;
public float standardSpeed;
public SpriteSheet kumbaNormal;
public SpriteSheet kumbaCoconut;
public SpriteSheet kumbaLeaf;
public SpriteSheet kumbaShield;
public SpriteSheet kumbaBubble;
public SpriteSheet kumbaBoots;
public SpriteSheet kibaNormal;
public SpriteSheet kibaCoconut;
public SpriteSheet kibaLeaf;
public SpriteSheet kibaShield;
public SpriteSheet kibaBubble;
public SpriteSheet kibaBoots;
public SpriteSheet normalSpritesheet;
private SpriteSheetAnimator normalSSA;
public SpriteSheet coconutSpritesheet;
private SpriteSheetAnimator coconutSSA;
public SpriteSheet leafSpritesheet;
private SpriteSheetAnimator leafSSA;
public SpriteSheet shieldSpritesheet;
private SpriteSheetAnimator shieldSSA;
public SpriteSheet bubbleSpritesheet;
private SpriteSheetAnimator bubbleSSA;
public SpriteSheet bootsSpritesheet;
private SpriteSheetAnimator bootsSSA;
public bool jumpPressed = false;
private bool usePressed = false;
public bool acceptInput = true;
public bool levelEnd = false;
public bool click = false;
public AudioClip soundJump;
public AudioClip soundDeath;
public AudioClip soundHit;

/// <summary>
/// When playerCharacter is neither 1 nor 2, the six sheet fields keep whatever the inspector gave
/// them, and Start reads them, so each must then be set there.
/// </summary>
public void Awake(){
	if(playerCharacter == 1){
		normalSpritesheet = kumbaNormal;
		coconutSpritesheet = kumbaCoconut;
		leafSpritesheet = kumbaLeaf;
		shieldSpritesheet = kumbaShield;
		bubbleSpritesheet = kumbaBubble;
		bootsSpritesheet = kumbaBoots;
	} else if (playerCharacter == 2){
		normalSpritesheet = kibaNormal;
		coconutSpritesheet = kibaCoconut;
		leafSpritesheet = kibaLeaf;
		shieldSpritesheet = kibaShield;
		bubbleSpritesheet = kibaBubble;
		bootsSpritesheet = kibaBoots;
	}
}

public void OnEnable (){
}

public void Start(){
	// Runs after Awake, so these lookups see the sheets Awake chose; each sheet's object must
	// carry a SpriteSheetAnimator.
	normalSSA = normalSpritesheet.transform.GetComponent<SpriteSheetAnimator>();
	coconutSSA = coconutSpritesheet.transform.GetComponent<SpriteSheetAnimator>();
	leafSSA = leafSpritesheet.transform.GetComponent<SpriteSheetAnimator>();
	shieldSSA = shieldSpritesheet.transform.GetComponent<SpriteSheetAnimator>();
	bubbleSSA = bubbleSpritesheet.transform.GetComponent<SpriteSheetAnimator>();
	bootsSSA = bootsSpritesheet.transform.GetComponent<SpriteSheetAnimator>();
	PowerUpMode(powerUpMode);
	//INPUT
	//Player 1
	btLeft = KG_ConfigKeys.keyLeft_1;
	btRight = KG_ConfigKeys.keyRight_1;
	btJump = KG_ConfigKeys.keyAction1_1;
	btUse = KG_ConfigKeys.keyAction2_1;
	// zAim starts at the spawn depth, the spawn point becomes the first checkpoint, and
	// standardSpeed keeps the inspector speed as a baseline.
	zAim = transform.position.z;
	lastCheckpoint = this.transform.position;
	standardSpeed = speed;
}

/// <summary>
/// Parenting to the platform makes the player move with it until OnCollisionExit lets go.
/// </summary>
public void OnCollisionEnter (Collision collision) {
	if (collision.gameObject.tag == "movingPlatform"){
    	transform.parent = collision.gameObject.transform;
    }
}

public void OnCollisionExit (Collision collisionInfo){
	if (collisionInfo.gameObject.tag == "movingPlatform"){
		// Only the player is freed; the platform's other children keep riding along.
		if (transform.parent == collisionInfo.gameObject.transform)
			transform.parent = null;
	}
}

/// <summary>
/// Must be started with StartCoroutine. A hit with a power-up only drops it: health 3 and mode 2
/// becomes health 3 and mode 0. A second hit gives health 2, plays soundHit and freezes for 0.5 s.
/// At health 1 a hit reaches 0 and calls Death, so the freeze is not lifted here.
/// </summary>
public IEnumerator DamageTaken(){
	if (powerUpMode == 0){
		health--;
	} else {
		powerUpMode = 0;
	}
	hitFreeze = true;
	invulnerable = true;
	PowerUpMode (0);
	if (health > 0){
		audio.clip = soundHit;
		audio.Play();
		
		yield return new WaitForSeconds (0.5f);
		hitFreeze = false;
	} else {
		Death();
	}
}

/// <summary>
/// Leaves hitFreeze set and input off until Respawn clears them.
/// </summary>
public void Death(){
	GetComponent<Collider>().enabled = false;
	acceptInput = false;
	hitFreeze = true;
}

public void Respawn(){
	PowerUpMode(0);
	health = 3;
	transform.position = lastCheckpoint;
	// Zeroing velocity stops the body carrying its fall speed into the checkpoint.
	rigidbody.velocity = new Vector3(0, 0, 0); 
	zAim = lastCheckpoint.z;
	GetComponent<Collider>().enabled = true;
	hitFreeze = false;
	alive = true;
}

public IEnumerator HitFreeze(){
	hitFreeze = true;
	yield return new WaitForSeconds(0.5f);
	hitFreeze = false;
}

}
