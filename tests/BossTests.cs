/*
 * Five boss components and an enemy Brain are run inside level 1, with character 1 picked by
 * Level(). Each test builds its boss inside Engine.Build, moves the player with keys or by placing
 * it, then steps the engine until a condition holds. The builders share parts: Zone gives the
 * trigger box whose CameraOverride reports the player inside, Zones gives the stomp MeshCollider
 * (with a KG_JJ_DamageZone under wide ones), and Prefabs gives part and explosion prefabs whose
 * clones are counted or found by name. Until and Stomp both budget 50 steps per second and return
 * a last check of their condition, so a test can assert the result.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The five bosses in a level (woken by their CameraOverride zone, stomped through their
/// EnemyDeathZone by the player's body in the physics) and an enemy's Brain.
/// </summary>
public class BossTests
{
	/// <summary>Level 1 with character 1 picked: the player is registered and takes input.</summary>
	static CharController Level()
	{
		Play.Start(1);
		Program.Click(GameObject.Find("Character1").GetComponent<Sprite>());
		// Seeds Unity's random generator so any random draws made after this point repeat on every
		// run.
		UnityEngine.Random.InitState(7);
		return Static.getInstance("player").GetComponent<CharController>();
	}

	static GameObject Obj(string name, Transform parent, Vector3 at, params Type[] components)
	{
		return Scenes.Obj(name, parent, at, components);
	}

	/// <summary>
	/// Adds each extra component type in the given order; an empty list adds none beyond the
	/// Sprite.
	/// </summary>
	static Sprite Spr(string name, Transform parent, Vector3 at, params Type[] more)
	{
		GameObject g = Obj(name, parent, at, typeof(Sprite));
		foreach (Type t in more) g.AddComponent(t);
		return g.GetComponent<Sprite>();
	}

	static Collider Box(string name, Transform parent, Vector3 at, Vector3 size, bool trigger)
	{
		BoxCollider b = Obj(name, parent, at, typeof(BoxCollider)).GetComponent<BoxCollider>();
		// A box with no parent stays on layer 0, where rays and masks of 1 see it, as floors and
		// walls need. A box under a boss goes on layer 2 (Ignore Raycast), like the boss zones.
		b.gameObject.layer = parent == null ? 0 : 2;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>The boss's zone: a trigger box with CameraOverride.</summary>
	static CameraOverride Zone(Vector3 at, Vector3 size)
	{
		return Box("BossZone", null, at, size, true).gameObject.AddComponent<CameraOverride>();
	}

	/// <summary>The stomp zone (a MeshCollider with EnemyDeathZone) and the damage zone under it, on the Ignore Raycast layer
	/// (the bosses' own rays pass them).</summary>
	static MeshCollider Zones(Transform boss, Vector3 top, Vector3 size)
	{
		GameObject d = Obj("DeathZone", boss, top, typeof(MeshFilter), typeof(MeshCollider), typeof(EnemyDeathZone));
		d.layer = 2;
		Vector3[] corners = new Vector3[8];
		// Each corner index takes its sign per axis from its bits: bit 0 for x, bit 1 for y, bit 2
		// for z. For example, c = 5 (binary 101) gives (+0.5, -0.5, +0.5) scaled by size.
		for (int c = 0; c < 8; c++) corners[c] = Vector3.Scale(size, new Vector3((c & 1) - 0.5f, (c >> 1 & 1) - 0.5f, (c >> 2) - 0.5f));
		// Thirty-six indices make twelve triangles, two per face. They close the box so the
		// MeshCollider has a solid shape of the given size, centred on top.
		d.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = corners, triangles = new[] { 0, 2, 1, 2, 3, 1, 4, 5, 6, 6, 5, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7 } };
		// Only zones wider than 1.5 get a damage zone: the Jumper's (2), the flyers' and
		// Dunkwart's (3), but not the worm parts' (1). It is centred 0.8 below the stomp zone's
		// bottom edge, so with its 1.4 height a 0.1 gap is left between them.
		if (size.x > 1.5f)
			Box("DamageZone", boss, top - new Vector3(0, size.y / 2 + 0.8f, 0), new Vector3(size.x, 1.4f, 2), true).gameObject.AddComponent<KG_JJ_DamageZone>();
		return d.GetComponent<MeshCollider>();
	}

	static void Prefabs(out GameObject part, out GameObject explosion)
	{
		// Part clones carry JumperPart, which Debris counts. Explosion clones are found later by
		// the name "Explosion(Clone)".
		part = Engine.Prefab("Part", g => { g.AddComponent<Sprite>(); g.AddComponent<JumperPart>(); });
		explosion = Engine.Prefab("Explosion", g => { g.AddComponent<AudioSource>(); g.AddComponent<ParticleSystem>(); });
	}

	static int Debris()
	{
		// Counts every live JumperPart. Debris piles up across stomps, so callers compare with >=
		// rather than ==.
		return UnityEngine.Object.FindObjectsOfType(typeof(JumperPart)).Length;
	}

	static bool Until(Func<bool> done, float seconds)
	{
		// Steps at most seconds × 50 times, stopping as soon as done() holds; for 2 seconds that
		// is up to 100 steps. done() is evaluated again after the loop, so it must give the same
		// answer when called twice, as the running maximum in the Jumper test does.
		for (int i = 0; i < seconds * 50 && !done(); i++) Engine.Step();
		return done();
	}

	/// <summary>Puts the player just above the stomp zone (as a scene would) every half second until hit() holds; gravity does the rest.</summary>
	static bool Stomp(CharController p, Collider zone, Func<bool> hit, float seconds = 6)
	{
		for (int i = 0; i < seconds * 50 && !hit(); i++) {
			// Every 25th step (half a second) the player is put back, but only while the zone is
			// enabled and its bottom is above 0.2. A boss that has switched its zone off or sunk
			// below the floor is simply waited for.
			if (i % 25 == 0 && zone.enabled && zone.bounds.min.y > 0.2f) {
				p.transform.position = new Vector3(zone.bounds.center.x, zone.bounds.max.y + 0.85f, 0);
				// Zeroing the velocity makes each drop start from rest, 0.85 above the zone's top.
				p.rigidbody.velocity = Vector3.zero;
			}
			Engine.Step();
		}
		return hit();
	}

	static JumperBoss Jumper(out CameraOverride zone, out MeshCollider death)
	{
		JumperBoss boss = null;
		CameraOverride z = null;
		MeshCollider d = null;
		// Results go out through locals, because C# lambdas cannot capture out parameters.
		Engine.Build(() => {
			// The zone spans x 11 to 25 around the boss at x 18.
			z = Zone(new Vector3(18, 4, 0), new Vector3(14, 12, 10));
			GameObject b = Obj("JumperBoss", null, new Vector3(18, 1.7f, 0), typeof(AudioSource));
			d = Zones(b.transform, new Vector3(0, 0.5f, 0), new Vector3(2, 0.6f, 1));
			boss = b.AddComponent<JumperBoss>();
			boss.foot = Spr("foot", b.transform, new Vector3(0, -1, 0));
			boss.head = Spr("head", b.transform, new Vector3(0, 0, -0.1f));
			// A layer mask of 1 selects only layer 0, so the boss's own zones on layer 2 are left
			// out.
			boss.colliderMask = 1;
			boss.cameraOverride = z;
			Prefabs(out boss.partPrefab, out boss.explosionPrefab);
			boss.reward = Engine.Prefab("Reward", g => g.AddComponent<Sprite>());
		});
		zone = z;
		death = d;
		return boss;
	}

	[Fact]
	public void JumperWakesJumpsIsStompedResetsDiesAndLeavesItsReward()
	{
		CharController p = Level();
		CameraOverride zone;
		MeshCollider death;
		JumperBoss boss = Jumper(out zone, out death);
		// Holding right walks the player in from the level start until the zone reports it inside.
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.True(Until(() => zone.playerInside, 2));
		Input.SetKey(KeyCode.RightArrow, false);
		float top = 0;
		// top keeps the highest y seen. The wait ends once the boss has gone above 5 and come back
		// below its starting 1.7, which is one full jump.
		Assert.True(Until(() => (top = Mathf.Max(top, boss.transform.position.y)) > 5 && boss.transform.position.y < 1.71f, 4));
		Assert.True(boss.transform.position.x < 16);
		// The first stomp takes health from 3 to 2.
		Assert.True(Stomp(p, death, () => boss.health == 2));
		// The CharController records a bounce of 6 at once. One step later the rigidbody is moving
		// up faster than 5.
		Assert.Equal(6, p.velocity.y);
		Assert.True(Debris() >= 5);
		// The stomp zone is switched off straight after a hit.
		Assert.False(death.enabled);
		Engine.Step();
		Assert.True(p.rigidbody.velocity.y > 5);
		// x 0 lies outside the zone, so the player leaves and returns. The boss resets to health 3
		// at x 18.
		p.transform.position = new Vector3(0, 1, 0);
		Engine.Step(10);
		Assert.False(zone.playerInside);
		p.transform.position = new Vector3(12, 1, 0);
		Engine.Step(5);
		Assert.Equal(3, boss.health);
		Assert.Equal(18, boss.transform.position.x);
		// Stomp evaluates the lambda before h changes, so each wait reads its own target: 2, then
		// 1, then 0.
		for (int h = 2; h >= 0; h--)
			Assert.True(Stomp(p, death, () => boss.health == h));
		// On death an explosion clone appears. Within four seconds the boss object is destroyed
		// (Unity then compares it equal to null) and a Reward clone is left behind.
		Assert.True(Until(() => GameObject.Find("Explosion(Clone)") != null, 1));
		Assert.True(Until(() => boss == null, 4));
		Assert.NotNull(GameObject.Find("Reward(Clone)"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WormDrillsInArcsNeedsAllFivePartsBrokenAndResetsWhenLeft()
	{
		CharController p = Level();
		WormBoss worm = null;
		CameraOverride zone = null;
		GameObject wall = null;
		Engine.Build(() => {
			// The zone spans x 5 to 35, and the wall at x 30 stands inside it.
			zone = Zone(new Vector3(20, 3, 0), new Vector3(30, 20, 10));
			wall = Obj("Wall", null, new Vector3(30, 1, 0), typeof(BoxCollider));
			// The worm starts at local zero under a parent at y -83, deep below the floor. The
			// waits below watch its parts come up from there.
			GameObject w = Obj("WormBoss", Obj("Layer", null, new Vector3(26, -83, 0)).transform, Vector3.zero, typeof(AudioSource));
			worm = w.AddComponent<WormBoss>();
			worm.head = Spr("head", w.transform, Vector3.zero);
			worm.frontDrill = Spr("frontDrill", w.transform, Vector3.zero, typeof(AudioSource));
			worm.backDrill = Spr("backDrill", w.transform, Vector3.zero);
			Sprite[] parts = new Sprite[5];
			for (int i = 0; i < 5; i++)
				Zones((parts[i] = Spr("part" + (i + 1), w.transform, Vector3.zero)).transform, Vector3.zero, new Vector3(1, 0.5f, 1));
			worm.part1 = parts[0]; worm.part2 = parts[1]; worm.part3 = parts[2]; worm.part4 = parts[3]; worm.part5 = parts[4];
			worm.particleSign = Obj("particleSign", null, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			worm.particleSystem = Obj("dirt", null, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			worm.particleMask = 1;
			worm.cameraOverride = zone;
			// removeLayer is the wall, which is expected to be destroyed once all five parts are
			// broken.
			worm.removeLayer = wall;
			GameObject explosion;
			Prefabs(out worm.partPrefab, out explosion);
		});
		Sprite[] all = { worm.part1, worm.part2, worm.part3, worm.part4, worm.part5 };
		// x 8 puts the player inside the zone, which wakes the worm.
		p.transform.position = new Vector3(8, 1, 0);
		// One arc: part3 rises above y 1, then goes back below -1.
		Assert.True(Until(() => worm.part3.transform.position.y > 1, 10));
		Assert.True(Until(() => worm.part3.transform.position.y < -1, 10));
		// Underground the drill loop plays on, not started anew each tick; muted it is silent.
		AudioSource drill = worm.frontDrill.GetComponent<AudioSource>();
		Assert.True(Until(() => worm.particleSign.enableEmission, 10));
		// Five steps are 0.1 s, so a drill time above 0.08 shows the clip has run on through them.
		Engine.Step(5);
		Assert.True(worm.particleSign.enableEmission && drill.isPlaying && drill.time > 0.08f);
		SaveManager.soundMuted = true;
		Engine.Step();
		Assert.Equal(0, drill.volume);
		// After one full off-and-on cycle of particleSign while muted, the drill is not playing at
		// all.
		Assert.True(Until(() => !worm.particleSign.enableEmission, 10));
		Assert.True(Until(() => worm.particleSign.enableEmission, 10));
		Assert.False(drill.isPlaying);
		// In this test, tile 5 counts as broken. The budget is 20 seconds because Stomp only drops
		// the player while the part is above y 0.2.
		Assert.True(Stomp(p, worm.part1.GetComponentInChildren<MeshCollider>(), () => worm.part1.tile == 5, 20));
		// The worm gives a bounce of 8.7, against the Jumper's 6.
		Assert.Equal(8.7f, p.velocity.y);
		Assert.True(Debris() >= 10);
		// x -5 is left of the zone. Leaving resets the broken part to tile 4 and enables its
		// EnemyDeathZone again.
		p.transform.position = new Vector3(-5, 1, 0);
		Engine.Step(5);
		Assert.Equal(4, worm.part1.tile);
		Assert.True(worm.part1.GetComponentInChildren<EnemyDeathZone>().enabled);
		p.transform.position = new Vector3(8, 1, 0);
		Assert.True(Until(() => worm.part1.transform.position.z < 1, 20));	// back in, at the next arc
		// All five parts must reach tile 5, including part1 again after its reset.
		foreach (Sprite part in all)
			Assert.True(Stomp(p, part.GetComponentInChildren<MeshCollider>(), () => part.tile == 5, 30));
		Assert.True(Until(() => wall == null, 40));
		// With every part broken, the wall is destroyed and the worm is moved up to y 10000.
		Assert.True(Until(() => worm.transform.position.y == 10000, 20));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BrainTicksItsTreeEvery50MsUnderItsEnemyButNotWhilePaused()
	{
		Level();
		Brain brain = null;
		// The Brain is a child of an object carrying EnemyNPC. The root node is expected to pick
		// up that parent's EnemyNPC.
		Engine.Build(() => brain = Obj("Brain", Obj("Enemy", null, new Vector3(5, 1, 0), typeof(EnemyNPC)).transform, Vector3.zero, typeof(Brain)).GetComponent<Brain>());
		Engine.StepSeconds(1);
		Assert.Same(brain.transform.parent.GetComponent<EnemyNPC>(), brain.rootAINode.npc);
		Assert.True(brain.rootAINode.awake);
		// One simulated second adds up to between 900 and 1000. 1000 would be twenty 50 ms ticks;
		// the lower bound allows for ticks that had not started yet.
		Assert.InRange(brain.rootAINode.time, 900, 1000);
		// A one-step Escape press pauses the game. A further second then leaves time unchanged.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Input.SetKey(KeyCode.Escape, false);
		int time = brain.rootAINode.time;
		Engine.StepSeconds(1);
		Assert.True(PauseScreen.paused);
		Assert.Equal(time, brain.rootAINode.time);
	}

	/// <summary>A flying boss (Airship or VanIce): hull, engine, gun with its beam (a damage zone; VanIce's
	/// beam lies along the gun's -y, turned -90 degrees), sparks.</summary>
	static T Flyer<T>(Vector3 at, CameraOverride zone, float beamAngle, out MeshCollider death) where T : MonoBehaviour
	{
		T boss = null;
		MeshCollider d = null;
		Engine.Build(() => {
			// The object is named after the boss type, for example "AirshipBoss".
			GameObject a = Obj(typeof(T).Name, null, at, typeof(AudioSource));
			// The stomp zone is 3 wide, so Zones also hangs a damage zone under it.
			d = Zones(a.transform, new Vector3(0, 0.8f, 0), new Vector3(3, 0.6f, 1));
			boss = a.AddComponent<T>();
			Sprite gun = Spr("gun", a.transform, new Vector3(-1, -0.5f, 0));
			GameObject beam = Spr("laserBeam", gun.transform, Vector3.zero, typeof(BoxCollider), typeof(KG_JJ_DamageZone)).gameObject;
			beam.layer = 2;
			beam.GetComponent<BoxCollider>().isTrigger = true;
			// beamAngle turns the beam about z: 0 for the Airship, -90 for VanIce.
			beam.transform.localRotation = Quaternion.AngleAxis(beamAngle, new Vector3(0, 0, 1));
			foreach (string f in new[] { "body", "engine", "connector" })
				if (typeof(T).GetField(f) != null) typeof(T).GetField(f).SetValue(boss, typeof(T).GetField(f).FieldType == typeof(Sprite) ? (object)Spr(f, a.transform, new Vector3(0.5f, 0, 0)) : Spr(f, a.transform, new Vector3(0.5f, 0, 0)).gameObject);
			// These fields are required: GetField returns null for a missing name, so SetValue
			// would throw a NullReferenceException here.
			typeof(T).GetField("gun").SetValue(boss, gun);
			typeof(T).GetField("laserBeam").SetValue(boss, beam);
			typeof(T).GetField("particleSystem").SetValue(boss, Obj("sparks", null, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
			typeof(T).GetField("cameraOverride").SetValue(boss, zone);
			GameObject part, explosion;
			Prefabs(out part, out explosion);
			typeof(T).GetField("partPrefab").SetValue(boss, part);
			typeof(T).GetField("explosionPrefab").SetValue(boss, explosion);
		});
		death = d;
		return boss;
	}

	/// <summary>Waits for the beam to reach what it hits (sparks on), then stomps the boss three times and waits for the end screen.</summary>
	static void LaserStompsAndEndScreen(CharController p, MeshCollider death, ParticleSystem sparks, Func<int> health, float floorTop)
	{
		Vector3 start = p.transform.position;
		// Sparks count only once they have also left the origin, where they were created.
		Assert.True(Until(() => sparks.enableEmission && sparks.transform.position != Vector3.zero, 30));
		// The sparks sit on the floor's top, to two decimals. That is 19 for the Airship's floor
		// (centre 18, height 2) and 26 for VanIce's (centre 25).
		Assert.Equal(floorTop, sparks.transform.position.y, 2);
		// Two stomps take health to 2 and then 1.
		for (int h = 2; h >= 1; h--)
			Assert.True(Stomp(p, death, () => health() == h));
		// The last stomp lands while the beam hits the floor: its sparks stop with the crash.
		p.transform.position = start;
		// Waits until the beam fires, the zone is armed and the player is alive. The sparks must
		// also be more than 1 in x from the player's starting spot, so the beam is striking the
		// floor away from the player.
		Assert.True(Until(() => sparks.enableEmission && death.enabled && !p.isDead && Mathf.Abs(sparks.transform.position.x - start.x) > 1, 30));
		// This last stomp is a single drop at a downward speed of 10 with only one second to land,
		// unlike Stomp's repeated drops from rest.
		p.transform.position = new Vector3(death.bounds.center.x, death.bounds.max.y + 0.85f, 0);
		p.rigidbody.velocity = new Vector3(0, -10, 0);
		Assert.True(Until(() => health() == 0, 1));
		Assert.True(Until(() => GameObject.Find("Explosion(Clone)") != null, 5));
		Assert.False(sparks.enableEmission);
		// Within five seconds "EndScreen" appears in the shown list, and the game is paused behind
		// it.
		Assert.True(Until(() => Program.Shown().Contains("EndScreen"), 5));
		Assert.True(PauseScreen.paused);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AirshipSweepsItsLaserAndShowsTheEndScreenAfterItsLastHit()
	{
		CharController p = Level();
		MeshCollider death;
		CameraOverride zone = null;
				Engine.Build(() => {
			// The zone spans x -29 to 1. The solid floor's top is at y 19, centre 18 plus half its
			// height of 2.
			zone = Zone(new Vector3(-14, 26, 0), new Vector3(30, 20, 10));
			Box("Floor", null, new Vector3(-14, 18, 0), new Vector3(30, 2, 4), false);
		});
		AirshipBoss ship = Flyer<AirshipBoss>(new Vector3(-4, 28.2f, 0), zone, 0, out death);
		// The player starts just above the floor, left of the ship at x -4.
		p.transform.position = new Vector3(-20, 20, 0);
		LaserStompsAndEndScreen(p, death, ship.particleSystem, () => ship.health, 19);
		Assert.True(ship == null);
	}

	[Fact]
	public void VanIceSweepsItsLaserAndShowsTheEndScreenAfterItsLastHit()
	{
		CharController p = Level();
		MeshCollider death;
		CameraOverride zone = null;
				Engine.Build(() => {
			// The zone spans x 30 to 70. The floor's top is at y 26, and the player starts just
			// above it at x 50.
			zone = Zone(new Vector3(50, 34, 0), new Vector3(40, 26, 10));
			Box("Floor", null, new Vector3(52, 25, 0), new Vector3(40, 2, 4), false);
		});
		VanIceBoss boss = Flyer<VanIceBoss>(new Vector3(60, 40, 0), zone, -90, out death);
		p.transform.position = new Vector3(50, 27, 0);
		LaserStompsAndEndScreen(p, death, boss.particleSystem, () => boss.health, 26);
	}

	static DunkwartBoss Dunkwart(out MeshCollider death, out GameObject wall)
	{
		DunkwartBoss boss = null;
		MeshCollider d = null;
		GameObject w = null;
		Engine.Build(() => {
			// The zone spans x 20 to 40. The solid wall stands at its right edge.
			CameraOverride zone = Zone(new Vector3(30, 5, 0), new Vector3(20, 14, 10));
			w = Box("Wall", null, new Vector3(40, 3, 0), new Vector3(1, 6, 4), false).gameObject;
			GameObject g = Obj("DunkwartBoss", null, new Vector3(32, 4, 0), typeof(AudioSource));
			// The stomp zone sits 1.5 above the boss's origin and is 3 wide, so it gets a damage
			// zone too.
			d = Zones(g.transform, new Vector3(0, 1.5f, 0), new Vector3(3, 0.6f, 1));
			boss = g.AddComponent<DunkwartBoss>();
			boss.body = Spr("body", g.transform, Vector3.zero);
			// The connector and the laser hang off the body, and the beam off the laser, so
			// turning the body carries them all.
			boss.connector = Spr("connector", boss.body.transform, Vector3.zero);
			boss.dunkwart = Spr("dunkwart", g.transform, new Vector3(0, 1, 0));
			boss.laser = Spr("laser", boss.body.transform, new Vector3(-2, 0, 0));
			boss.laserBeam = Spr("laserBeam", boss.laser.transform, Vector3.zero, typeof(BoxCollider), typeof(KG_JJ_DamageZone)).gameObject;
			boss.laserBeam.layer = 2;
			boss.laserBeam.GetComponent<BoxCollider>().isTrigger = true;
			boss.particleSystem = Obj("sparks", null, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			boss.cameraOverride = zone;
			boss.removeLayer = w;
			Prefabs(out boss.partPrefab, out boss.explosionPrefab);
		});
		death = d;
		wall = w;
		return boss;
	}

	[Fact]
	public void DunkwartFiresAtThePlayerAndOpensTheWayWhenDead()
	{
		CharController p = Level();
		MeshCollider death;
		GameObject wall;
		DunkwartBoss boss = Dunkwart(out death, out wall);
		p.transform.position = new Vector3(25, 1, 0);
		Assert.True(Until(() => boss.particleSystem.enableEmission, 10));
		// The beam turns toward the player and ends on the first collider it meets: the player's body.
		Assert.Equal(25.5f, boss.particleSystem.transform.position.x, 2);
		for (int h = 2; h >= 0; h--)
			Assert.True(Stomp(p, death, () => boss.health == h));
		Assert.True(Until(() => GameObject.Find("Explosion(Clone)") != null, 1));
		// Both the boss and its removeLayer wall are destroyed.
		Assert.True(Until(() => boss == null && wall == null, 4));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ASecondStompWhileInvincibleCostsNoHealth()
	{
		CharController p = Level();
		MeshCollider death;
		GameObject wall;
		DunkwartBoss boss = Dunkwart(out death, out wall);
		p.transform.position = new Vector3(25, 1, 0);
		Assert.True(Stomp(p, death, () => boss.health == 2));
		// 0.3 s after the hit the stomp zone is still off.
		Engine.StepSeconds(0.3f);
		Assert.False(death.enabled);
		// A player dropped straight onto it during that time costs no health over a whole second.
		p.transform.position = new Vector3(death.bounds.center.x, death.bounds.max.y + 0.85f, 0);
		p.rigidbody.velocity = Vector3.zero;
		Engine.StepSeconds(1f);
		Assert.Equal(2, boss.health);
		// Once the zone is armed again, a normal stomp still counts and takes health to 1.
		Assert.True(Stomp(p, death, () => boss.health == 1));
	}
}
