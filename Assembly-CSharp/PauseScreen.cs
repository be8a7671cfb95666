/*
 * Pause screen that holds the static paused flag used by the pause, resume and music buttons. Its
 * scale and the positions of the sound and music buttons follow the screen size, in the same way
 * as on the options screen.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour 
{
	public Sprite soundButton;
	public Sprite musicButton;
	public Sprite background;

	public static PauseScreen instance;

	public static bool paused = false;

	protected int oldHeight;
	protected int oldWidth;

	private void Start () 
	{
		instance = this;
		// Static fields outlive scene loads, so the paused flag is cleared for each new scene.
		paused = false;
	}

	public void Close() 
	{
		transform.position = new Vector3(0, -20000, 600);
	}

	private void Update() 
	{
		if (Screen.height != oldHeight || Screen.width != oldWidth) 
		{
			int size = (int)((Screen.width / 5f) * 4f);
			if (size > Screen.height) size = Screen.height;
			
			float ratio = size / 1080f;
			transform.localScale = new Vector3(ratio, ratio, 1);
			
			float xBorder = -960;
			// The border is clamped to -960, so on wide screens the buttons stay inside the
			// 1920-unit design.
			if (Screen.width / -2 / ratio > xBorder) xBorder = Screen.width / -2 / ratio;
			
			musicButton.transform.localPosition = new Vector3(-xBorder - 100, 434, -11);
			soundButton.transform.localPosition = new Vector3(-xBorder - 260, 434, -11);
		}
	}
}
