/*
 * Leaves character selection for level selection; otherwise steps back in or closes whichever menu
 * screens exist.
 */
using UnityEngine;

public class BackButton : Button {
	public override void Action () {
		if(CharacterSelection.shown)
		{
			CharacterSelection.instance.Close();
			LevelSelection.instance.Open();
		}
		else
		{
			if(LevelSelection.instance!=null)
				LevelSelection.instance.Back();
			if(HighscoreScreen.instance!=null)
				HighscoreScreen.instance.Close();
			OptionsScreen.instance.Close();
			// Putting the pause screen at z 100 brings it under the z 500 limit above which Button
			// ignores input.
			if(PauseScreen.instance != null)
				PauseScreen.instance.transform.position = new Vector3(0, PauseScreen.instance.transform.position.y, 100.0f);
		}
	}
}
