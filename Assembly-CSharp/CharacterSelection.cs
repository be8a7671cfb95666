/*
 * Character selection overlay. Open enables the GUI camera, disables the gameplay cameras, pauses
 * and brings the panel to z 100; Close pushes it to z 600, then either shows the beginning
 * cutscene when that object exists or re-enables the gameplay cameras and unpauses. The static
 * shown flag, which BackButton reads, marks the open state, and Start stores instance for other
 * buttons to reach.
 */
using UnityEngine;

public class CharacterSelection : MonoBehaviour {

	public static CharacterSelection instance = null;
	
	public Sprite backButton, soundButton, musicButton, background;
	protected int oldWidth, oldHeight;
	public static bool shown;
	public static int level;
	
	void Start()
	{
		instance = this;
	}
	
	public void Close() {
		transform.position = new Vector3(0, transform.position.y, 600.0f);
		GameObject titleScreen = GameObject.Find("CutsceneBeginning");
		// With a cutscene present the cameras stay as Open left them and pause is not cleared
		// here.
		if(titleScreen != null)
		{
			titleScreen.GetComponent<Cutscene>().Show();
		}
		else
		{
			GameObject.Find("GUI Camera").GetComponent<Camera>().enabled = false;
			if(GameObject.Find("HeatCamera")!=null)
				GameObject.Find("HeatCamera").GetComponent<Camera>().enabled = true;
			GameObject.Find("_HUD").GetComponent<Camera>().enabled = true;
			GameObject.Find("_Main Camera").GetComponent<Camera>().enabled = true;
			PauseScreen.paused = false;
		}
		shown = false;
	}
	
	public void Open() {
		GameObject.Find("GUI Camera").GetComponent<Camera>().enabled = true;
		GameObject.Find("_HUD").GetComponent<Camera>().enabled = false;
		GameObject.Find("_Main Camera").GetComponent<Camera>().enabled = false;
		if(GameObject.Find("HeatCamera")!=null)
			GameObject.Find("HeatCamera").GetComponent<Camera>().enabled = false;
		PauseScreen.paused = true;
		transform.position = new Vector3(0, transform.position.y, 100.0f);
		shown = true;
	}
	
	void Update() {
		// Pause is set again every frame while shown, so it holds even if something else clears
		// it.
		if(shown) PauseScreen.paused = true;
		if(Screen.height != oldHeight || Screen.width != oldWidth) {
			// The panel's size is 4/5 of the width, capped at the screen height, over a 1080-unit
			// design; 1920x1080 gives 1536, capped to 1080, scale 1.
			int size = (int)(Screen.width / 5.0f * 4.0f);
			if(size > Screen.height) size = Screen.height;
			float scale = size / 1080.0f;
			transform.localScale = new Vector3(scale, scale, 1f);
			
			// x is the left edge in local units, at most 960 from center; 1440x1080 gives scale 1
			// and x = -720, pulling the buttons inward.
			float x = -960.0f;
			if(Screen.width / -2 / scale > x) x = Screen.width / -2 / scale;
			
			// Back sits 100 units in from the left edge; music and sound sit 100 and 260 in from
			// the right.
			backButton.transform.localPosition = new Vector3(x + 100, 434, -11);
			musicButton.transform.localPosition = new Vector3(-x - 100, 434, -11);
			soundButton.transform.localPosition = new Vector3(-x - 260, 434, -11);
		}
	}
}
