/*
 * Opens the options screen, closes any main menu, and moves any pause screen to z 600, keeping its
 * y.
 */
using UnityEngine;

public class OptionsButton : Button
{
	public override void Action()
	{
        OptionsScreen.instance.Open();

        if (MainMenu.instance != null) MainMenu.instance.Close();
        if (PauseScreen.instance != null) PauseScreen.instance.transform.position = new Vector3(0, PauseScreen.instance.transform.position.y, 600);
    }
}
