/*
 * Drives the main menu scene through clicks, touches and engine steps, then checks the screens,
 * saved settings, ad requests and level loads. Each test starts a fresh run of scene 0 with
 * Play.Start. It then acts through Program.Click or the Input stub and advances time with
 * Engine.Step or StepSeconds. Screens are told apart by the z of their transforms: the asserts
 * expect the screen in use at 50 (60 for loading, 100 for options and records) and a closed one at
 * 600. Most tests end by requiring Engine.errors to be empty.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Clicks the Sprite on the object with the given name. It serves buttons the tests reach by
	/// scene name rather than through a screen's fields.
	/// </summary>
	static void Click(string name)
	{
		Program.Click(GameObject.Find(name).GetComponent<Sprite>());
	}

	[Fact]
	public void PlayOpensTheMapAndHidesTheMenu()
	{
		Play.Start(0);
		Program.Click(MainMenu.instance.playButton);
		Assert.Equal(50, LevelSelection.instance.transform.position.z);
		Assert.Equal(600, MainMenu.instance.transform.position.z);
	}

	[Fact]
	public void ATouchOnPlayOpensTheMapWhenLifted()
	{
		Play.Start(0);
		// The touch is placed at the play button's screen point, so the menu's own hit test has to
		// find the button from input alone.
		Vector2 at = Camera.main.WorldToScreenPoint(MainMenu.instance.playButton.transform.position);
		Input.SetTouches(new Touch(at, TouchPhase.Began));
		Engine.Step();
		// Holding the touch does not act yet: after a Began frame and a Stationary frame the menu
		// is still at 50.
		Input.SetTouches(new Touch(at, TouchPhase.Stationary));
		Engine.Step();
		Assert.Equal(50, MainMenu.instance.transform.position.z);
		Input.SetTouches(new Touch(at, TouchPhase.Ended));
		Engine.Step();
		// The map opens only after the Ended frame and one frame with no touches, so the button
		// acts on release.
		Input.SetTouches();
		Engine.Step();
		Assert.Equal(50, LevelSelection.instance.transform.position.z);
		Assert.Equal(600, MainMenu.instance.transform.position.z);
	}

	[Fact]
	public void MainMenuLaysOutFollowsMusicStartsFlurryOnceAndOpensTheMapWhenAsked()
	{
		Play.Start(0);
		// At the default screen size the play button is 368 wide, and the menu's music plays at
		// full volume.
		Assert.Equal(368, MainMenu.instance.playButton.width);
		Assert.Equal(1, MainMenu.instance.GetComponent<AudioSource>().volume);
		Screen.width = 1280;
		Screen.height = 1024;
		SaveManager.musicEnabled = false;
		Engine.Step();
		// One step after the resize the width follows the screen height: 1024 / 1080 x 368 =
		// 348.9, truncated to 348. The same step drops the volume to 0 because music is now
		// disabled.
		Assert.Equal((int)(1024 / 1080f * 368), MainMenu.instance.playButton.width);
		Assert.Equal(0, MainMenu.instance.GetComponent<AudioSource>().volume);
		// With openMap set, loading scene 0 again opens the map directly. The Flurry session count
		// stays at 1 over both loads of the scene.
		SaveManager.openMap = true;
		Engine.LoadLevel(0);
		Engine.Step(5);
		Assert.Equal(1, FlurryAndroid.sessionStarts);
		Assert.Equal(50, LevelSelection.instance.transform.position.z);
		Assert.Equal(600, MainMenu.instance.transform.position.z);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MapZoomsIntoAnUnlockedStagePicksALevelAndGoesBack()
	{
		Play.Start(0);
		Program.Click(MainMenu.instance.playButton);
		LevelSelection map = LevelSelection.instance;
		// Material names mark stage state: stage1 starts on and stage2 starts off.
		Assert.Equal("on", GameObject.Find("stage1").renderer.sharedMaterial.name);
		Assert.Equal("off", GameObject.Find("stage2").renderer.sharedMaterial.name);
		Click("stage1");
		// The zoom into a stage takes about half a second. The background scale is between 1.3 and
		// 1.5 after 0.2 s and reaches 1.75 after 0.5 s. At that point the stage's level markers
		// show and its own marker hides.
		Engine.StepSeconds(0.2f);
		Assert.InRange(map.background.transform.localScale.x, 1.3f, 1.5f);
		Engine.StepSeconds(0.3f);
		Assert.Equal(1.75f, map.background.transform.localScale.x, 3);
		Assert.True(GameObject.Find("stage1_4").renderer.enabled);
		Assert.False(GameObject.Find("stage1").renderer.enabled);
		// The first Back zooms out to scale 1 while the map stays open; a second Back closes the
		// map and returns to the menu.
		Program.Click(map.backButton);
		Engine.StepSeconds(0.5f);
		Assert.Equal(1, map.background.transform.localScale.x, 3);
		Assert.True(GameObject.Find("stage1").renderer.enabled);
		Assert.Equal(50, map.transform.position.z);
		Program.Click(map.backButton);
		Assert.Equal(600, map.transform.position.z);
		Assert.Equal(50, MainMenu.instance.transform.position.z);
		Program.Click(MainMenu.instance.playButton);
		Click("stage1");
		Engine.StepSeconds(0.5f);
		// Choosing an unlocked level swaps the map for the loading screen at once, and the level
		// is loaded within a second.
		Click("stage1_1");
		Assert.Equal(600, map.transform.position.z);
		Assert.Equal(60, LoadingScreen.instance.transform.position.z);
		Engine.StepSeconds(1);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LockedStagesAndLevelsIgnoreClicks()
	{
		Play.Start(0);
		Program.Click(MainMenu.instance.playButton);
		// Stage2 is off, so clicking it leaves selectedStage at -1 and the background unzoomed.
		// Likewise, clicking stage1_2 keeps the map open and loads no level.
		Click("stage2");
		Engine.StepSeconds(0.5f);
		Assert.Equal(-1, LevelSelection.instance.selectedStage);
		Assert.Equal(1, LevelSelection.instance.background.transform.localScale.x);
		Click("stage1");
		Engine.StepSeconds(0.5f);
		Click("stage1_2");
		Engine.StepSeconds(1);
		Assert.Equal(50, LevelSelection.instance.transform.position.z);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void FirstLoadStartsAtOnceALaterOneAfterTheAdFallback()
	{
		Play.Start(0);
		Program.Click(MainMenu.instance.playButton);
		Click("stage1");
		Engine.StepSeconds(0.5f);
		Click("stage1_1");
		LoadingScreen loading = LoadingScreen.instance;
		Assert.Equal(60, loading.transform.position.z);
		// The rotation is sampled here so the next assert can show that the loading animation
		// turns while it waits.
		Quaternion turned = loading.banana1.transform.rotation;
		Engine.StepSeconds(0.2f);
		Assert.NotEqual(turned, loading.banana1.transform.rotation);
		// During the load the menu object is already gone, while the GUI camera and banana1
		// remain.
		Assert.Null(GameObject.Find("MainMenu"));
		Assert.NotNull(GameObject.Find("GUI Camera"));
		Assert.NotNull(GameObject.Find("banana1"));
		Engine.StepSeconds(0.3f);
		Assert.Equal("Level1", Application.loadedLevelName);
		// The first load of a run requests no interstitial and is finished within 0.5 s.
		Assert.Equal(0, AdMob.interstitialRequests);
		// Character1 starts play, and one frame of Escape opens the pause screen. Its
		// BackToMainMenu then starts a second load through the loading screen.
		Click("Character1");
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Input.SetKey(KeyCode.Escape, false);
		Program.Click(PauseScreen.instance.transform.Find("BackToMainMenu"));
		Assert.Equal(60, LoadingScreen.instance.transform.position.z);
		// This later load requests one interstitial and, with no ad event raised, waits: Level1 is
		// still loaded at 4.9 s and MainMenu by 5.5 s.
		Assert.Equal(1, AdMob.interstitialRequests);
		Engine.StepSeconds(4.9f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Engine.StepSeconds(0.6f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Engine.Step();
		// Back in scene 0 after a level, the map rather than the menu is shown after one step.
		Assert.Equal(50, LevelSelection.instance.transform.position.z);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnAdOrTwoFailuresStartTheLoadAtOnceOneFailureDoesNot()
	{
		Play.Start(0);
		Program.Click(MainMenu.instance.playButton);
		Click("stage1");
		Engine.StepSeconds(0.5f);
		Click("stage1_1");
		Engine.StepSeconds(0.5f);
		Click("Character1");
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Input.SetKey(KeyCode.Escape, false);
		Program.Click(PauseScreen.instance.transform.Find("BackToMainMenu"));
		// A single AdMob failure does not start the load. A Chartboost interstitial is shown
		// instead, and Level1 is still loaded a second later.
		AdMob.RaiseInterstitialFailed("no fill");
		Engine.StepSeconds(1);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.NotEmpty(Chartboost.shownLocations);
		// The Chartboost failure is the second one, and it starts the load at once, done within
		// 0.5 s.
		Chartboost.RaiseInterstitialFailed("default");
		Engine.StepSeconds(0.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Engine.Step();
		Click("stage1");
		Engine.StepSeconds(0.5f);
		Click("stage1_1");
		// On this later load a received AdMob interstitial is displayed and the load finishes
		// within 0.5 s instead of waiting.
		AdMob.RaiseInterstitialReceived();
		Assert.NotEqual(0, AdMob.interstitialDisplays);
		Engine.StepSeconds(0.5f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OptionsToggleSoundMusicBigControlsAndLanguage()
	{
		Play.Start(0);
		// A Title text with three translations is built so that the language buttons can be seen
		// updating text that is already in the scene.
		Engine.Build(() => {
			MultiLanguage title = Scenes.Obj("Title", null, Vector3.zero, typeof(TextMesh), typeof(MultiLanguage)).GetComponent<MultiLanguage>();
			title.german = "Spielen";
			title.english = "Play";
			title.turkish = "Oyna";
		});
		Program.Click(MainMenu.instance.optionsButton);
		OptionsScreen options = OptionsScreen.instance;
		Assert.Equal(100, options.transform.position.z);
		Assert.Equal(600, MainMenu.instance.transform.position.z);
		// The sound button clears soundEnabled. The music button toggles soundMuted and its own
		// material, leaving soundEnabled as the sound button set it.
		Program.Click(options.soundButton);
		Assert.False(SaveManager.soundEnabled);
		Assert.Equal("offMaterial", options.soundButton.renderer.sharedMaterial.name);
		Program.Click(options.musicButton);
		Assert.True(SaveManager.soundMuted);
		Assert.Equal("offMaterial", options.musicButton.renderer.sharedMaterial.name);
		Program.Click(options.musicButton);
		Assert.False(SaveManager.soundMuted);
		Assert.True(SaveManager.musicEnabled);
		Assert.False(SaveManager.soundEnabled);
		Assert.Equal("onMaterial", options.musicButton.renderer.sharedMaterial.name);
		// BigControlsButton and the language buttons write to PlayerPrefs at once. The German
		// button also switches the title to its German text and marks its own button on.
		Click("BigControlsButton");
		Assert.True(SaveManager.bigControls);
		Assert.Equal(1, PlayerPrefs.GetInt("bigControls"));
		Click("Language de");
		Assert.Equal("de", PlayerPrefs.GetString("language"));
		Assert.Equal("Spielen", GameObject.Find("Title").GetComponent<TextMesh>().text);
		Assert.Equal("onMaterial", GameObject.Find("Language de").renderer.sharedMaterial.name);
		Click("Language tr");
		Assert.Equal("Oyna", GameObject.Find("Title").GetComponent<TextMesh>().text);
		Program.Click(options.backButton);
		Assert.Equal(600, options.transform.position.z);
		Assert.Equal(50, MainMenu.instance.transform.position.z);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AHiddenOptionsScreenIgnoresClicks()
	{
		Play.Start(0);
		// The options screen was never opened, so its music and language buttons change nothing.
		Program.Click(OptionsScreen.instance.musicButton);
		Click("Language de");
		Assert.True(SaveManager.musicEnabled);
		Assert.Equal("en", SaveManager.language);
	}

	[Fact]
	public void RecordsShowTotalsAndAStageTab()
	{
		Play.Start(0);
		// Index 1 holds the first stage's records. The totals add across stages: 42 + 2192 bananas
		// read 2.234x, with a dot between thousands, as the score 5000 reads 5.000. The enemy
		// total is read from allEnemies1.
		SaveManager.bananas[1] = 42;
		SaveManager.bananas[2] = 2192;
		SaveManager.coins[1] = 2;
		SaveManager.scores[1] = 5000;
		SaveManager.time[1] = 125;
		SaveManager.enemies1[1] = 3;
		SaveManager.maxEnemies1[1] = 5;
		SaveManager.allEnemies1 = 7;
		Program.Click(MainMenu.instance.achievementsButton);
		HighscoreScreen records = HighscoreScreen.instance;
		Assert.Equal(100, records.transform.position.z);
		Assert.Equal(600, MainMenu.instance.transform.position.z);
		Assert.Equal("2.234x", records.bananaCount.text);
		Assert.Equal("2x", records.coinCount.text);
		Assert.Equal("5.000", records.score.text);
		Assert.Equal("7x", records.pinguinCount.text);
		// Opening a stage tab slides its tiles in within 0.4 s, the first to x -285 and the fourth
		// to 285. It then shows that stage's values, so 125 seconds read 2:05.
		Program.Click(records.world1);
		Engine.StepSeconds(0.4f);
		Assert.Equal(-285, records.world1_1.transform.localPosition.x, 3);
		Assert.Equal(285, records.world1_4.transform.localPosition.x, 3);
		Assert.Equal("42/99", records.bananaCount.text);
		Assert.Equal("2/3", records.coinCount.text);
		Assert.Equal("2:05", records.time.text);
		Assert.Equal("3/5", records.pinguinCount.text);
		Assert.Equal("on", records.world1.renderer.sharedMaterial.name);
		Assert.Equal("off", records.world2.renderer.sharedMaterial.name);
		// Switching to stage 2 moves stage 1's tiles out to x -2000 and turns the stage 1 tab off.
		Program.Click(records.world2);
		Engine.StepSeconds(0.4f);
		Assert.Equal("??", records.bananaCount.text);
		Assert.Equal("??", records.time.text);
		Assert.Equal(-2000, records.world1_1.transform.localPosition.x, 3);
		Assert.Equal("off", records.world1.renderer.sharedMaterial.name);
		// Closed on stage 2 and opened again, another stage's tiles come in alone.
		Program.Click(records.backButton);
		Program.Click(MainMenu.instance.achievementsButton);
		Program.Click(records.world3);
		Engine.StepSeconds(0.4f);
		Assert.Equal(-285, records.world3_1.transform.localPosition.x, 3);
		Assert.Equal(-2000, records.world2_1.transform.localPosition.x, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CheatUnlocksAndSavesMoreGamesOpensItsLink()
	{
		Play.Start(0);
		// The cheat unlocks every level and plays its button's sound. It saves the flags as thirty
		// 1s joined by commas.
		Program.Click(MainMenu.instance.cheatButton);
		Assert.True(SaveManager.levelUnlocked.TrueForAll(u => u));
		Assert.Equal(string.Join(",", new string('1', 30).ToCharArray()), PlayerPrefs.GetString("levelUnlocked"));
		Assert.True(MainMenu.instance.cheatButton.audio.isPlaying);
		// More games opens exactly one link and nothing else.
		Program.Click(MainMenu.instance.moreGamesButton);
		Assert.Equal(new[] { "http://apps.studio.example/neutral/jungle-jump" }, Application.openedURLs);
	}

	[Fact]
	public void WhatSaveWroteANewRunReads()
	{
		// A new run that keeps the preferences file still finds the language, big controls,
		// unlocked levels and a score that was set directly. So a save made during these steps
		// also writes the scores.
		Play.Start(0);
		SaveManager.scores[3] = 777;
		Program.Click(MainMenu.instance.optionsButton);
		Click("Language tr");
		Click("BigControlsButton");
		Program.Click(OptionsScreen.instance.backButton);
		Program.Click(MainMenu.instance.cheatButton);
		Play.NewRun(true);
		Engine.LoadLevel(0);
		Engine.Step(5);
		Assert.Equal("tr", SaveManager.language);
		Assert.True(SaveManager.bigControls);
		Assert.True(SaveManager.levelUnlocked[29]);
		Assert.Equal(777, SaveManager.scores[3]);
		Program.Click(MainMenu.instance.playButton);
		// With every level unlocked by the cheat, stage5 shows as on when the map opens.
		Assert.Equal("on", GameObject.Find("stage5").renderer.sharedMaterial.name);
	}
}
