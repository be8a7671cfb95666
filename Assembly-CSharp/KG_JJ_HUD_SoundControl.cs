/*
 * Toggles the global mute when its HUD button is touched, showing tile 9 unmuted and 8 muted. The
 * go latch allows one toggle per touch.
 */
using UnityEngine;

public class KG_JJ_HUD_SoundControl : MonoBehaviour {

	bool go = true;

	// Update is called once per frame
	void Update () {
		if(PauseScreen.paused)
			return;
		
		if(!SaveManager.soundMuted)
			GetComponent<Sprite>().tile = 9;
		else
			GetComponent<Sprite>().tile = 8;

		if(GetComponent<HUD_Element>().touched && go){
			go = false;
			SaveManager.soundMuted = !SaveManager.soundMuted;

			// If sound and music are both disabled, a toggle re-enables both.
			if(!SaveManager.soundEnabled && !SaveManager.musicEnabled){
				SaveManager.SetSoundEnabled(true);
				SaveManager.SetMusicEnabled(true);
			}
		}
		if(!GetComponent<HUD_Element>().touched)
			go = true;
	}
}
