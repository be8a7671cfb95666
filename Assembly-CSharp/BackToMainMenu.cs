/*
 * Loads the main menu scene with the map flagged to open, pushing the end screen to z 600.
 */
using UnityEngine;

public class BackToMainMenu : Button {
	public override void Action () {
		SaveManager.openMap = true;
		EndScreen.instance.transform.position = new Vector3(0 , EndScreen.instance.transform.position.y, 600.0f);
		LoadingScreen.instance.LoadLevel("MainMenu");
	}
}
