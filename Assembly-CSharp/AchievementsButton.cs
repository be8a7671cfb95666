/*
 * Opens the highscore screen, then closes the main menu when one exists.
 */
using UnityEngine;

public class AchievementsButton : Button {
	public override void Action () {
		HighscoreScreen.instance.Open();
		if(MainMenu.instance != null) MainMenu.instance.Close();
	}
}
