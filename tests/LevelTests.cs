/*
 * Checks the flow around a level: character selection, pausing, cutscenes, the end screen, and
 * loading the next level or returning to the map. StartLevel begins a new run, registers Level2
 * unless told not to, and loads level 1. Where asked, it adds a Cutscene under a "Cutscenes"
 * parent, then steps five times. Screens are checked by their z: 100 while in front, 600 once
 * moved away. AssertGameCameras ties the cameras and the pause flag to whether play is on.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests
{
	static void Click(string name)
	{
		Program.Click(GameObject.Find(name).GetComponent<Sprite>());
	}

	/// <summary>
	/// When on is true, play is running: the GUI camera is off, the HUD and main cameras are on and
	/// the game is not paused. When false, each of these is the reverse.
	/// </summary>
	static void AssertGameCameras(bool on)
	{
		Assert.Equal(!on, GameObject.Find("GUI Camera").GetComponent<Camera>().enabled);
		Assert.Equal(on, GameObject.Find("_HUD").GetComponent<Camera>().enabled);
		Assert.Equal(on, GameObject.Find("_Main Camera").GetComponent<Camera>().enabled);
		Assert.Equal(!on, PauseScreen.paused);
	}

	/// <summary>Level1 with a second level after it and, where asked, a cutscene object.</summary>
	static void StartLevel(string cutscene = null, bool next = true)
	{
		Play.NewRun();
		if (next) Engine.AddScene("Level2", Scenes.Level);
		Engine.LoadLevel(1);
		// The cutscene is placed at y -20000 and z 600 and is later found by the name passed in.
		if (cutscene != null) Engine.Build(() => Scenes.Obj(cutscene, new GameObject("Cutscenes").transform, new Vector3(0, -20000, 600), typeof(Cutscene), typeof(Sprite)));
		Engine.Step(5);
	}

	[Fact]
	public void LevelOpensCharacterSelectionAndAPickStartsPlay()
	{
		StartLevel();
		Assert.Equal(100, CharacterSelection.instance.transform.position.z);
		AssertGameCameras(false);
		// The last logged event is the level start. Its name, number, language and music setting
		// are all strings.
		KeyValuePair<string, Dictionary<string, string>> log = FlurryAndroid.events[FlurryAndroid.events.Count - 1];
		Assert.Equal("startLevel", log.Key);
		Assert.Equal("Level1", log.Value["levelName"]);
		Assert.Equal("1", log.Value["levelNum"]);
		Assert.Equal("en", log.Value["language"]);
		Assert.Equal("true", log.Value["musicEnabled"]);
		Click("Character2");
		Assert.Equal(2, SaveManager.character);
		Assert.Equal(2, GameObject.Find("#Player").GetComponent<CharController>().playerCharacter);
		Assert.Equal(600, CharacterSelection.instance.transform.position.z);
		AssertGameCameras(true);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheBackButtonOfTheLevelsSelectionReturnsToTheMap()
	{
		StartLevel();
		Program.Click(CharacterSelection.instance.backButton);
		Engine.StepSeconds(0.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// The shown list puts a space after each screen name.
		Assert.Equal("LevelSelection ", Program.Shown());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACutsceneBeginningFollowsThePickAndAClickEndsIt()
	{
		StartLevel("CutsceneBeginning");
		Cutscene cut = GameObject.Find("CutsceneBeginning").GetComponent<Cutscene>();
		Click("Character1");
		// After the pick, the beginning cutscene comes to the front (z 100) while character
		// selection moves away (600). Play stays off until the cutscene is clicked.
		Assert.Equal(100, cut.transform.position.z);
		Assert.Equal(600, CharacterSelection.instance.transform.position.z);
		Assert.True(GameObject.Find("GUI Camera").GetComponent<Camera>().enabled);
		Program.Click(cut);
		Assert.Equal(600, cut.transform.position.z);
		AssertGameCameras(true);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AClickBesideTheCharactersPicksNone()
	{
		StartLevel();
		// (960, 900) hits none of the characters, so selection stays at z 100 and the game stays
		// paused.
		Input.mousePosition = new Vector3(960, 900, 0);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
		Assert.Equal(100, CharacterSelection.instance.transform.position.z);
		Assert.True(PauseScreen.paused);
	}

	[Fact]
	public void EscapePausesResumeUndoesItAndTheLevelEndLoadsTheNextLevel()
	{
		StartLevel();
		Click("Character1");
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Input.SetKey(KeyCode.Escape, false);
		Assert.Equal(100, PauseScreen.instance.transform.position.z);
		AssertGameCameras(false);
		Click("ResumeButton");
		Assert.Equal("", Program.Shown());
		AssertGameCameras(true);
		Camera hud = GameObject.Find("_HUD").GetComponent<Camera>();
		// A touch held for three steps on PauseButton and then released opens the pause screen.
		Input.SetTouches(new Touch(hud.WorldToScreenPoint(GameObject.Find("PauseButton").transform.position), TouchPhase.Stationary));
		Engine.Step(3);
		Input.SetTouches();
		Engine.Step();
		Assert.Equal("PauseScreen ", Program.Shown());
		Click("ResumeButton");
		Assert.False(PauseScreen.paused);
		EndCannonController cannon = null;
		Engine.Build(() => cannon = Scenes.Obj("EndCannon", null, Vector3.zero, typeof(EndCannonController)).GetComponent<EndCannonController>());
		cannon.StartCoroutine(cannon.NextLevel());
		// NextLevel leaves play running for 1.9 s and has shown the end screen by 2.1 s.
		Engine.StepSeconds(1.9f);
		Assert.False(PauseScreen.paused);
		Engine.StepSeconds(0.2f);
		Assert.Equal(new Vector3(0, 0, 100), EndScreen.instance.transform.position);
		AssertGameCameras(false);
		Click("PlayNextLevelButton");
		// The loading screen moves to z 60 straight after the click. Half a second later Level2 is
		// loaded and character selection is in front again.
		Assert.Equal(60, LoadingScreen.instance.transform.position.z);
		Engine.StepSeconds(0.5f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(100, CharacterSelection.instance.transform.position.z);
		Assert.Empty(Engine.errors);
	}

	/// <summary>The player walks into an end cannon at the end of the floor: the level ends and the
	/// map shows the next level unlocked, and it opens.</summary>
	[Fact]
	public void WalkingIntoTheEndCannonEndsTheLevelAndTheMapOpensTheNextLevel()
	{
		StartLevel();
		Click("Character1");
		GameObject arrow = null;
		Engine.Build(() => {
			// The cannon at x 48 is a trigger. Its arrow child is gone once the walking player
			// reaches it.
			GameObject cannon = Scenes.Obj("EndCannon", null, new Vector3(48, 1, 0), typeof(BoxCollider), typeof(EndCannonController));
			cannon.GetComponent<BoxCollider>().isTrigger = true;
			arrow = Scenes.Obj("Arrow", cannon.transform, Vector3.zero, typeof(arrowKill));
		});
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.True(ZoneTests.StepUntil(() => arrow == null, 300));
		Input.SetKey(KeyCode.RightArrow, false);
		Engine.StepSeconds(2.1f);
		Assert.Equal("EndScreen ", Program.Shown());
		Program.Click(EndScreen.instance.transform.Find("BackToMainMenu").GetComponent<Sprite>());
		Engine.StepSeconds(0.5f);
		Assert.Equal("LevelSelection ", Program.Shown());
		Click("stage1");
		Engine.StepSeconds(0.6f);
		LevelSelectButton level2 = GameObject.Find("stage1_2").GetComponent<LevelSelectButton>();
		// The map marks stage1_2 as open by giving its renderer the on material.
		Assert.Same(level2.on, level2.renderer.sharedMaterial);
		Click("stage1_2");
		Engine.StepSeconds(5.5f);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
		// After a fresh run and a SaveManager reset, level 2 still reads as unlocked.
		Play.NewRun(true);
		SaveManager.Init();
		Assert.True(SaveManager.levelUnlocked[2]);
	}

	[Fact]
	public void EscapeOnTheEndScreenChangesNothing()
	{
		StartLevel();
		Click("Character1");
		EndScreen.instance.Show();
		// Escape on the end screen leaves it in front and the pause screen away at 600.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step(2);
		Assert.Equal(100, EndScreen.instance.transform.position.z);
		Assert.Equal(600, PauseScreen.instance.transform.position.z);
	}

	[Fact]
	public void ACutsceneEndingShowsBeforeTheNextLevel()
	{
		StartLevel("CutsceneEnding");
		Click("Character1");
		EndScreen.instance.Show();
		Engine.Step();
		// With a CutsceneEnding present, the next-level click shows the cutscene first and keeps
		// Level1 loaded. Clicking the cutscene then loads Level2.
		Click("PlayNextLevelButton");
		Cutscene cut = GameObject.Find("CutsceneEnding").GetComponent<Cutscene>();
		Assert.Equal(100, cut.transform.position.z);
		Assert.Equal("Level1", Application.loadedLevelName);
		Program.Click(cut);
		Engine.StepSeconds(0.5f);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void GotoLevelLoadsTheNextLevelAfterItsDelayAndAnArrowGoesWhenItsCannonAims()
	{
		StartLevel();
		GameObject arrow = null;
		Engine.Build(() => {
			Scenes.Obj("Goto", null, Vector3.zero, typeof(gotoLevel)).GetComponent<gotoLevel>().loadLevel = true;
			arrow = Scenes.Obj("Arrow", Scenes.Obj("Cannon", null, Vector3.zero, typeof(EndCannonController)).transform, Vector3.zero, typeof(arrowKill));
		});
		Engine.Step();
		Assert.True(arrow != null);
		// The arrow survives while its cannon isn't aiming and is gone one step after aiming is
		// set.
		arrow.transform.parent.GetComponent<EndCannonController>().aiming = true;
		Engine.Step();
		Assert.True(arrow == null);
		// Counting the two single steps of 0.02 s, Level1 is still loaded 1.84 s in and Level2 is
		// loaded by 2.14 s.
		Engine.StepSeconds(1.8f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Engine.StepSeconds(0.3f);
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void GotoLevelOnTheLastLevelStays()
	{
		// With no Level2 scene registered, gotoLevel leaves Level1 loaded after 2.5 s and logs no
		// error.
		StartLevel(null, false);
		Engine.Build(() => Scenes.Obj("Goto", null, Vector3.zero, typeof(gotoLevel)).GetComponent<gotoLevel>().loadLevel = true);
		Engine.StepSeconds(2.5f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}
}
