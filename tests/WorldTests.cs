/*
 * Tests that the level's moving parts and cameras behave over simulated frames, using fixtures
 * built inside Engine.Build. World starts a fresh run and fills the shared static camera,
 * platform, dragger and hint, which later tests and the Mouse helper read and change. Each test
 * steps the engine, records positions, angles, mesh vertices, material values and audio state, and
 * then asserts ranges or exact values. Most tests end by checking that Engine.errors stayed empty.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The moving things of a level, and the cameras following the example level's player.
/// </summary>
public class WorldTests
{
	/// <summary>
	/// Builds an object through Scenes.Obj, which also receives the extra component types in more,
	/// and then adds T and returns it, so T must not be among the types in more.
	/// </summary>
	static T Thing<T>(string name, Vector3 at, params Type[] more) where T : Component
	{
		GameObject g = Scenes.Obj(name, null, at, more);
		return g.AddComponent<T>();
	}

	/// <summary>
	/// Shared fixtures that only World assigns; Mouse and the tests read them, so World must run
	/// first in every test that uses them.
	/// </summary>
	static Camera cam;
	static KG_JJ_PlatformMover mover;
	static KK_JJ_ObjectDragger drag;
	static KG_JJ_TouchInputIndicator hint;

	/// <summary>A fresh run with a main camera, a platform and a draggable object with its hint.</summary>
	static void World()
	{
		// A new run comes before the build, so objects from an earlier test do not stay in the
		// scene.
		Play.NewRun();
		Engine.Build(() => {
			cam = Thing<Camera>("Camera", new Vector3(0, 0, -10));
			cam.orthographic = true;
			cam.tag = "MainCamera";
			mover = Thing<KG_JJ_PlatformMover>("Platform", new Vector3(-20, 0, 0), typeof(BoxCollider));
			mover.moving = true;
			mover.xPlus = 3;
			mover.speed = 5;
			drag = Thing<KK_JJ_ObjectDragger>("Drag", Vector3.zero, typeof(BoxCollider));
			// The chained assignment sets xMin and yMin both to 1.
			drag.xMin = drag.yMin = 1;
			drag.xMax = 2;
			drag.yMax = 1;
			drag.rubberband = true;
			drag.speed = 5;
			// The hint is a child of the dragger's transform, so it lives and moves with the
			// dragger.
			hint = Scenes.Obj("Hint", drag.transform, Vector3.zero, typeof(KG_JJ_TouchInputIndicator)).GetComponent<KG_JJ_TouchInputIndicator>();
			hint.targetPos = new Vector2(1, 0);
			hint.speed = 5;
		});
	}

	[Fact]
	public void PlatformsDraggersRotatorsFloatersTexturesWaterHeatAndDebrisMove()
	{
		World();
		rotator spin = null, swing = null;
		FloatingObject bob = null;
		KG_AnimatedTextureExt frames = null;
		bgScale bg = null;
		Water water = null;
		HeatCamera heat = null;
		Engine.Build(() => {
			spin = Thing<rotator>("Spin", new Vector3(30, 0, 0));
			spin.direction = new Vector3(0, 0, 1);
			spin.speed = 90;
			swing = Thing<rotator>("Swing", new Vector3(30, 0, 0));
			swing.swing = true;
			swing.speed = 60;
			bob = Thing<FloatingObject>("Bob", new Vector3(40, 0, 0));
			bob.FloatingSpeed = 2;
			frames = Thing<KG_AnimatedTextureExt>("Frames", new Vector3(50, 0, 0), typeof(MeshRenderer));
			bg = Thing<bgScale>("Background", new Vector3(50, 0, 0), typeof(MeshRenderer));
			water = Thing<Water>("Water", new Vector3(60, 0, 0), typeof(MeshFilter), typeof(MeshRenderer));
			heat = Thing<HeatCamera>("HeatCamera", Vector3.zero, typeof(Camera), typeof(MeshFilter), typeof(MeshRenderer));
			heat.mainCamera = cam;
		});
		bg.renderer.material.SetColor("_Color", Color.red);
		// Each start value is a sentinel that the first frame overrides: maxX starts at -99, under
		// any position the platform takes, and the bob range starts inverted (1 and -1), so both
		// limits come from real samples.
		float minX = 0, maxX = -99, minBob = 1, maxBob = -1, minSwing = 0, maxSwing = 0, hintMax = 0;
		bool hintBack = false, waved = false;
		for (int i = 0; i < 150; i++) {
			Engine.Step();
			minX = Math.Min(minX, mover.transform.position.x);
			maxX = Math.Max(maxX, mover.transform.position.x);
			minBob = Math.Min(minBob, bob.transform.position.y);
			maxBob = Math.Max(maxBob, bob.transform.position.y);
			float z = swing.transform.eulerAngles.z;
			// Euler angles come back in 0 to 360, so angles over 180 are mapped to negative
			// values; for example 345 becomes -15, which gives a swing range centred on zero.
			z = z > 180 ? z - 360 : z;
			minSwing = Math.Min(minSwing, z);
			maxSwing = Math.Max(maxSwing, z);
			// This runs before hintMax is updated, so hintBack only turns true once an earlier
			// frame has taken the hint past 0.8 and it is now back at exactly 0.
			hintBack |= hintMax > 0.8f && hint.transform.position.x == 0;
			hintMax = Math.Max(hintMax, hint.transform.position.x);
			Vector3[] surface = water.GetComponent<MeshFilter>().mesh.vertices;
			// Vertex 8's height is checked against a rest height of 10; a change of more than 0.1
			// in any frame counts as a wave.
			waved |= Math.Abs(surface[8].y - 10) > 0.1f;
			// Segments 0 and 1 share their edge, at every step.
			Assert.Equal(surface[1], surface[4]);
		}
		// The platform starts at x = -20 with xPlus 3, so its samples should cover about -20 to
		// -17.
		Assert.InRange(minX, -20, -19.8f);
		Assert.InRange(maxX, -17.2f, -17);
		Assert.True(hintBack);
		Assert.Equal(270, spin.transform.eulerAngles.z, 2);
		Assert.InRange(minSwing, -17, -13);
		Assert.InRange(maxSwing, 13, 17);
		// The floater starts at y = 0, so it has to rise above 0.29 and also dip below 0 during
		// the frames.
		Assert.True(maxBob > 0.29f && minBob < 0);
		Assert.True(waved);
		// The background's material colour was set to red before the loop, so this checks that the
		// component reset it to white.
		Assert.Equal(Color.white, bg.renderer.material.GetColor("_Color"));
		// 10 frames a second over 4 cells of the top row of a 4x4 sheet.
		Assert.Equal(new Vector2((int)(Time.time * 10) % 4 * 0.25f, 0.75f), frames.renderer.material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.25f), frames.renderer.material.GetTextureScale("_MainTex"));
		Assert.Equal(1920, cam.targetTexture.width);
		Assert.Same(cam.targetTexture, heat.renderer.material.GetTexture("_MainTex"));
		Assert.NotEqual(0.1f, heat.GetComponent<MeshFilter>().mesh.uv[1].x);
		// The main camera's target texture follows the screen width, going from 1920 to 1280 after
		// one more frame.
		Screen.width = 1280;
		Engine.Step();
		Assert.Equal(1280, cam.targetTexture.width);

		// A fixed seed makes the random draws repeatable, so the tile check below does not depend
		// on the run.
		UnityEngine.Random.InitState(5);
		GameObject debris = Engine.Prefab("Debris", g => {
			g.AddComponent<Sprite>();
			g.AddComponent<JumperPart>();
		});
		JumperPart part = ((GameObject)UnityEngine.Object.Instantiate(debris, new Vector3(0, 5, 0), Quaternion.identity)).GetComponent<JumperPart>();
		part.ChangeMode(JumperPart.WORM);
		Assert.InRange(part.GetComponent<Sprite>().tile, 6, 7);
		Engine.StepSeconds(0.2f);
		Assert.True(part.transform.position.y > 5.5f);
		Engine.StepSeconds(1.9f);
		// The == null test is true for a destroyed Unity object, so this checks that the debris
		// removed itself within about 2.1 seconds.
		Assert.True(part == null);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Moves the simulated mouse to a world point seen through the shared cam, sets button 0, and
	/// advances one frame, so each call is a single frame of input.
	/// </summary>
	static void Mouse(Vector3 world, bool down)
	{
		Input.mousePosition = cam.WorldToScreenPoint(world);
		Input.SetMouseButton(0, down);
		Engine.Step();
	}

	[Fact]
	public void ADraggedObjectFollowsTheMouseAndSpringsBack()
	{
		World();
		// Eleven frames move the held mouse from the origin to (1.5, 0.5), starting on the dragger
		// at zero, and the object tracks the mouse exactly.
		for (int i = 0; i <= 10; i++) Mouse(new Vector3(0.15f * i, 0.05f * i, 0), true);
		Assert.True(drag.dragged);
		Assert.Equal(new Vector3(1.5f, 0.5f, 0), drag.transform.position);
		Mouse(new Vector3(1.5f, 0.5f, 0), false);
		// After release, rubberband mode should pull the object back to within 0.05 of the origin
		// in one second.
		Engine.StepSeconds(1);
		Assert.True(drag.transform.position.magnitude < 0.05f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AClickBesideTheObjectDragsNothingAndAStoppedPlatformStays()
	{
		World();
		// With moving off, the platform must stay at its build position (-20, 0, 0) over all
		// eleven frames.
		mover.moving = false;
		// The path starts at x = 3, away from the dragger at the origin, so holding the button
		// there must not begin a drag.
		for (int i = 0; i <= 10; i++) Mouse(new Vector3(3 + 0.15f * i, 0, 0), true);
		Assert.False(drag.dragged);
		Assert.Equal(Vector3.zero, drag.transform.position);
		Assert.Equal(new Vector3(-20, 0, 0), mover.transform.position);
	}

	[Fact]
	public void CamerasFollowThePlayerAndAnOverrideZonePinsThemWithItsMusic()
	{
		CharController p = ZoneTests.Level();
		Camera main = Camera.main;
		AudioSource music = GameObject.Find("_HUD").GetComponent<AudioSource>();
		AudioClip levelMusic = music.clip = new AudioClip();
		// A box 4 wide centred at x = 16 spans x 14 to 18; the player runs right until x > 14 and
		// enters it.
		CameraOverride zone = ZoneTests.Zone<CameraOverride>(new Vector3(16, 2, 0), new Vector3(4, 4, 2));
		zone.cameraPosition = new Vector3(16, 3, -12);
		zone.overrideMusic = new AudioClip();
		// A damping of 1000 is meant to make the main camera reach the pinned position quickly.
		zone.movementDamping = 1000;
		Camera side = null;
		Engine.Build(() => {
			side = Thing<Camera>("SideCamera", new Vector3(0, 0, -10));
			side.orthographic = true;
			side.gameObject.AddComponent<KG_CamController_SideScroller>().target = p.transform;
		});
		Input.SetKey(KeyCode.RightArrow, true);
		Engine.StepSeconds(0.2f);
		// Both ease toward a point ahead of the running player.
		Assert.True(main.transform.position.x > 0.5f && main.transform.position.x < p.transform.position.x + 3);
		Assert.True(main.transform.position.z < -10);
		Assert.True(side.transform.position.x > p.transform.position.x);
		Assert.True(ZoneTests.StepUntil(() => p.transform.position.x > 14));
		// While running, the side-scrolling camera should lead the player by between 4 and 7
		// units.
		Assert.InRange(side.transform.position.x - p.transform.position.x, 4, 7);
		Assert.True(ZoneTests.StepUntil(() => music.clip == zone.overrideMusic));
		Assert.Equal(new Vector3(16, 3, -12), p.overrideCameraPosition);
		Assert.True(main.transform.position.x > 14 && main.transform.position.y > 2.5f);
		// Out and back in before the level music returned, then out again: the level music returns.
		Assert.True(ZoneTests.StepUntil(() => !zone.playerInside));
		// Putting the player back inside the zone just after leaving must keep the override music
		// rather than switch back to the level track.
		p.transform.position = new Vector3(16, 1, 0);
		Engine.Step(2);
		Assert.True(zone.playerInside && music.clip == zone.overrideMusic);
		Assert.True(ZoneTests.StepUntil(() => music.clip == levelMusic));
		Assert.Equal(Vector3.zero, p.overrideCameraPosition);
		// The level music returns, and the volume then has to climb back to exactly 1.
		Assert.True(ZoneTests.StepUntil(() => music.volume == 1));
		Input.SetKey(KeyCode.RightArrow, false);
		Engine.StepSeconds(3);
		// The precision argument 1 compares to one decimal place, so once the player stops, both
		// cameras settle over the player's x.
		Assert.Equal(p.transform.position.x, main.transform.position.x, 1);
		Assert.Equal(-10, main.transform.position.z, 1);
		Assert.Equal(p.transform.position.x, side.transform.position.x, 1);
		p.kill(true);
		Engine.StepSeconds(1);
		// After the kill, the side camera should end up more than 5 units behind the player's x.
		Assert.True(side.transform.position.x < p.transform.position.x - 5);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void APausedOrTargetlessCameraStaysAndAnOffZoneNeitherPinsNorPlays()
	{
		CharController p = ZoneTests.Level();
		AudioSource music = GameObject.Find("_HUD").GetComponent<AudioSource>();
		CameraOverride zone = ZoneTests.Zone<CameraOverride>(new Vector3(4, 2, 0), new Vector3(4, 4, 2));
		zone.cameraPosition = new Vector3(4, 3, -12);
		zone.overrideMusic = new AudioClip();
		// With doOverride off, the zone must neither set the player's override camera position nor
		// play its clip.
		zone.doOverride = false;
		Camera side = null;
		Engine.Build(() => {
			side = Thing<Camera>("SideCamera", new Vector3(0, 0, -10));
			side.orthographic = true;
			// The side camera targets the ground instead of the player, and the test expects it to
			// stay at its start position.
			side.gameObject.AddComponent<KG_CamController_SideScroller>().target = GameObject.Find("Ground").transform;
		});
		Input.SetKey(KeyCode.RightArrow, true);
		Engine.StepSeconds(0.6f);
		Assert.Equal(Vector3.zero, p.overrideCameraPosition);
		Assert.NotSame(zone.overrideMusic, music.clip);
		Assert.Equal(new Vector3(0, 0, -10), side.transform.position);
		// Escape is held for a single frame and then released, and the main camera's position is
		// taken after that frame.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Input.SetKey(KeyCode.Escape, false);
		Transform main = GameObject.Find("_Main Camera").transform;
		Vector3 at = main.position;
		Engine.StepSeconds(0.5f);
		Assert.True(PauseScreen.paused);
		Assert.Equal(at, main.position);
	}
}
