/*
 * Builds the main-menu and level scenes in code and registers them with Engine. Obj creates a
 * named object under a parent and fills each component it adds. Fill in turn uses Obj to give
 * every empty Sprite or TextMesh field a child, so each screen gets the parts its script refers
 * to. Role, together with the role function a caller passes to Fill, picks the button class for
 * each child. Hidden screens are parked at z 600, while visible ones sit at z 50 or 100.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The two scenes of the start, built from the game's own classes as the scene files would hold
/// them (no art: sprites are blank). The tests build on them too.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("Level1", Level);
	}

	/// <summary>
	/// Each component is filled right after it is added, before the next type in the list is added.
	/// </summary>
	public static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = localPosition;
		foreach (Type t in components) {
			Fill(g.AddComponent(t));
		}
		return g;
	}

	/// <summary>
	/// Button classes for field names that say what they do; any other name gets a child with no
	/// button.
	/// </summary>
	static Type Role(string field)
	{
		return field == "backButton" ? typeof(BackButton) : field == "musicButton" ? typeof(MusicButton) : field == "soundButton" ? typeof(AudioButton) : null;
	}

	/// <summary>
	/// Gives a screen a child for each of its empty Sprite and TextMesh fields (a button where the
	/// name says so) and a material for each empty Material field.
	/// </summary>
	public static T Fill<T>(T c, Func<string, Type> role = null) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields()) {
			// Fields that already hold a value are left alone.
			if (f.GetValue(c) != null) continue;
			// A Material field gets an empty material named after the field. The next check then
			// skips it, since it is neither a Sprite nor a TextMesh.
			if (f.FieldType == typeof(Material)) f.SetValue(c, new Material((Shader)null) { name = f.Name });
			if (f.FieldType != typeof(Sprite) && f.FieldType != typeof(TextMesh)) continue;
			// The caller's role function is asked first, and Role is used only when it returns
			// null. For LevelSelection, "stage2_3" gets LevelSelectButton and "backButton" gets
			// BackButton from Role.
			Type r = (role == null ? null : role(f.Name)) ?? Role(f.Name);
			GameObject g = r == null ? Obj(f.Name, c.transform, Vector3.zero) : Obj(f.Name, c.transform, Vector3.zero, r);
			if (f.FieldType == typeof(TextMesh)) g.AddComponent<MeshRenderer>();
			Component s = g.AddComponent(f.FieldType);
			// Sprites start 175 wide; callers such as MainMenu resize some of them afterwards.
			if (s is Sprite) ((Sprite)s).width = 175;
			f.SetValue(c, s);
		}
		return c;
	}

	static Camera Cam(string name, Vector3 position, bool on)
	{
		Camera cam = Obj(name, null, position, typeof(Camera)).GetComponent<Camera>();
		cam.orthographic = true;
		// An orthographic size of half the screen height makes one world unit one pixel. The
		// division is integer division, so a height of 768 gives 384.
		cam.orthographicSize = Screen.height / 2;
		cam.enabled = on;
		// Camera.main returns an enabled camera with this tag, which Program.Click uses to find
		// screen points.
		cam.tag = "MainCamera";
		return cam;
	}

	static void Loading()
	{
		Fill(Obj("LoadingScreen", null, new Vector3(0, 0, 600)).AddComponent<LoadingScreen>());
	}

	public static void MainMenu()
	{
		Cam("GUI Camera", Vector3.zero, true).gameObject.AddComponent<GUICamera>();
		// Children named stageN get StageSelectButton and children named stageN_M get
		// LevelSelectButton; other names fall back to Role.
		LevelSelection map = Fill(Obj("LevelSelection", null, new Vector3(0, 0, 600)).AddComponent<LevelSelection>(), n => n.StartsWith("stage") ? n.Contains("_") ? typeof(LevelSelectButton) : typeof(StageSelectButton) : null);
		map.background = Obj("background", map.transform, Vector3.zero);
		map.unterwelt = Obj("unterwelt", map.transform, Vector3.zero, typeof(MeshRenderer));
		for (int s = 1; s <= 5; s++) {
			StageSelectButton stage = map.transform.Find("stage" + s).GetComponent<StageSelectButton>();
			stage.stage = s;
			// Stage buttons sit 280 apart, from x -420 for stage 1 to x 700 for stage 5. zoomTo
			// runs the other way, from 560 down to -560.
			stage.transform.localPosition = new Vector3(-700 + 280 * s, 0, -1);
			stage.zoomTo = new Vector3(840 - 280 * s, 0, 0);
			stage.GetComponent<Sprite>().width = 250;
			for (int l = 1; l <= 4; l++) {
				LevelSelectButton level = map.transform.Find("stage" + s + "_" + l).GetComponent<LevelSelectButton>();
				level.stage = s;
				level.level = l;
				// Levels are spread around their stage at x offsets -50, 50, 150 and 250. Odd
				// levels drop 60 units, and all sit at z -3, nearer the camera than their stage.
				level.transform.localPosition = stage.transform.localPosition + new Vector3(-150 + 100 * l, -60 * (l % 2), -2);
				level.GetComponent<Sprite>().width = 80;
			}
		}
		Type[] roles = { typeof(PlayButton), typeof(MoreGamesButton), typeof(AchievementsButton), typeof(OptionsButton), typeof(CheatButton) };
		// Picks the role class whose name is the field name with a capital first letter, so
		// playButton gets PlayButton. Names with no match give null, and Role decides for them.
		MainMenu menu = Fill(Obj("MainMenu", null, new Vector3(0, 0, 50), typeof(AudioSource)).AddComponent<MainMenu>(), n => Array.Find(roles, t => t.Name == char.ToUpper(n[0]) + n.Substring(1)));
		menu.cheatButton.gameObject.AddComponent<AudioSource>();
		menu.levelSelection = map;
		Fill(Obj("OptionsScreen", null, new Vector3(0, 0, 600), typeof(OptionsScreen)).GetComponent<OptionsScreen>());
		Obj("BigControlsButton", GameObject.Find("OptionsScreen").transform, new Vector3(0, 0, -11), typeof(BigControlsButton), typeof(Sprite));
		// x is the first letter's character code times 3, minus 300, so "de" sits at 0, "en" at 3
		// and "tr" at 48.
		foreach (string language in new[] { "de", "en", "tr" })
			Obj("Language " + language, GameObject.Find("OptionsScreen").transform, new Vector3(language[0] * 3 - 300, -200, -11), typeof(LanguageButton), typeof(Sprite)).GetComponent<LanguageButton>().language = language;
		// Only the six-letter names world1 to world9 become tabs; worldAll is excluded by name.
		HighscoreScreen records = Fill(Obj("HighscoreScreen", null, new Vector3(0, 0, 600)).AddComponent<HighscoreScreen>(), n => n.Length == 6 && n.StartsWith("world") && n != "worldAll" ? typeof(HighscoreStageSelectButton) : null);
		for (int s = 1; s <= 5; s++) {
			Transform tab = records.transform.Find("world" + s);
			tab.GetComponent<HighscoreStageSelectButton>().stage = s;
			// Tabs sit at x -400 to 400, 200 apart, at y 300.
			tab.localPosition = new Vector3(-600 + 200 * s, 300, -11);
		}
		Loading();
	}

	/// <summary>
	/// A level: the player on a long floor with three bananas ahead, the HUD, cameras and screens.
	/// </summary>
	public static void Level()
	{
		Cam("GUI Camera", Vector3.zero, true).gameObject.AddComponent<GUICamera>();
		CharController player = Player(new Vector3(0, 1, 0));
		// The game cameras start off and the GUI camera on, the state
		// EndScreen.SetGameCameras(false) leaves; SetGameCameras(true) turns them on.
		Cam("_Main Camera", new Vector3(0, 1, -10), false).gameObject.AddComponent<CameraController>().charController = player;
		Camera hud = Cam("_HUD", new Vector3(10000, 0, -10), false);
		// Untagged, so Camera.main never returns the HUD camera.
		hud.tag = "Untagged";
		hud.gameObject.AddComponent<AudioSource>();
		hud.gameObject.AddComponent<HUD_Handler>();
		Transform[] buttons = new Transform[5];
		for (int i = 0; i < 5; i++) {
			// Indices 0 to 3 are the left, right, jump and special touch buttons, in the order the
			// player's fields take them below; index 4 is the pause button.
			buttons[i] = Obj(i == 4 ? "PauseButton" : "TouchButton" + i, hud.transform, Vector3.zero, typeof(Sprite), typeof(BoxCollider), typeof(HUD_Element), i == 4 ? typeof(PauseButton) : typeof(TouchButton)).transform;
			HUD_Element e = buttons[i].GetComponent<HUD_Element>();
			e.HUDCamera = hud.transform;
			e.center = false;
			e.bottomLeft = i < 2;
			e.bottomRight = i == 2 || i == 3;
			e.topRight = i == 4;
			// Buttons 0 and 1 anchor bottom left, 2 and 3 bottom right, and 4 top right; button 1
			// is offset by 0.5 and button 3 by -0.5.
			e.xOffset = i == 1 ? 0.5f : i == 3 ? -0.5f : 0;
		}
		player.touchBtnLeft = buttons[0];
		player.touchBtnRight = buttons[1];
		// The jump button is shared with the power-up handler.
		player.touchBtnJump = player.GetComponent<KG_JJ_PowerUpHandler>().touchBtnJump = buttons[2];
		player.touchBtnSpecial = buttons[3];
		// The caller's role is asked first, so backButton becomes BackToMainMenu here instead of
		// Role's BackButton.
		CharacterSelection selection = Fill(Obj("CharacterSelection", null, new Vector3(0, 0, 600)).AddComponent<CharacterSelection>(), n => n == "backButton" ? typeof(BackToMainMenu) : null);
		for (int c = 1; c <= 2; c++)
			Obj("Character" + c, selection.transform, new Vector3(c * 400 - 600, 0, -11), typeof(CharacterSelectionButton), typeof(Sprite)).GetComponent<CharacterSelectionButton>().character = c;
		PauseScreen pause = Fill(Obj("PauseScreen", null, new Vector3(0, 0, 600)).AddComponent<PauseScreen>());
		Obj("ResumeButton", pause.transform, new Vector3(0, 0, -11), typeof(ResumeButton), typeof(Sprite));
		Obj("BackToMainMenu", pause.transform, new Vector3(0, -300, -11), typeof(BackToMainMenu), typeof(Sprite));
		// Hidden at y -20000 until EndScreen.Show moves it to (0, 0, 100).
		GameObject end = Obj("EndScreen", null, new Vector3(0, -20000, 600), typeof(EndScreen));
		Obj("PlayNextLevelButton", end.transform, new Vector3(200, 0, -11), typeof(PlayNextLevelButton), typeof(Sprite));
		Obj("BackToMainMenu", end.transform, new Vector3(-200, 0, -11), typeof(BackToMainMenu), typeof(Sprite));
		Loading();
		Obj("Level", null, Vector3.zero, typeof(Level));
		// A box 60 wide centred at x 20 spans x -10 to 50, with its top at y 0, just under the
		// player's start.
		Obj("Ground", null, new Vector3(20, -1, 0), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(60, 2, 4);
		for (int i = 1; i <= 3; i++)
			Pickup(new Vector3(3 * i, 0.5f, 0)).banana = true;
	}

	public static KG_JJ_PickUp Pickup(Vector3 at)
	{
		GameObject item = Obj("PickUp", null, at);
		Obj("Sprite", item.transform, Vector3.zero, typeof(Sprite), typeof(ParticleSystem));
		GameObject zone = Obj("Zone", item.transform, Vector3.zero, typeof(BoxCollider), typeof(AudioSource), typeof(KG_JJ_PickUp));
		// The Zone is a trigger, so the player passes through it instead of being blocked.
		zone.GetComponent<BoxCollider>().isTrigger = true;
		return zone.GetComponent<KG_JJ_PickUp>();
	}

	static SpriteSheet Sheet(string name)
	{
		// Parked at y -1000; the 64x64 texture cut 4 by 4 gives tiles of 16 pixels.
		SpriteSheet sheet = Obj(name, null, new Vector3(0, -1000, 0), typeof(SpriteSheet), typeof(SpriteSheetAnimator)).GetComponent<SpriteSheet>();
		sheet.texture = new Texture2D(64, 64);
		sheet.columns = sheet.rows = 4;
		// Each animation shows tiles 0 and 1. Death and special play once and hold their last
		// tile; the others loop.
		foreach (string a in new[] { "walk", "idle", "jump", "slide", "special", "death", "respawn", "jumppad" })
			sheet.GetComponent<SpriteSheetAnimator>().animations.Add(new SpriteSheetAnimator.Animation { name = a, tiles = new[] { 0, 1 }, loop = a != "death" && a != "special" });
		return sheet;
	}

	/// <summary>
	/// The player: body, sprite, the child that pickups and zones see (tagged Player), handlers and
	/// the twelve sprite sheets.
	/// </summary>
	public static CharController Player(Vector3 at)
	{
		GameObject p = Obj("#Player", null, at, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(ParticleSystem));
		p.layer = 8;
		p.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		// 0.8 wide and 1.6 tall: Ground casts from 0.35 either side of the centre, reaching 0.9
		// down, which is 0.1 below the box.
		p.GetComponent<BoxCollider>().size = new Vector3(0.8f, 1.6f, 1);
		Obj("Sprite", p.transform, Vector3.zero, typeof(Sprite), typeof(SpriteAnimator));
		GameObject body = Obj("Body", p.transform, Vector3.zero, typeof(BoxCollider));
		body.tag = "Player";
		body.layer = 8;
		body.GetComponent<BoxCollider>().isTrigger = true;
		ItemCounterSCR counter = body.AddComponent<ItemCounterSCR>();
		counter.BananaCount = Obj("BananaCount", body.transform, Vector3.zero, typeof(TextMesh)).transform;
		counter.CoinCount = Obj("CoinCount", body.transform, Vector3.zero, typeof(TextMesh)).transform;
		CharController c = p.AddComponent<CharController>();
		// Every public SpriteSheet field whose name starts with kumba or kiba gets its own blank
		// sheet.
		foreach (FieldInfo f in typeof(KG_2DCharController).GetFields())
			if (f.FieldType == typeof(SpriteSheet) && (f.Name.StartsWith("kumba") || f.Name.StartsWith("kiba")))
				f.SetValue(c, Sheet(f.Name));
		KG_JJ_PowerUpHandler power = p.AddComponent<KG_JJ_PowerUpHandler>();
		power.spriteSheet = Sheet("coconutSheet");
		power.coconut = Engine.Prefab("Coconut", g => {
			g.AddComponent<Sprite>();
			g.AddComponent<Rigidbody>();
		}).transform;
		power.bubble = Engine.Prefab("Bubble", g => {
			g.AddComponent<Sprite>();
			g.AddComponent<KG_JJ_BubbleScript>();
		}).transform;
		p.AddComponent<KG_JJ_PlayerAnimationsHandler>();
		return c;
	}
}
