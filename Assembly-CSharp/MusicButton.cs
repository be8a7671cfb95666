/*
 * A button that toggles music and shows its state through the on and off materials.
 */
using UnityEngine;

public class MusicButton : Button
{
	public Material onMaterial;
	public Material offMaterial;

	private void FixedUpdate()
	{
		// The material is synced only when there is no pause screen or the game is paused.
		if (PauseScreen.instance == null || PauseScreen.paused)
		{
			if (renderer.sharedMaterial != onMaterial && SaveManager.musicEnabled && !SaveManager.soundMuted)
				renderer.sharedMaterial = onMaterial;

			if (renderer.sharedMaterial != offMaterial)
				if (!SaveManager.musicEnabled || SaveManager.soundMuted)
					renderer.sharedMaterial = offMaterial;
		}
	}

	public override void Action()
	{
		Debug.Log("AHA");
		// If everything is muted, pressing the button brings back only the music. If it turns
		// music off while sound is already off, the button marks everything as muted.
		if (SaveManager.soundMuted)
		{
			SaveManager.soundMuted = false;
			SaveManager.SetMusicEnabled(true);
			SaveManager.SetSoundEnabled(false);
		}
		else
		{
			SaveManager.SetMusicEnabled(!SaveManager.musicEnabled);
			if (!SaveManager.soundEnabled && !SaveManager.musicEnabled)
			{
				SaveManager.soundMuted = true;
			}
		}
	}
}
