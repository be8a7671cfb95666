/*
 * A button that replaces the main menu with level selection.
 */
using UnityEngine;


public class PlayButton : Button
{	
	public override void Action()
	{
		LevelSelection.instance.Open();
		MainMenu.instance.Close();
	}
}
