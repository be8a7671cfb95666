/*
 * Drives the game without a player through Engine: each step fakes input, advances frames and
 * prints which screens are in view. Click presses the mouse over the target's screen position for
 * one step and releases it on the next, so the game sees both the press and the release. Shown
 * counts a screen as visible when it is neither parked deep at z 600 nor moved down to y -20000.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: plays the host's part. It loads the main menu, clicks Play, picks stage 1 and level 1,
/// picks a character and holds the right key, printing what the game shows at each step.
/// </summary>
public static class Program
{
	public static void Click(Component target)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	public static string Shown()
	{
		string shown = "";
		foreach (string screen in new[] { "MainMenu", "LevelSelection", "LoadingScreen", "OptionsScreen", "HighscoreScreen", "CharacterSelection", "PauseScreen", "EndScreen" }) {
			GameObject g = GameObject.Find(screen);
			// Both tests are needed because screens are hidden in one of two ways: at z 600, or at
			// y -20000 as Cutscene and the level's EndScreen are.
			if (g != null && g.transform.position.z <= 500 && g.transform.position.y > -10000) shown += screen + " ";
		}
		return shown;
	}

	public static void Main()
	{
		Scenes.Register();
		Engine.LoadLevel(0);
		Engine.Step(5);
		Console.WriteLine("Scene " + Application.loadedLevelName + ", in view: " + Shown());
		Click(global::MainMenu.instance.playButton);
		Engine.Step(5);
		Console.WriteLine("Play clicked, in view: " + Shown());
		Click(GameObject.Find("stage1").GetComponent<Sprite>());
		Engine.Step(30);
		Console.WriteLine("Stage 1 clicked, in view: " + Shown());
		Click(GameObject.Find("stage1_1").GetComponent<Sprite>());
		// Printed before any further step, so it shows the screens right after the click.
		Console.WriteLine("Level 1 clicked, in view: " + Shown());
		Engine.StepSeconds(1);
		Console.WriteLine("Scene " + Application.loadedLevelName + ", in view: " + Shown());
		Click(GameObject.Find("Character1").GetComponent<Sprite>());
		Console.WriteLine("Character 1 picked, in view: " + Shown());
		// Both #Player and its ItemCounterSCR child are built by Scenes.Player.
		CharController player = GameObject.Find("#Player").GetComponent<CharController>();
		ItemCounterSCR counter = player.GetComponentInChildren<ItemCounterSCR>();
		// Held over six quarter-second steps. The bananas in Scenes.Level lie at x 3, 6 and 9, so
		// the count shows whether the player ran through them.
		Input.SetKey(KeyCode.RightArrow, true);
		for (int i = 0; i < 6; i++) {
			Engine.StepSeconds(0.25f);
			Console.WriteLine("Right held: player at " + player.transform.position + ", bananas " + counter.BananaCount.GetComponent<TextMesh>().text);
		}
		Input.SetKey(KeyCode.RightArrow, false);
		// Errors that Engine collected during the run are printed at the end.
		foreach (Exception e in Engine.errors)
			Console.WriteLine("Error: " + e.Message);
	}
}
