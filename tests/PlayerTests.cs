/*
 * Exercises the player of scene 1 through held keys, HUD touches and direct calls, then checks its
 * motion, health, animations, power-ups and the pickups it collects. Level starts each test by
 * choosing Character1 and returns the controller on #Player. Box and Scenes.Pickup add objects
 * inside Engine.Build, and Key holds a key for a count of frames before releasing it. Animation
 * and Sheet read the current animation and sprite sheet names, which is how character, power-up
 * and state changes are checked.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The example level's player as CharController and as the jungle player (KG_2DCharController),
/// and the pickups it walks over.
/// </summary>
public class PlayerTests
{
	/// <summary>
	/// The player is taken after the character click. The tests expect it at x 0 before any input.
	/// </summary>
	static CharController Level()
	{
		Play.Start(1);
		Program.Click(GameObject.Find("Character1").GetComponent<Sprite>());
		return GameObject.Find("#Player").GetComponent<CharController>();
	}

	static GameObject Box(string name, Vector3 at, Vector3 size, params Type[] components)
	{
		GameObject g = null;
		// g is set only inside the lambda, so the return relies on Build running it before it
		// returns.
		Engine.Build(() => {
			g = Scenes.Obj(name, null, at, components);
			g.AddComponent<BoxCollider>().size = size;
		});
		return g;
	}

	static void Key(KeyCode key, int frames)
	{
		// The key is released without a further step, so the release takes effect on the caller's
		// next step.
		Input.SetKey(key, true);
		Engine.Step(frames);
		Input.SetKey(key, false);
	}

	static string Animation(CharController p)
	{
		return p.GetComponentInChildren<SpriteAnimator>().currentAnimation.name;
	}

	static string Sheet(CharController p)
	{
		return p.GetComponentInChildren<Sprite>().spriteSheet.name;
	}

	[Fact]
	public void PlayerJumpsOntoABoxTakesHitsDiesAndRespawnsAtItsCheckpoint()
	{
		CharController p = Level();
		Box("Box", new Vector3(7, 1, 0), new Vector3(10, 2, 1));
		// Space is held for 30 frames, then Right for one. A step later the last velocity is the
		// running speed of 10.
		Key(KeyCode.Space, 30);
		Key(KeyCode.RightArrow, 1);
		Engine.Step();
		Assert.Equal(10, p.lastVelocity.x, 2);	// what the camera reads
		Engine.Step(60);
		Assert.True(p.grounded);
		// The box is centred at y 1 and is 2 high, so its top is at 2; the grounded player stands
		// at 2.8.
		Assert.Equal(2.8f, p.transform.position.y, 1);
		Assert.InRange(p.transform.position.x, 2, 12);
		Assert.True(GameObject.Find("_Main Camera").transform.position.x > 2);
		p.velocity.y = 6;	// a boss's bounce
		Engine.Step(2);
		Assert.True(p.GetComponent<Rigidbody>().velocity.y > 5);
		Engine.Step(80);

		p.ChangePowerUp(1);
		Assert.Equal("kumbaCoconut", Sheet(p));
		// With a power-up, the first hit only removes it and the next one at once is ignored. Only
		// after 3.1 s does a hit cost health, and Heal(5) on health 2 stops at 3.
		p.damage(1);
		Assert.Equal(0, p.powerUpMode);
		Assert.Equal(3, p.health);
		p.damage(1);
		Assert.Equal(3, p.health);	// still invulnerable
		Engine.StepSeconds(3.1f);
		p.damage(1);
		Assert.Equal(2, p.health);
		p.Heal(5);
		Assert.Equal(3, p.health);

		p.lastCheckpoint = p.transform.position;
		// kill(true) shows death on the next step. 1.5 s later the player is alive again at the
		// checkpoint with health 3, playing respawn.
		p.kill(true);
		Engine.Step();
		Assert.True(p.isDead);
		Assert.Equal("death", Animation(p));
		Engine.StepSeconds(1.5f);
		Assert.False(p.isDead);
		Assert.Equal(3, p.health);
		Assert.Equal(p.lastCheckpoint.x, p.transform.position.x);
		Assert.Equal("respawn", Animation(p));
		float x = p.transform.position.x;
		Key(KeyCode.RightArrow, 10);
		Assert.True(p.transform.position.x > x + 1);	// controlled again
		Engine.StepSeconds(1.5f);	// the last hit's invulnerability ends
		p.health = 1;
		p.damage(1);
		Engine.Step();
		Assert.True(p.isDead);	// a second death

		p.ChangeCharacter(2);
		Assert.Equal("kibaNormal", Sheet(p));
		p.ChangePowerUp(5);
		Assert.Equal("kibaBoots", Sheet(p));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void JunglePlayerWalksByTouchRidesAPlatformAndUsesItsPowerUps()
	{
		CharController p = Level();
		KG_2DCharController jungle = p;
		Camera hud = GameObject.Find("_HUD").GetComponent<Camera>();
		// Each touch is held (Stationary) on a HUD button's point, projected to the screen through
		// the HUD camera.
		Func<string, Touch> touch = b => new Touch(hud.WorldToScreenPoint(GameObject.Find(b).transform.position), TouchPhase.Stationary);
		Input.SetTouches(touch("TouchButton0"));
		Engine.Step(10);
		Assert.True(p.transform.position.x < -1 && !p.directionRight);
		Assert.Equal("walk", Animation(p));
		Assert.True(p.GetComponentInChildren<Sprite>().flipHorizontal);

		// Power-up 1 with button 3 throws a coconut along the facing, -13 here to the left, and
		// the coconut is gone within a second.
		jungle.PowerUpMode(1);
		Input.SetTouches(touch("TouchButton3"));
		Engine.Step(2);
		Input.SetTouches();
		Assert.Equal(-13, GameObject.Find("Coconut(Clone)").GetComponent<Rigidbody>().velocity.x);
		Assert.Equal("special", Animation(p));
		Engine.StepSeconds(1);
		Assert.Null(GameObject.Find("Coconut(Clone)"));

		jungle.PowerUpMode(2);
		Key(KeyCode.Space, 70);
		Assert.Equal(-1.5f, p.GetComponent<Rigidbody>().velocity.y, 2);	// gliding
		Assert.Equal("special", Animation(p));
		Engine.Step(100);
		Assert.Equal("idle", Animation(p));

		// The one-second invulnerable time lets power-up 3 end within the test. It gives speed 12
		// and jump 11 while it lasts, then drops back to power-up 0 and speed 10.
		p.GetComponent<KG_JJ_PowerUpHandler>().invulnerableTime = 1;
		jungle.PowerUpMode(3);
		Engine.Step();
		Assert.True(p.invulnerable);
		Assert.Equal(12, p.speed, 2);
		Assert.Equal(11, p.jumpForce, 2);
		Engine.StepSeconds(1);
		Assert.Equal(0, p.powerUpMode);
		Assert.False(p.invulnerable);
		Assert.Equal(10, p.speed);

		// Power-up 4 adds a bubble and turns gravity off. Power-up 5 removes the bubble within two
		// steps and raises the jump force to 14.
		jungle.PowerUpMode(4);
		Engine.Step();
		Assert.NotNull(GameObject.Find("Bubble(Clone)"));
		Assert.False(p.GetComponent<Rigidbody>().useGravity);
		jungle.PowerUpMode(5);
		Engine.Step(2);
		Assert.Null(GameObject.Find("Bubble(Clone)"));
		Key(KeyCode.Space, 2);
		Assert.Equal(14, p.jumpForce, 2);
		Engine.Step(200);
		Assert.Equal("idle", Animation(p));

		// The player dropped onto the tagged moving platform is parented to it, 1.05 above its
		// centre, until a jump unparents it.
		GameObject platform = Box("Platform", new Vector3(-4, 0.5f, 0), new Vector3(2, 0.5f, 1), typeof(KG_JJ_PlatformMover));
		platform.tag = "movingPlatform";
		platform.GetComponent<KG_JJ_PlatformMover>().moving = true;
		platform.GetComponent<KG_JJ_PlatformMover>().yPlus = 3;
		platform.GetComponent<KG_JJ_PlatformMover>().speed = 1;
		p.transform.position = new Vector3(-4, 3, 0);
		Engine.Step(50);
		Assert.Equal(platform.transform, p.transform.parent);
		Assert.Equal(platform.transform.position.y + 1.05f, p.transform.position.y, 1);
		Key(KeyCode.Space, 10);
		Assert.Null(p.transform.parent);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void APausedPlayerTakesNoKeys()
	{
		CharController p = Level();
		// One frame of Escape pauses the game, after which 20 frames of Right leave x at 0.
		Key(KeyCode.Escape, 1);
		Key(KeyCode.RightArrow, 20);
		Assert.True(PauseScreen.paused);
		Assert.Equal(0, p.transform.position.x, 3);
	}

	[Fact]
	public void ATriggerZoneIsNoGroundToJumpFrom()
	{
		CharController p = Level();
		// A checkpoint trigger lies under the player, and Space is held throughout. The player has
		// to fall below 1.5 before its velocity ever turns upward, so the trigger gives no jump.
		ZoneTests.Zone<KG_JJ_Checkpoint>(new Vector3(0, 4, 0), new Vector3(2, 2, 2));
		p.transform.position = new Vector3(0, 6, 0);
		Input.SetKey(KeyCode.Space, true);
		Assert.True(ZoneTests.StepUntil(() => p.rigidbody.velocity.y > 0 || p.transform.position.y < 1.5f));
		Assert.True(p.transform.position.y < 1.5f);
	}

	[Fact]
	public void PickupsCountHealAndPowerUpThenFloatAway()
	{
		CharController p = Level();
		ItemCounterSCR counter = p.GetComponentInChildren<ItemCounterSCR>();
		KG_JJ_PickUp coin = null, heart = null, leaf = null, endless = null;
		Engine.Build(() => {
			// Four pickups lie left of the player, 2 units apart, and walking left meets them in
			// the order coin, heart, leaf, endless.
			coin = Scenes.Pickup(new Vector3(-2, 0.5f, 0));
			heart = Scenes.Pickup(new Vector3(-4, 0.5f, 0));
			leaf = Scenes.Pickup(new Vector3(-6, 0.5f, 0));
			endless = Scenes.Pickup(new Vector3(-8, 0.5f, 0));
		});
		// The chained assignment sets all five flags to true, so endless is both a coin and
		// infinite.
		coin.coin = heart.healthUp = leaf.powerUp = endless.coin = endless.infinite = true;
		leaf.powerUpMode = 2;
		Transform sprite = coin.transform.parent.Find("Sprite");
		Engine.Step(10);
		Assert.InRange(sprite.eulerAngles.z, 5, 60);	// sways while waiting
		p.health = 2;
		Key(KeyCode.LeftArrow, 12);
		Assert.Equal(1, counter.coins);
		Assert.Equal("x1", counter.CoinCount.GetComponent<TextMesh>().text);
		Assert.True(coin.audio.isPlaying);
		Assert.True(sprite.position.y > 1);	// floats away
		Key(KeyCode.LeftArrow, 20);
		Assert.Equal(3, p.health);
		Assert.Equal(2, p.powerUpMode);
		// With sound muted, the endless coin still counts but plays no sound.
		SaveManager.soundMuted = true;
		Key(KeyCode.LeftArrow, 10);
		Assert.Equal(2, counter.coins);
		Assert.False(endless.audio.isPlaying);
		Engine.Step(30);
		Assert.True(coin == null && heart == null && leaf != null);	// gone after 1 s
		Key(KeyCode.RightArrow, 10);
		Key(KeyCode.LeftArrow, 10);
		Assert.Equal(3, counter.coins);	// the infinite one again
		Assert.NotNull(endless);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ADeadPlayerTakesNoHitsNoHealingAndNoPickups()
	{
		CharController p = Level();
		// After death, damage, Heal and a second kill change nothing. A banana placed at the
		// player's spot is neither counted nor destroyed.
		p.kill(true);
		Engine.Step();
		p.damage(1);
		p.Heal(1);
		p.kill(true);
		KG_JJ_PickUp banana = null;
		Engine.Build(() => banana = Scenes.Pickup(p.transform.position));
		banana.banana = true;
		Engine.Step(5);
		Assert.Equal(0, p.health);
		Assert.Equal(0, p.GetComponentInChildren<ItemCounterSCR>().bananas);
		Assert.NotNull(banana);
		Assert.Empty(Engine.errors);
	}
}
