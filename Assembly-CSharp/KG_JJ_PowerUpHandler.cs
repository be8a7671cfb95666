/*
 * Applies and undoes the player's power-up effects on the sibling KG_2DCharController. Update
 * reapplies the jump force for the current mode every frame and, outside mode 3, resets particles,
 * handler-granted invulnerability, speed and gravity. Other code calls CoconutThrow, LeafGlide,
 * Invulnerable and BubbleMode to start effects. Invulnerable's timer returns the controller to
 * mode 0, which lets that reset run.
 */
using UnityEngine;
using System.Collections;

public class KG_JJ_PowerUpHandler : MonoBehaviour {
	
	public SpriteSheet spriteSheet;
	public Transform touchBtnJump;
	public Transform bubble;
	public Transform coconut;
	
	public float glideForce = 1.5f;
	
	public float invulnerableTime = 10;
	bool invulnerableGranted = false;

	private float stdJump;
	public float bootJump = 1.4f;
	private float powerJump;

	// Use this for initialization
	void Start () {
		stdJump = GetComponent<KG_2DCharController>().jumpForce;
		// Both values are taken from the jump force at start: a jump force of 10 gives a power
		// jump of 14.
		powerJump = GetComponent<KG_2DCharController>().jumpForce * bootJump;
	}
	
	// Update is called once per frame
	void Update () {
   	 	// In mode 3, jumpForce is left alone so the 1.1 boost from Invulnerable lasts while it
   	 	// runs.
   	 	if(GetComponent<KG_2DCharController>().powerUpMode == 5)
			GetComponent<KG_2DCharController>().jumpForce = powerJump;
		else if(GetComponent<KG_2DCharController>().powerUpMode != 3)
			GetComponent<KG_2DCharController>().jumpForce = stdJump;

		//Resetting
		if(GetComponent<KG_2DCharController>().powerUpMode != 3){
			particleSystem.Stop();

			// Only invulnerability granted by this handler is cleared here.
			if(invulnerableGranted){
				GetComponent<KG_2DCharController>().invulnerable = false;
				invulnerableGranted = false;
			}

			if(GetComponent<KG_2DCharController>().powerUpMode != 4){
				GetComponent<KG_2DCharController>().speed = GetComponent<KG_2DCharController>().standardSpeed;
			}
			
			if(GetComponent<KG_2DCharController>().powerUpMode != 5){
				GetComponent<KG_2DCharController>().jumpForce = stdJump;
			}
		}

		// Every other mode turns gravity back on each frame, which undoes the gravity-off setting
		// left by BubbleMode or LeafGlide.
		if(GetComponent<KG_2DCharController>().powerUpMode != 2 && GetComponent<KG_2DCharController>().powerUpMode != 4){
			rigidbody.useGravity = true;
		}
	}

	public IEnumerator CoconutThrow(bool directionRight){
		Transform coco = (Transform)Instantiate(coconut, transform.position+new Vector3(0,0,-0.12f), Quaternion.identity);
		coco.GetComponent<Sprite>().SetSpriteSheet(spriteSheet);
		int dir = 1;
		if(!directionRight)
			dir = -1;
		// The coconut flies at 13 units per second in the facing direction and 3 upward, and is
		// destroyed after one second wherever it is.
		coco.rigidbody.velocity = new Vector3(dir*13, 3, 0);
		GetComponent<KG_JJ_PlayerAnimationsHandler>().action = true;

		yield return new WaitForSeconds(1);

		Destroy(coco.gameObject);
	}

	public void LeafGlide(){
		if(Input.GetKey(GetComponent<KG_2DCharController>().btJump) || touchBtnJump.GetComponent<HUD_Element>().touched)
		{
			// Gliding only starts once upward speed has fallen below 0.1 and the player is
			// airborne. The animation flag is set even when input is not accepted.
			if((rigidbody.velocity.y < 0.1f) && GetComponent<KG_2DCharController>().grounded == false)
			{
				GetComponent<KG_JJ_PlayerAnimationsHandler>().action2 = true;

				if(GetComponent<KG_2DCharController>().acceptInput)
				{
					rigidbody.useGravity = false;
					rigidbody.velocity = new Vector3(rigidbody.velocity.x, -glideForce, rigidbody.velocity.z);
				}
				return;
			}
		}

		// The glide animation is cleared only on landing or when falling faster than 2, but
		// gravity is restored in both branches.
		if(GetComponent<KG_2DCharController>().grounded || rigidbody.velocity.y < -2){
			GetComponent<KG_JJ_PlayerAnimationsHandler>().action2 = false;
			rigidbody.useGravity = true;
		}

		else{
			rigidbody.useGravity = true;
		}
	}
	
	public IEnumerator Invulnerable(){
		rigidbody.useGravity = true;
		GetComponent<KG_2DCharController>().health = 3;
		// Speed and jump are scaled from their current values, for example speed 5 becomes 6.
		GetComponent<KG_2DCharController>().speed = GetComponent<KG_2DCharController>().speed*1.2f;
		GetComponent<KG_2DCharController>().jumpForce = GetComponent<KG_2DCharController>().jumpForce*1.1f;
		GetComponent<KG_2DCharController>().invulnerable = true;
		particleSystem.Play();
		invulnerableGranted = true;

		yield return new WaitForSeconds(invulnerableTime);

		// The timeout only ends invulnerability if the mode is still 3, so an earlier mode change
		// is not overridden.
		if(GetComponent<KG_2DCharController>().powerUpMode == 3)
			GetComponent<KG_2DCharController>().PowerUpMode(0);
	}

	public void BubbleMode(){
		// The bubble spawns 0.2 in front of the player and tracks it by itself.
		Instantiate(bubble, new Vector3(transform.position.x, transform.position.y, transform.position.z-0.2f), Quaternion.identity);
		rigidbody.useGravity = false;
		GetComponent<KG_JJ_PlayerAnimationsHandler>().action3 = true;
	}
	
}
