/*
 * Opens the pause screen when Escape is held or the HUD element is touched. It hides the end
 * screen, turns on the GUI camera and turns off the gameplay cameras.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
	protected bool go = true;

	private void FixedUpdate()
	{
		if(PauseScreen.paused)
			return;

		// The && binds first, so Escape ignores go, while a touch needs go.
		if (Input.GetKey(KeyCode.Escape) || GetComponent<HUD_Element>().touched && go)
		{
			PauseScreen.paused = true;
			PauseScreen.instance.transform.position = new Vector3(0, PauseScreen.instance.transform.position.y, 100);
			EndScreen.instance.transform.position = new Vector3(0, EndScreen.instance.transform.position.y, 600);

			GameObject.Find("GUI Camera").GetComponent<Camera>().enabled = true;
			if (GameObject.Find("HeatCamera") != null)
				GameObject.Find("HeatCamera").GetComponent<Camera>().enabled = false;

			GameObject.Find("_HUD").GetComponent<Camera>().enabled = false;
			GameObject.Find("_Main Camera").GetComponent<Camera>().enabled = false;

			// A held touch triggers only once; go comes back when the touch is released.
			go = false;
		}
		if (!GetComponent<HUD_Element>().touched)
		{
			go = true;
		}
	}
}
