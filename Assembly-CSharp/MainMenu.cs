/*
 * Root of the main menu. Start loads the save data, registers the static instance and jumps
 * straight to level selection when SaveManager.openMap is set. Open and Close move the menu
 * between depth 50 and depth 600. Update starts the FlurryAndroid session once, keeps the music
 * volume in line with the saved setting and lays the sprites out for the current screen.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public Sprite background;
	public Sprite playButton;
	public Sprite soundButton;
	public Sprite musicButton;
	public Sprite moreGamesButton;
	public Sprite achievementsButton;
	public Sprite optionsButton;
	public Sprite logo;
	public Sprite cheatButton;

	public LevelSelection levelSelection;

	protected int oldWidth;
	protected int oldHeight;

	public static MainMenu instance;

	private void Start () {
		SaveManager.Init();

		instance = this;

		if (SaveManager.openMap) {
			LevelSelection.instance.Open();
			instance.Close();
		}
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	public void Open () {
		transform.position = new Vector3(0, 0, 50);
	}
	
	public void Close () {
		transform.position = new Vector3(0, 0, 600);
	}

	public static bool flurryInit = false;

	private void Update () {
		// The flag is static, so the session starts only once per run, even when the menu is
		// reloaded.
		if (flurryInit == false) {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false, false);
			FlurryAndroid.setLogEnabled(true);
			flurryInit = true;
		}

		AudioSource music = GetComponent<AudioSource>();
		if (SaveManager.musicEnabled) {
			// Only the exact volumes 0 and 1 are switched, so any other volume is left unchanged.
			if (music.volume == 0) {
				music.volume = 1;
			}
		}
		if (!SaveManager.musicEnabled) {
			if (music.volume == 1) { 
				music.volume = 0;
			}
		}

		if (Screen.height != oldHeight || Screen.width != oldWidth) {
			// The layout uses a box that is four fifths of the width, capped at the height, and
			// scales from a 1080-unit design. At 800x480, 640 is capped to 480, so ratio is about
			// 0.444 and the play button is 163 wide.
			int size = (int)((Screen.width / 5f) * 4f);
			if (size > Screen.height) size = Screen.height;
			
			float ratio = size / 1080f;
			
			playButton.width = (int)(ratio * 368);
			playButton.transform.localPosition = new Vector3(0, -ratio * 70);
			
			background.width = ratio * 1920;
			
			logo.transform.localPosition = new Vector3(0, ratio * 315);
			logo.width = ratio * 588;
			
			soundButton.width = 175 * ratio;
			soundButton.transform.localPosition = new Vector3(-ratio*330, -ratio*100);
			
			musicButton.width = 175 * ratio;
			musicButton.transform.localPosition = new Vector3(-ratio*255, -ratio*280);
			
			achievementsButton.width = 175 * ratio;
			achievementsButton.transform.localPosition = new Vector3(ratio*330, -ratio*100);
			
			optionsButton.width = 175 * ratio;
			optionsButton.transform.localPosition = new Vector3(ratio*255, -ratio*280);

			cheatButton.width = 15 * ratio;
			cheatButton.transform.localPosition = new Vector3(125 * ratio, 385 * ratio, -5);

			moreGamesButton.width = 378 * ratio;
			moreGamesButton.transform.localPosition = new Vector3(0, -ratio*440);
		}
	}
}
