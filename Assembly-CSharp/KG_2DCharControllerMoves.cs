using UnityEngine;
using System.Collections;

public partial class KG_2DCharController
{
private float hurtTime;

/// <summary>
/// Sets the mode, shows its sheet on the child Sprite (0 normal, 1 coconut, 2 leaf, 3 shield,
/// 4 bubble, 5 boots) and starts the handler's effect for 3 and 4.
/// </summary>
public void PowerUpMode(int mode){
	powerUpMode = mode;
	SpriteSheet[] sheets = {normalSpritesheet, coconutSpritesheet, leafSpritesheet, shieldSpritesheet, bubbleSpritesheet, bootsSpritesheet};
	GetComponentInChildren<Sprite>().SetSpriteSheet(sheets[mode]);
	KG_JJ_PlayerAnimationsHandler anims = GetComponent<KG_JJ_PlayerAnimationsHandler>();
	anims.sheetChange = true;
	// The glide's and the bubble's special animation end with their mode (BubbleMode sets it again).
	anims.action2 = anims.action3 = false;
	KG_JJ_PowerUpHandler handler = GetComponent<KG_JJ_PowerUpHandler>();
	if(mode == 3)
		StartCoroutine(handler.Invulnerable());
	if(mode == 4)
		handler.BubbleMode();
}

protected virtual bool InputOn(){
	return acceptInput && alive && !hitFreeze && !PauseScreen.paused;
}

// Triggers (pickups, streams, checkpoints, damage zones) are no ground.
private bool Ground(Vector3 from, float length){
	foreach(RaycastHit hit in Physics.RaycastAll(from, new Vector3(0, -1, 0), length, ~(1 << playerLayer)))
		if(!hit.collider.isTrigger)
			return true;
	return false;
}

private bool Touched(Transform button){
	return button != null && button.GetComponent<HUD_Element>().touched;
}

private void PlaySound(AudioClip clip){
	if(SaveManager.soundEnabled && !SaveManager.soundMuted){
		audio.clip = clip;
		audio.Play();
	}
}

public virtual void FixedUpdate(){
	// Health makes the player alive (so at level start too); at 0 it dies.
	if(alive && health <= 0)
		Die();
	else if(health > 0)
		alive = true;

	bool on = InputOn();
	moveLeft = on && (Input.GetKey(btLeft) || Touched(touchBtnLeft));
	moveRight = on && (Input.GetKey(btRight) || Touched(touchBtnRight));
	moveJump = on && (Input.GetKey(btJump) || Touched(touchBtnJump));
	bool use = on && (Input.GetKey(btUse) || Touched(touchBtnSpecial));
	if(moveRight)
		directionRight = true;
	if(moveLeft)
		directionRight = false;

	// Ground under the left and right foot, the player's own layer ignored.
	Vector3 p = transform.position;
	Vector3 half = GetComponent<Collider>().bounds.size / 2;
	colBotL = Ground(new Vector3(p.x - half.x + 0.05f, p.y, p.z), half.y + 0.1f);
	colBotR = Ground(new Vector3(p.x + half.x - 0.05f, p.y, p.z), half.y + 0.1f);
	// Not while rising, so a jump or launch leaves the ground at once.
	grounded = (colBotL || colBotR) && rigidbody.velocity.y < 0.1f;

	Vector3 v = rigidbody.velocity;
	if(acceptInput){
		if(moveRight)
			v.x = Mathf.Max(v.x, speed);
		else if(moveLeft)
			v.x = Mathf.Min(v.x, -speed);
		else if(grounded)
			v.x = 0;
		v.x = Mathf.Clamp(v.x, -maxSpeed, maxSpeed);
		// One jump per press.
		if(moveJump && grounded && !jumpPressed){
			v.y = jumpForce;
			jumpPressed = true;
			PlaySound(soundJump);
		}
		rigidbody.velocity = v;
	} else if(alive && grounded){
		// Input returns on landing after a jump-pad launch (or a respawn).
		acceptInput = true;
	}
	if(!moveJump)
		jumpPressed = false;

	// At once, so a jump pad's launch leaves the pad's depth before its ray can catch the player again.
	if(p.z != zAim)
		transform.position = new Vector3(p.x, p.y, zAim);

	KG_JJ_PowerUpHandler handler = GetComponent<KG_JJ_PowerUpHandler>();
	if(use && !usePressed && powerUpMode == 1)
		StartCoroutine(handler.CoconutThrow(directionRight));
	usePressed = use;
	if(powerUpMode == 2)
		handler.LeafGlide();

	// A hit's invulnerability ends after hitCooldown; the shield (mode 3) keeps its own.
	if(!invulnerable || powerUpMode == 3)
		hurtTime = 0;
	else if((hurtTime += Time.deltaTime) >= hitCooldown)
		invulnerable = false;
}

/// <summary>
/// After Death: not alive, normal sheet (so the death animation plays), Respawn after 1.5 s.
/// </summary>
protected void Die(){
	alive = false;
	PowerUpMode(0);
	PlaySound(soundDeath);
	StartCoroutine(RespawnLater());
}

private IEnumerator RespawnLater(){
	yield return new WaitForSeconds(1.5f);
	Respawn();
	// The sheet is the normal one since Die, so the respawn animation follows, not idle.
	GetComponent<KG_JJ_PlayerAnimationsHandler>().sheetChange = false;
}

}
