/*
 * Tests checkpoints, damage, respawn points, jump pads, jump targets and air streams by starting
 * the example level and letting its player meet trigger zones. Level starts the level and returns
 * the player's controller, Zone builds a sized trigger box carrying one component, and StepUntil
 * advances frames until a condition holds. WorldTests reuses these three helpers. Tests drive the
 * player with arrow-key input or by setting state directly, and then assert on health, velocity,
 * positions and lastCheckpoint.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Checkpoints and damage zones, jump pads and targets, air streams and the bubble, met
/// by the example level's player walking into them.
/// </summary>
public class ZoneTests
{
	/// <summary>
	/// Starts play 1, clicks the Character1 sprite, and returns the CharController found on the
	/// #Player object.
	/// </summary>
	public static CharController Level()
	{
		Play.Start(1);
		Program.Click(GameObject.Find("Character1").GetComponent<Sprite>());
		return GameObject.Find("#Player").GetComponent<CharController>();
	}

	/// <summary>
	/// Builds an object named after T with a trigger BoxCollider of the given size on the given
	/// layer, and returns its T; the zone is assigned inside the build callback and read after it.
	/// </summary>
	public static T Zone<T>(Vector3 at, Vector3 size, int layer = 0) where T : Component
	{
		T zone = null;
		Engine.Build(() => {
			GameObject g = Scenes.Obj(typeof(T).Name, null, at, typeof(BoxCollider), typeof(T));
			g.GetComponent<BoxCollider>().isTrigger = true;
			g.GetComponent<BoxCollider>().size = size;
			g.layer = layer;
			zone = g.GetComponent<T>();
		});
		return zone;
	}

	/// <summary>
	/// The condition is checked before each step, so it returns true without stepping if done
	/// already holds. It takes at most frames steps and returns the final check, so false means a
	/// timeout.
	/// </summary>
	public static bool StepUntil(Func<bool> done, int frames = 300)
	{
		for (int i = 0; i < frames && !done(); i++) Engine.Step();
		return done();
	}

	[Fact]
	public void CheckpointThenSpikesKnockBackThenAKillZoneKillsThroughInvulnerability()
	{
		CharController p = Level();
		Zone<KG_JJ_Checkpoint>(new Vector3(3, 1, 0), Vector3.one);
		Zone<KG_JJ_DamageZone>(new Vector3(8, 1, 0), Vector3.one);
		// A second damage zone further along at x = 26, on layer 12; the player reaches it while
		// still invulnerable from the first hit.
		Zone<KG_JJ_DamageZone>(new Vector3(26, 1, 0), Vector3.one, 12);
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.True(StepUntil(() => p.health < 3));
		Assert.Equal(new Vector3(3, 1, 0), p.lastCheckpoint);
		// The first hit knocks the player back upward at a y velocity of exactly 8.
		Assert.Equal(8, p.velocity.y);
		Engine.Step(10);
		Assert.True(p.transform.position.y > 2);
		Assert.True(StepUntil(() => p.isDead || !p.invulnerable));
		Assert.True(p.isDead);
		Assert.Equal(0, p.health);
		// After the kill, the player respawns with health back at 3 and placed at the checkpoint
		// passed earlier, (3, 1, 0).
		Assert.True(StepUntil(() => p.alive));
		Assert.Equal(3, p.health);
		Assert.Equal(new Vector3(3, 1, 0), p.transform.position);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ADeadPlayerSetsNoCheckpointButARespawnPoint()
	{
		CharController p = Level();
		// A damage of 3 equals the player's full health, so one hit kills.
		Zone<KG_JJ_DamageZone>(new Vector3(0, 1, 0), Vector3.one).damage = 3;
		Engine.Step(2);
		Assert.True(p.isDead);
		Zone<KG_JJ_Checkpoint>(p.transform.position, Vector3.one);
		Engine.Step(2);
		Assert.Equal(new Vector3(0, 1, 0), p.lastCheckpoint);
		// Unlike the checkpoint, a respawn point met by the dead player becomes the new
		// lastCheckpoint.
		Transform respawn = Zone<KG_JJ_RespawnPoint>(p.transform.position, Vector3.one).transform;
		Engine.Step(2);
		Assert.Equal(respawn.position, p.lastCheckpoint);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Builds a pad that always sits at (6, 0.8, 0), with a sprite child, a jump-target child and a
	/// 20 x 2 x 2 collider at x = 20 whose z comes from z. A null p leaves the pad with no player,
	/// as for the editor check.
	/// </summary>
	static KG_JJ_JumpPad Pad(CharController p, float x, float y, float z)
	{
		KG_JJ_JumpPad pad = null;
		Engine.Build(() => {
			pad = Scenes.Obj("JumpPad", null, new Vector3(6, 0.8f, 0), typeof(KG_JJ_JumpPad)).GetComponent<KG_JJ_JumpPad>();
			Scenes.Obj("Sprite", pad.transform, Vector3.zero, typeof(Sprite), typeof(SpriteAnimator));
			Scenes.Obj("Target", pad.transform, new Vector3(6, 3, 0), typeof(KG_JumpTarget));
			pad.targetLayer = Scenes.Obj("Layer", null, new Vector3(20, -1, z), typeof(BoxCollider)).transform;
			pad.targetLayer.GetComponent<BoxCollider>().size = new Vector3(20, 2, 2);
			pad.player = p == null ? null : p.transform;
			pad.xForce = x;
			pad.yForce = y;
		});
		return pad;
	}

	[Fact]
	public void APadLaunchesThePlayerToItsLayerAndATargetFollowsItsLayerInTheEditor()
	{
		CharController p = Level();
		Pad(p, 5, 12, 3);
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.True(StepUntil(() => !p.acceptInput));
		// The launch replaces the player's velocity with exactly (x, y, 0), here (5, 12, 0), and
		// sets zAim to the layer's z of 3; input stays off until the player lands.
		Assert.Equal(new Vector3(5, 12, 0), p.rigidbody.velocity);
		Assert.Equal(3, p.zAim);
		Engine.Step(10);
		Assert.True(p.transform.position.y > 1.5f && p.transform.position.x > 6.2f);
		Assert.True(StepUntil(() => p.acceptInput));
		Assert.Equal(3, p.transform.position.z, 3);
		Assert.True(p.transform.position.x > 12);
		Assert.Empty(Engine.errors);

		Play.NewRun();
		KG_JJ_JumpPad edited = Pad(null, 5, 12, 3);
		KG_JumpTarget target = edited.GetComponentInChildren<KG_JumpTarget>();
		target.editing = true;
		edited.targetLayer.position = new Vector3(20, -1, 7);
		Engine.EditStep();
		// Worked example: in edit mode, the target sits at the pad's (6, 0.8) plus the child's (6,
		// 3), that is (12, 3.8), and takes z = 7 from the moved layer.
		Assert.Equal(new Vector3(12, 3.8f, 7), target.transform.position);
	}

	[Fact]
	public void APadWithoutForcesLetsThePlayerWalkOver()
	{
		CharController p = Level();
		// With both forces zero, the pad does not launch: input stays on and zAim stays 0.
		Pad(p, 0, 0, 3);
		Input.SetKey(KeyCode.RightArrow, true);
		Engine.StepSeconds(1);
		Assert.True(p.acceptInput);
		Assert.True(p.transform.position.x > 9);
		Assert.Equal(0, p.zAim);
	}

	[Fact]
	public void AStreamCarriesTheBubblePlayerAndTheBubbleFollowsUntilTheModeEnds()
	{
		CharController p = Level();
		// A 2 x 6 box centred at (0, 3) covers x -1 to 1 and y 0 to 6, which includes the player's
		// start.
		Zone<KG_JJ_AirStream>(new Vector3(0, 3, 0), new Vector3(2, 6, 2)).force = new Vector3(3, 2, 0);
		p.ChangePowerUp(4);
		Engine.Step(10);
		Assert.Equal(new Vector3(3, 2, 0), p.rigidbody.velocity);
		Assert.True(p.transform.position.x > 0.3f && p.transform.position.y > 1);
		Transform bubble = GameObject.Find("Bubble(Clone)").transform;
		// The bubble follows the player, offset by -0.2 in z.
		Assert.Equal(p.transform.position + new Vector3(0, 0, -0.2f), bubble.position);
		Vector3 scale = bubble.localScale;
		Engine.Step(5);
		// The bubble's scale changes between frames and stays between 1 and 1.2 in x.
		Assert.NotEqual(scale, bubble.localScale);
		Assert.InRange(bubble.localScale.x, 1, 1.2f);
		Assert.True(StepUntil(() => p.rigidbody.velocity.x < 0));
		Assert.Equal(new Vector3(-2, 0, 0), p.rigidbody.velocity);
		p.ChangePowerUp(0);
		Engine.Step();
		// Setting power-up 0 removes the bubble within one frame.
		Assert.Null(GameObject.Find("Bubble(Clone)"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AStreamLeavesAPlayerOutOfBubbleMode()
	{
		CharController p = Level();
		Zone<KG_JJ_AirStream>(new Vector3(0, 3, 0), new Vector3(2, 6, 2)).force = new Vector3(3, 2, 0);
		Engine.Step(10);
		// Without the power-up, the stream has no effect: the velocity stays zero and the player
		// stays at y = 0.8.
		Assert.Equal(Vector3.zero, p.rigidbody.velocity);
		Assert.Equal(0.8f, p.transform.position.y, 3);
	}
}
