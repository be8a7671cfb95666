using UnityEngine;


/// <summary>
/// Reverses PauseButton: the pause screen goes back to depth 600 and the end screen to depth 100.
/// The GUI camera is turned off, the gameplay cameras are turned back on, and paused is cleared
/// last.
/// </summary>
public class ResumeButton : Button 
{
	public override void Action()
	{
		PauseScreen.instance.transform.position = new Vector3(0, PauseScreen.instance.transform.position.y, 600);
		EndScreen.instance.transform.position = new Vector3(0, EndScreen.instance.transform.position.y, 100);

		GameObject.Find("GUI Camera").GetComponent<Camera>().enabled = false;
		if (GameObject.Find("HeatCamera") != null)
			GameObject.Find("HeatCamera").GetComponent<Camera>().enabled = true;

		GameObject.Find("_HUD").GetComponent<Camera>().enabled = true;
		GameObject.Find("_Main Camera").GetComponent<Camera>().enabled = true;
		
		PauseScreen.paused = false;
	}
}
