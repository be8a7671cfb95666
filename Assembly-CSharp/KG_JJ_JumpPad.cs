/*
 * Launches the player off a pad. Each LateUpdate casts a short diagonal ray from half a unit left
 * of the pad, masked to playerLayer. On a hit with any non-zero force it takes away the player's
 * control, snaps it onto the pad, clears its action flags, sets its velocity to the pad's forces
 * and points the player's zAim at targetLayer's depth.
 */
using UnityEngine;
using System;

[System.Serializable]
public class KG_JJ_JumpPad : MonoBehaviour
{
private bool contact;
public Transform player;
public int playerLayer = 8;
public float xForce;
public float yForce;
public bool moveToZ;
public Transform targetLayer;
private float zLayer;
private Vector3 zTarget;
private bool doIt;

public void Awake () {
	zLayer = targetLayer.position.z;
	zTarget = this.GetComponentInChildren<KG_JumpTarget>().pos;
}

public void LateUpdate () {
	SpriteAnimator padAnimator = this.GetComponentInChildren<SpriteAnimator>();
	// 1 << playerLayer makes a mask holding only that layer; layer 8 gives 256.
	contact = Physics.Raycast (new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z), new Vector3(1,1,0), 1.2f, 1 << (playerLayer));
	if(contact){
		if(xForce != 0 || yForce != 0){
			player.GetComponent<KG_2DCharController>().acceptInput = false;
			player.rigidbody.velocity = new Vector3(0, 0, 0);
			player.transform.position = transform.position;
			player.GetComponentInChildren<SpriteAnimator>().playAnimation("jump", 400);
			player.rigidbody.useGravity = true;
			player.GetComponent<KG_JJ_PlayerAnimationsHandler>().action2 = false;
			player.GetComponent<KG_JJ_PlayerAnimationsHandler>().action = false;
			FixPos();
			// FixPos has just zeroed velocity, so the z read here is 0.
			player.rigidbody.velocity = (new Vector3(xForce, yForce, player.rigidbody.velocity.z));
			player.GetComponent<KG_2DCharController>().zAim = zLayer;
			padAnimator.playAnimation("jumppad", 250);
		}
	}
}

public void FixPos(){
	player.rigidbody.velocity = new Vector3(0, 0, 0);
	player.transform.position = transform.position;
	player.GetComponent<KG_2DCharController>().acceptInput = false;
	player.rigidbody.useGravity = true;
	player.GetComponent<KG_JJ_PlayerAnimationsHandler>().action2 = false;
	player.GetComponent<KG_JJ_PlayerAnimationsHandler>().action = false;
}
}
