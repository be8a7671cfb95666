/*
 * Stores the chosen character in SaveManager, switches the #Player character to it, then closes
 * character selection.
 */
using UnityEngine;

public class CharacterSelectionButton : Button {
	
	public int character;
	
	public override void Action () {
		SaveManager.character = character;
		GameObject.Find ("#Player").GetComponent<CharController>().ChangeCharacter(character);
		CharacterSelection.instance.Close();
	}
}
