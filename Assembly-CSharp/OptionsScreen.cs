/*
 * Options screen that is shown and hidden by moving it between depth 100 and depth 600. It keeps
 * its y position while doing so, and its scale and button layout follow the screen size.
 */
using UnityEngine;

public class OptionsScreen : MonoBehaviour {

	public Sprite backButton;
	public Sprite soundButton;
	public Sprite musicButton;
	public Sprite background;

	protected int oldWidth;
	protected int oldHeight;

	public static OptionsScreen instance;

	private void Start () {
		instance = this;
	}
	
	public void Close () {
		transform.position = new Vector3(0, transform.position.y, 600);
	}
	
	public void Open () {
		transform.position = new Vector3(0, transform.position.y, 100);
	}

	private void Update() {
		if (Screen.height != oldHeight || Screen.width != oldWidth) {
			
			int size = (int)((Screen.width / 5f) * 4f);
			if (size > Screen.height) size = Screen.height;

			float ratio = size / 1080f;
			transform.localScale = new Vector3(ratio, ratio, 1);

			// xBorder is the left screen edge in design units, held inside the 1920-wide design.
			// At 1440x1080 the ratio is 1, so xBorder is -720, the back button is at -620 and
			// music is at 620. At 2560x1080 the border stays at -960.
			float xBorder = -960;
			if (Screen.width / -2 / ratio > xBorder) xBorder = Screen.width / -2 / ratio;
			
			backButton.transform.localPosition = new Vector3(xBorder + 100, 434, -11);
			musicButton.transform.localPosition = new Vector3(-xBorder - 100, 434, -11);
			soundButton.transform.localPosition = new Vector3(-xBorder - 260, 434, -11);
		}
	}
}
