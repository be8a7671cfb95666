/*
 * Plays its sound, marks the first 30 levels unlocked, then saves.
 */
using UnityEngine;

public class CheatButton : Button {
	public override void Action () {
		gameObject.GetComponent<AudioSource>().Play();
		for(int i = 0; i < 30; i++) {
			SaveManager.levelUnlocked[i] = true;
		}
		SaveManager.Save();
	}
}
