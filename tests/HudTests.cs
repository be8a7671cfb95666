/*
 * Runs level 1 with character 1 and checks the HUD it brings. The checks cover corner positions
 * from HUD_Handler, touch button placement and scale, a touch moving the player,
 * KG_JJ_HUD_SoundControl toggling mute, the KG_JJ_Timer text, drawn panel textures and the fps
 * text. The static hud field is set by Level() and read by Touch and SoundControl, so Level must
 * run first in each test. Touch projects a HUD object's world position to a screen point through
 * the HUD camera and makes it the only touch.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The HUD of the example level (corners, anchored touch buttons, sound control, timer,
/// panels, fps text, the GUI camera), driven by touches and keys.
/// </summary>
public class HudTests
{
	static Transform hud;

	static CharController Level()
	{
		Play.Start(1);
		Program.Click(GameObject.Find("Character1").GetComponent<Sprite>());
		hud = GameObject.Find("_HUD").transform;
		return GameObject.Find("#Player").GetComponent<CharController>();
	}

	static void Touch(string name, TouchPhase phase = TouchPhase.Stationary)
	{
		Input.SetTouches(new Touch(hud.GetComponent<Camera>().WorldToScreenPoint(GameObject.Find(name).transform.position), phase));
	}

	static GameObject SoundControl()
	{
		GameObject g = null;
		Engine.Build(() => {
			// This control is anchored top-left instead of centred. It is stepped once before
			// returning, so its first update has run.
			g = Scenes.Obj("SoundControl", hud, Vector3.zero, typeof(Sprite), typeof(BoxCollider), typeof(HUD_Element), typeof(KG_JJ_HUD_SoundControl));
			g.GetComponent<HUD_Element>().HUDCamera = hud;
			g.GetComponent<HUD_Element>().center = false;
			g.GetComponent<HUD_Element>().topLeft = true;
		});
		Engine.Step();
		return g;
	}

	[Fact]
	public void HudFollowsTheScreenTouchesMoveThePlayerAndPanelsTimerAndFpsShow()
	{
		CharController player = Level();
		GameObject timer = null;
		Engine.Build(() => {
			timer = Scenes.Obj("Timer", hud, Vector3.zero, typeof(TextMesh), typeof(KG_JJ_Timer));
			Scenes.Obj("Panels", null, Vector3.zero, typeof(KG_JJ_HUD), typeof(mobileTestOnGUIButtons)).GetComponent<KG_JJ_HUD>().UItex = new Texture2D(512, 512);
		});
		HUD_Handler corners = hud.GetComponent<HUD_Handler>();
		Engine.Step();
		// With the default screen the top-left corner reads (9040, 540). After the switch to
		// 800×480 below, its x becomes 9100.
		Assert.Equal(new Vector3(9040, 540, 0), corners.HudTopLeft);
		Transform left = GameObject.Find("TouchButton0").transform, right = GameObject.Find("TouchButton1").transform;
		Assert.Equal(new Vector3(9040.5f, -539.5f, 0), left.position);
		Assert.Equal(new Vector3(0.5f, 0.5f, 1), left.localScale);	// small controls halve the buttons
		// Buttons are 135 apart with small controls and 270 with bigControls, matching the scale
		// of 0.5 against 1.
		Assert.Equal(135, right.position.x - left.position.x);

		Touch("TouchButton1");
		Engine.Step(10);
		Assert.True(right.GetComponent<HUD_Element>().touched);
		Assert.True(player.transform.position.x > 1.5f && player.directionRight);
		Input.SetTouches();

		SaveManager.bigControls = true;
		SaveManager.SetMusicEnabled(false);
		Screen.width = 800;
		Screen.height = 480;
		Engine.Step(2);
		Assert.Equal(new Vector3(1, 1, 1), left.localScale);
		Assert.Equal(270, right.position.x - left.position.x);
		Assert.Equal(9100, corners.HudTopLeft.x);
		Assert.Equal(9100.5f, left.position.x);
		Assert.Equal(0, hud.GetComponent<AudioSource>().volume);
		Assert.Equal(240, GameObject.Find("GUI Camera").GetComponent<Camera>().orthographicSize);	// a unit a pixel

		Engine.StepSeconds(5);
		// Five simulated seconds read "00:05", and the paused second after that leaves the text as
		// it is.
		Assert.Equal("00:05", timer.GetComponent<TextMesh>().text);
		Assert.Equal(5, GUI.drawn.FindAll(d => d.StartsWith("Texture")).Count);	// two panels, three hearts
		// The fps text is a private field, read by reflection. "50.00" matches the 50 steps per
		// simulated second.
		object fps = typeof(mobileTestOnGUIButtons).GetField("fpsText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameObject.Find("Panels").GetComponent<mobileTestOnGUIButtons>());
		Assert.Equal("50.00", fps);
		Input.SetKey(KeyCode.Escape, true);
		Engine.StepSeconds(1);
		Assert.Equal("00:05", timer.GetComponent<TextMesh>().text);	// stopped while paused
		Input.SetKey(KeyCode.Escape, false);

		// F12 destroys the current CharController, and a new #Player object exists afterwards.
		Input.SetKey(KeyCode.F12, true);
		Engine.Step();
		Assert.True(player == null);
		Assert.NotNull(GameObject.Find("#Player"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EndedTouchesMarkNothingAndAHeldTouchTogglesMuteOnce()
	{
		CharController player = Level();
		// An Ended touch neither marks the button touched nor moves the player from x 0.
		Touch("TouchButton1", TouchPhase.Ended);
		Engine.Step(10);
		Assert.False(GameObject.Find("TouchButton1").GetComponent<HUD_Element>().touched);
		Assert.Equal(0, player.transform.position.x, 2);

		GameObject sound = SoundControl();
		// Tile 9 shows sound on and tile 8 muted. Holding the touch ten more steps toggles only
		// once; a fresh Began after release toggles back.
		Assert.Equal(9, sound.GetComponent<Sprite>().tile);
		Touch("SoundControl", TouchPhase.Began);
		Engine.Step();
		Touch("SoundControl");
		Engine.Step(10);
		Assert.True(SaveManager.soundMuted);
		Assert.Equal(8, sound.GetComponent<Sprite>().tile);
		Input.SetTouches();
		Engine.Step();
		Touch("SoundControl", TouchPhase.Began);
		Engine.Step(2);
		Assert.False(SaveManager.soundMuted);
		Assert.Empty(Engine.errors);
	}
}
