/*
 * Sound toggle whose material follows the sound and mute flags in SaveManager and whose press
 * steps those flags through their states.
 */
using UnityEngine;

public class AudioButton : Button {
	public Material onMaterial, offMaterial;
	
	void FixedUpdate() {
		// The button shows the on material only while sound is enabled and not muted; either one
		// failing shows the off material.
		if(renderer.sharedMaterial != onMaterial && SaveManager.soundEnabled && !SaveManager.soundMuted)
			renderer.sharedMaterial = onMaterial;
		if(renderer.sharedMaterial != offMaterial && (!SaveManager.soundEnabled || SaveManager.soundMuted))
			renderer.sharedMaterial = offMaterial;
	}
	
	public override void Action () {
		// Leaving mute always turns sound on and music off.
		if(SaveManager.soundMuted) {
			SaveManager.soundMuted = false;
			SaveManager.SetMusicEnabled(false);
			SaveManager.SetSoundEnabled(true);
		}
		else {
			SaveManager.SetSoundEnabled(!SaveManager.soundEnabled);
			
			// From sound on with music off, a press disables sound, so both are off and mute is
			// set.
			if(!SaveManager.soundEnabled && !SaveManager.musicEnabled)
				SaveManager.soundMuted = true;
		}
	}
}
