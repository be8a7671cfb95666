/*
 * Shows saved progress, either totals over all levels or figures for one chosen level, and slides
 * each stage's four level tiles sideways when the stage changes. selectLevel records the wanted
 * stage and level in newSelectedStage/newSelectedLevel, refreshes the text through updateValues
 * and restarts phase. Update then animates the tiles until phase reaches 1, and only then copies
 * the new values into selectedStage/selectedLevel. Stage 0 means the totals view and has no tiles.
 * Start must run before Open or selectLevel, since both read levels, and it publishes the static
 * instance that the stage buttons call.
 */
using UnityEngine;

public class HighscoreScreen : MonoBehaviour {

	public Sprite backButton;
	public Sprite soundButton;
	public Sprite musicButton;
	public Sprite background;
	public Sprite banana;
	public TextMesh bananaCount;
	public Sprite coin;
	public TextMesh coinCount;
	public Sprite hourglass;
	public Sprite pinguinNormal;
	public TextMesh pinguinCount;
	public Sprite pinguinKanone;
	public TextMesh pinguinKanoneCount;
	public Sprite pinguinPanzer;
	public TextMesh pinguinPanzerCount;
	public Sprite pinguinPanzerKanone;
	public TextMesh pinguinPanzerKanoneCount;
	public Sprite playButton;
	public Sprite roflcopter;
	public TextMesh roflcopterCount;
	public Sprite roflcopterKanone;
	public TextMesh roflcopterKanoneCount;
	public TextMesh score;
	public TextMesh time;
	public Sprite worldAll;
	public Sprite world1;
	public Sprite world2;
	public Sprite world3;
	public Sprite world4;
	public Sprite world5;

	public Sprite world1_1;
	public Sprite world1_2;
	public Sprite world1_3;
	public Sprite world1_4;

	public Sprite world2_1;
	public Sprite world2_2;
	public Sprite world2_3;
	public Sprite world2_4;

	public Sprite world3_1;
	public Sprite world3_2;
	public Sprite world3_3;
	public Sprite world3_4;

	public Sprite world4_1;
	public Sprite world4_2;
	public Sprite world4_3;
	public Sprite world4_4;

	public Sprite world5_1;
	public Sprite world5_2;
	public Sprite world5_3;
	public Sprite world5_4;
	
	/// <summary>
	/// Five rows, one per stage, each holding that stage's four tile sprites in order; the row
	/// index is the stage number minus one, filled in Start.
	/// </summary>
	protected Sprite[][] levels;

	/// <summary>
	/// selectedStage/selectedLevel name the stage whose tiles rest on screen; the newSelected pair
	/// is the pending choice that the text already shows and the stage buttons highlight.
	/// </summary>
	public int selectedStage;
	public int selectedLevel;
	public int newSelectedStage;
	public int newSelectedLevel;

	/// <summary>
	/// Slide progress from 0 to 1; it rises by 3 per second, so a slide takes about a third of a
	/// second.
	/// </summary>
	protected float phase;

	public static HighscoreScreen instance;

	public void selectLevel (int stage, int level) {
		// Re-selecting the pending choice does nothing, so it neither reformats the text nor
		// restarts the slide.
		if (newSelectedStage == stage && newSelectedLevel == level) return;
		
		// A different stage was still sliding in: its tiles jump straight offscreen to x -2000, so
		// only the old stage and the newly chosen stage take part in the restarted slide.
		if (newSelectedStage != selectedStage && newSelectedStage != 0) {
			for (int i=0;i<levels[newSelectedStage-1].Length;i++) {
				levels[newSelectedStage-1][i].transform.localPosition = new Vector3(-2000,levels[newSelectedStage-1][i].transform.localPosition.y, levels[newSelectedStage-1][i].transform.localPosition.z);
			}
		}
		
		// Back to the stage still shown: its tiles return to rest, as no slide runs.
		if (stage == selectedStage && stage != 0) {
			for (int i=0;i<levels[stage-1].Length;i++) {
				// Rest x is -285 + i*190, giving -285, -95, 95 and 285 for the four tiles, centred
				// on 0; Update slides toward the same slots.
				levels[stage-1][i].transform.localPosition = new Vector3(-285+i*190,levels[stage-1][i].transform.localPosition.y, levels[stage-1][i].transform.localPosition.z);
			}
		}
		
		newSelectedStage = stage;
		newSelectedLevel = level;
		updateValues();
		
		// Restarting at 0 makes Update slide from selectedStage toward the new stage.
		phase = 0;
	}

	public void Show() {
	}

	// Use this for initialization
	void Start () {
		levels = new Sprite[][] { new Sprite[] { world1_1, world1_2, world1_3, world1_4 }, new Sprite[] { world2_1, world2_2, world2_3, world2_4 }, new Sprite[] { world3_1, world3_2, world3_3, world3_4 }, new Sprite[] { world4_1, world4_2, world4_3, world4_4 }, new Sprite[] { world5_1, world5_2, world5_3, world5_4 } };
		instance = this;
	}

	public void Close() {
		transform.position = new Vector3 (0, 0, 600);
	}

	/// <summary>
	/// Builds the text from the last digit backwards and puts a dot before every third digit
	/// counted from the right; for 1234567 the loop yields 7, 67, 567, then .567 and 4.567, ending
	/// at 1.234.567.
	/// </summary>
	protected string addPoints(int num) {
		int i=0;
		string shown = num.ToString();
		string s="";
		
		for (i=0;i<shown.Length;i++) {
			if (i %3 == 0 && i != shown.Length && i != 0) s = "." + s;
			s = shown.Substring(shown.Length-i-1,1) + s;
		}
		return s;
	}
	
	protected void updateValues() {
		// Stage 0 sums every level's bananas, coins and scores; coins and scores are read at the
		// same indices, so they need at least as many entries as bananas.
		if (newSelectedStage == 0) { 
			int totalBananas=0;
			int totalCoins=0;
			int totalscore=0;
			for (int i=0;i<SaveManager.bananas.Count;i++) {
				totalBananas+= SaveManager.bananas[i];
				totalCoins+= SaveManager.coins[i];
				totalscore+= SaveManager.scores[i];
			}
			
			bananaCount.text = addPoints(totalBananas)+"x";
			coinCount.text = totalCoins+"x";
			
			score.text = addPoints(totalscore);

			// completeTime becomes h:mm:ss, with minutes and seconds padded to two digits and
			// hours left unpadded; 3725 gives 1, 02 and 05, so 1:02:05.
			string s = (SaveManager.completeTime%60)+"";
			if (s.Length==1) s = "0"+s;
			string m = (Mathf.FloorToInt(SaveManager.completeTime/60)%60)+"";
			if (m.Length==1) m = "0"+m;
			string h = Mathf.FloorToInt(SaveManager.completeTime/60/60)+"";
			time.text = h+":"+m+":"+s;
			
			
			pinguinCount.text = SaveManager.allEnemies1+"x";
			pinguinPanzerCount.text =SaveManager.allEnemies2+"x";
			pinguinKanoneCount.text = SaveManager.allEnemies3 +"x";
			pinguinPanzerKanoneCount.text = SaveManager.allEnemies4+"x";
			roflcopterCount.text = SaveManager.allEnemies5+"x";
			roflcopterKanoneCount.text = SaveManager.allEnemies6+"x";
			
			// The totals view hides the time text and hourglass; the per-level branch turns them
			// back on.
			time.renderer.enabled = false;
			hourglass.renderer.enabled = false;
		} else {
			time.renderer.enabled = true;
			hourglass.renderer.enabled = true;
		
			// Save lists are indexed by (stage-1)*4 + level, so stage 2, level 3 reads entry 7;
			// LevelSelectButton uses the same formula.
			int selected = (newSelectedStage-1) *4 + newSelectedLevel;
			// A score of 0 is taken as never played, so every figure shows ?? instead.
			if (SaveManager.scores[selected] == 0) {
				bananaCount.text = "??";
				coinCount.text = "??";
				score.text = "??";
				time.text = "??";
				
				pinguinCount.text = "??";
				pinguinPanzerCount.text = "??";
				pinguinKanoneCount.text = "??";
				pinguinPanzerKanoneCount.text = "??";
				roflcopterCount.text = "??";
				roflcopterKanoneCount.text = "??";
			} else {
				bananaCount.text = SaveManager.bananas[selected]+"/99";
				coinCount.text = SaveManager.coins[selected]+"/3";
				score.text = addPoints(SaveManager.scores[selected]);

				// Per-level time is m:ss, and minutes are not wrapped into hours, so 125 shows as
				// 2:05.
				string s = (SaveManager.time[selected]%60)+"";
				if (s.Length==1) s = "0"+s;
				string m = Mathf.FloorToInt(SaveManager.time[selected]/60)+"";
				time.text = m+":"+s;
				
				
				pinguinCount.text = SaveManager.enemies1[selected]+"/"+SaveManager.maxEnemies1[selected];
				pinguinPanzerCount.text = SaveManager.enemies2[selected]+"/"+SaveManager.maxEnemies2[selected];
				pinguinKanoneCount.text = SaveManager.enemies3[selected]+"/"+SaveManager.maxEnemies3[selected];
				pinguinPanzerKanoneCount.text = SaveManager.enemies4[selected]+"/"+SaveManager.maxEnemies4[selected];
				roflcopterCount.text = SaveManager.enemies5[selected]+"/"+SaveManager.maxEnemies5[selected];
				roflcopterKanoneCount.text = SaveManager.enemies6[selected]+"/"+SaveManager.maxEnemies6[selected];
			}
		}
	}

	public void Open() {
		transform.position = new Vector3 (0, 0, 100);
		
		// Opening always resets to the totals view with no slide pending, every stage's tiles
		// offscreen.
		foreach (Sprite[] stage in levels) {
			foreach (Sprite tile in stage) {
				tile.transform.localPosition = new Vector3(-2000, tile.transform.localPosition.y, tile.transform.localPosition.z);
			}
		}
		selectedStage = 0;
		selectedLevel = 0;
		newSelectedLevel = 0;
		newSelectedStage = 0;
		updateValues();
	}

	protected int oldWidth=0;
	protected int oldHeight=0;

	// Update is called once per frame
	void Update () {
		// Animation runs only while a stage change is pending; phase is clamped to 1 so the
		// equality check below fires and commits the change.
		if (phase < 1 && selectedStage != newSelectedStage) {
			phase += Time.deltaTime*3;
			if (phase > 1) phase = 1;
			
			// Moving to a higher stage brings the new tiles in from x 2000 and pushes the old ones
			// out to -2000; moving lower, including back to 0, mirrors this.
			int dir = newSelectedStage > selectedStage ? 1 : -1;
			
			if (newSelectedStage > 0) {
				for (int i=0;i<levels[newSelectedStage-1].Length;i++) {
					float start = 2000*dir;
					// Linear blend from the offscreen start to the rest slot; at phase 0.5 the
					// first tile of a forward slide sits at 2000 + (-285-2000)*0.5 = 857.5.
					levels[newSelectedStage-1][i].transform.localPosition = new Vector3(start+(-285+i*190-start)*phase,levels[newSelectedStage-1][i].transform.localPosition.y, levels[newSelectedStage-1][i].transform.localPosition.z);
				}
			}
			
			if (selectedStage > 0) {
				for (int i=0;i<levels[selectedStage-1].Length;i++) {
					float start = 2000*-dir;
					// Uses 1-phase so the old tiles begin at their rest slots and end offscreen.
					levels[selectedStage-1][i].transform.localPosition = new Vector3(start+(-285+i*190-start)*(1-phase),levels[selectedStage-1][i].transform.localPosition.y, levels[selectedStage-1][i].transform.localPosition.z);
				}
			}
			if (phase == 1) {
				selectedStage = newSelectedStage;
				selectedLevel = newSelectedLevel;
			}
		}
		if (Screen.height != oldHeight || Screen.width != oldWidth) {
			// Scale is min(80% of screen width, screen height)/1080; at 1920x1080 the two give
			// 1536 and 1080, so the scale is 1.
			int width = (int)(Screen.width/5f*4);
			if (width > Screen.height) width = Screen.height;
		
			float size = width/1080f;
			
			transform.localScale = new Vector3(size,size,1);
			
			// xOff is the left edge in local units: -960 unless the screen is narrower. At
			// 1080x1920 the scale is 0.8 and xOff becomes -540/0.8 = -675, keeping the buttons
			// inside the view.
			float xOff = -1920/2;
			if (Screen.width/-2/size > xOff) xOff = Screen.width/-2/size;
		
			backButton.transform.localPosition = new Vector3(xOff+100,434,-11);
			musicButton.transform.localPosition = new Vector3(-xOff-100,434,-11);
			soundButton.transform.localPosition = new Vector3(-xOff-260,434,-11);
		}
	}
}
