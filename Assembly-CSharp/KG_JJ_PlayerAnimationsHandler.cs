/*
 * Chooses the player's sprite animation each frame from the character controller's state and a few
 * flags. Update looks up the controller and the child SpriteAnimator, then walks a priority chain:
 * held special action, death, respawn, one-shot special action, second special action, and finally
 * ordinary locomotion (walk, idle, jump, slide). Most calls check the current clip first, so a
 * clip that is already running isn't restarted. Most branches also set the sprite's horizontal
 * flip from moveLeft and moveRight.
 */
using UnityEngine;

[System.Serializable]
public class KG_JJ_PlayerAnimationsHandler : MonoBehaviour
{
	/// <summary>
	/// These names are compared with currentAnimation.name to avoid replaying a clip; the
	/// playAnimation calls below pass literal names.
	/// </summary>
	public string walk = "walk";
	public string idle = "idle";
	public string jump = "jump";
	public string slide = "slide";
	public string respawn = "respawn";
	public string death = "death";
	public string special = "special";

	public bool action;
	public bool action2;
	public bool action3;
	/// <summary>
	/// While set, the special and locomotion branches are skipped and the death branch becomes
	/// possible; the block at the end of Update plays idle and clears it once the character is
	/// alive.
	/// </summary>
	public bool sheetChange;
	
	public virtual void Update()
	{
		KG_2DCharController charScript = (KG_2DCharController)GetComponent(typeof(KG_2DCharController));
		SpriteAnimator animator = (SpriteAnimator)GetComponentInChildren(typeof(SpriteAnimator));

		if (action3 && !sheetChange)
		{
			if (charScript.moveRight)
				((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = false;

			if (charScript.moveLeft)
				((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = true;

			if (animator.currentAnimation.name != special)
				animator.playAnimation("special", 400);
		}
		else if (animator.currentAnimation.name != death && !charScript.alive && !((Collider)GetComponent(typeof(Collider))).enabled && sheetChange)
		{
			// Reached only when the character is dead, its collider is disabled and sheetChange is
			// set.
			Debug.Log("death");
			animator.playAnimation("death", 400);
		}
		else if (charScript.alive && animator.currentAnimation.name == death && ((Collider)GetComponent(typeof(Collider))).enabled && !sheetChange)
		{
			// Runs when the character is alive again with its collider enabled while the death
			// clip is still current.
			if (animator.currentAnimation.name != respawn)
			{
				Debug.Log("respawn");
				animator.playAnimation("respawn", 400);
			}
			if (charScript.grounded)
				charScript.alive = true;
		}
		else if (action && !sheetChange && charScript.alive)
		{
			if (charScript.moveRight)
				((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = false;

			if (charScript.moveLeft)
				((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = true;

			if (animator.currentAnimation.name != special)
				animator.playAnimation("special", 150);

			// Unlike action3 and action2, action is one-shot: it clears itself when the special
			// clip reports its end.
			if (animator.endReached)
				action = false;
		}
		else if (action2 && !sheetChange && charScript.alive)
		{
			if (charScript.moveRight)
				((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = false;

			if (charScript.moveLeft)
				((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = true;

			if (animator.currentAnimation.name != special)
				animator.playAnimation("special", 400);
		}
		else if (charScript.alive && !sheetChange)
		{

			// The locomotion checks run in sequence, so a later match in the same frame overrides
			// an earlier one; for example, slide is played after jump.
			if (Mathf.Abs(((Rigidbody)GetComponent(typeof(Rigidbody))).velocity.x) > 0.1f && charScript.grounded)
			{
				if (animator.currentAnimation.name != walk)
					animator.playAnimation("walk", 500);

				if (charScript.moveLeft)
					((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = true;
				if (charScript.moveRight)
					((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = false;
			}

			// Idle needs near-zero velocity on both axes (|x| under 0.1, |y| under 0.01) while
			// grounded.
			if (animator.currentAnimation != null)
			if ( ((Rigidbody)GetComponent(typeof(Rigidbody))).velocity.x < 0.1f)
			if ( ((Rigidbody)GetComponent(typeof(Rigidbody))).velocity.x > -0.1f)
			if (  ((Rigidbody)GetComponent(typeof(Rigidbody))).velocity.y < 0.01f)
			if (  ((Rigidbody)GetComponent(typeof(Rigidbody))).velocity.y > -0.01f)
			if (animator.currentAnimation.name != idle && charScript.grounded && charScript.alive)

					animator.playAnimation	 ("idle", 2000);

			// Jump covers any airborne state with vertical speed above 0.5, whether rising or
			// falling.
			if (!charScript.grounded)
			if (Mathf.Abs(((Rigidbody)GetComponent(typeof(Rigidbody))).velocity.y) > 0.5f)
			{
				if (animator.currentAnimation.name != jump)
					animator.playAnimation("jump", 400);

				if (charScript.moveLeft)
					((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = true;

				if (charScript.moveRight)
					((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = false;
			}

			// Slide needs sideways motion, a fall faster than 0.5, and exactly one of the two
			// bottom contacts set; a left contact leaves the sprite unflipped and a right contact
			// flips it.
			if (Mathf.Abs(((Rigidbody)GetComponent(typeof(Rigidbody))).velocity.x) > 0.01f)
			if (((Rigidbody)GetComponent(typeof(Rigidbody))).velocity.y < -0.5f)
			if (animator.currentAnimation.name != slide)
			if ((charScript.colBotL && !charScript.colBotR) || (!charScript.colBotL && charScript.colBotR))
			{
				animator.playAnimation("slide", 500);

				if (charScript.colBotL && !charScript.colBotR)
					((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = false;
				else if (!charScript.colBotL && charScript.colBotR)
					((Sprite)animator.GetComponent(typeof(Sprite))).flipHorizontal = true;
			}
		}

		// Once the character is alive, a pending sheet change ends by forcing idle and clearing
		// the flag, which reopens the special and locomotion branches on the next frame.
		if (sheetChange && charScript.alive)
		{
			animator.playAnimation("idle", 2000);
			sheetChange = false;
		}
	}
}
