/*
 * Draws a map of five stages, each opening into four level sprites, and zooms and pans it as a
 * stage is chosen or left. Start caches every sprite's starting local position and width.
 * FixedUpdate rebuilds all positions and widths from those cached values, the screen size and the
 * current zoom, so the scaling never compounds. SelectStage and Open only set targets and
 * visibility, and FixedUpdate eases zoom toward them. selectedStage is -1 on the overview and a
 * 1-based stage number otherwise.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {
	public GameObject background;
	public Sprite backButton;
	public GameObject unterwelt;
	public Sprite stage1;
	public Sprite stage2;
	public Sprite stage3;
	public Sprite stage4;
	public Sprite stage5;

	public Sprite stage1_1;
	public Sprite stage1_2;
	public Sprite stage1_3;
	public Sprite stage1_4;

	public Sprite stage2_1;
	public Sprite stage2_2;
	public Sprite stage2_3;
	public Sprite stage2_4;

	public Sprite stage3_1;
	public Sprite stage3_2;
	public Sprite stage3_3;
	public Sprite stage3_4;

	public Sprite stage4_1;
	public Sprite stage4_2;
	public Sprite stage4_3;
	public Sprite stage4_4;

	public Sprite stage5_1;
	public Sprite stage5_2;
	public Sprite stage5_3;
	public Sprite stage5_4;

	public Sprite musicButton;
	public Sprite soundButton;
	
	protected Sprite[] stages;
	protected Sprite[][] levels;

	/// <summary>
	/// Unscaled layout captured in Start, which FixedUpdate multiplies by the current size on each
	/// pass.
	/// </summary>
	protected Vector3[] stageOffsets;
	protected Vector3[][] levelsOffsets;

	protected int[] stagesWidths;
	protected int[][] levelsWidths;

	protected Vector2 zoomTo=new Vector2(0,0);
	public int selectedStage=-1;
	
	/// <summary>
	/// Stage left by the last Back; the zoom-out branch checks it to fade the underworld overlay,
	/// since selectedStage is already -1 by then.
	/// </summary>
	protected int previousStage = -1;

	/// <summary>
	/// Runs from 1 on the overview to 1 + zoomAdd inside a stage; (zoom-1)/zoomAdd is the 0-to-1
	/// progress used for the fade and the pan.
	/// </summary>
	protected float zoom=1;
	
	protected float toZoom=1;

	protected Vector2 toZoomTo=new Vector2(0,0);

	public MainMenu mainMenu;

	// Use this for initialization
	void Start () {
		stages = new Sprite[] { stage1, stage2, stage3, stage4, stage5 };
		levels = new Sprite[][] { new Sprite[] { stage1_1, stage1_2, stage1_3, stage1_4 }, new Sprite[] { stage2_1, stage2_2, stage2_3, stage2_4 }, new Sprite[] { stage3_1, stage3_2, stage3_3, stage3_4 }, new Sprite[] { stage4_1, stage4_2, stage4_3, stage4_4 }, new Sprite[] { stage5_1, stage5_2, stage5_3, stage5_4 } };

		stageOffsets = new Vector3[stages.Length];
		levelsOffsets = new Vector3[stages.Length][];
		
		stagesWidths = new int[stages.Length];
		levelsWidths = new int[stages.Length][];
		
		for (int i=0;i<stages.Length;i++) {
			stageOffsets[i] = stages[i].transform.localPosition;
			stagesWidths[i] = (int)stages[i].width;

			levelsOffsets[i] = new Vector3[levels[i].Length];
			levelsWidths[i] = new int[levels[i].Length];
			for (int j=0;j<levels[i].Length;j++) {
				levelsOffsets[i][j] = levels[i][j].transform.localPosition;
				levelsWidths[i][j] = (int)levels[i][j].width;
			}
		}
		instance = this;
	}
	
	/// <summary>
	/// stage is 1-based and must be 1 to 5.
	/// </summary>
	public void SelectStage(int stage) {
		for (int i=0;i<stages.Length;i++) {
			stages[i].renderer.enabled = false;
		}
		
		Vector3 minPos = new Vector3(100000,10000,0);
		Vector3 maxPos = new Vector3(-10000,-10000,0);
		
		for (int i=0;i<levels[stage-1].Length;i++) {
			levels[stage-1][i].renderer.enabled = true;
			
			if (minPos.x > levelsOffsets[stage-1][i].x) minPos.x = levelsOffsets[stage-1][i].x;
			if (minPos.y > levelsOffsets[stage-1][i].y) minPos.y = levelsOffsets[stage-1][i].y;
			if (maxPos.x < levelsOffsets[stage-1][i].x) maxPos.x = levelsOffsets[stage-1][i].x;
			if (maxPos.y < levelsOffsets[stage-1][i].y) maxPos.y = levelsOffsets[stage-1][i].y;
		}


		toZoomTo = stages[stage-1].GetComponent<StageSelectButton>().zoomTo;

		zoomAdd = Screen.width*1.5f/1024/2;
		if (zoomAdd > 0.5f) zoomAdd = 0.5f;
		zoomAdd=0.75f;
		// zoomAdd ends at 0.75, so the target zoom is 1.75.
		toZoom = 1+zoomAdd;
		
		selectedStage = stage;
	}
	
	public void Open() {
		transform.position = new Vector3 (0, 0, 50);

		// Target zoom 1 makes FixedUpdate ease the map back out.
		toZoom = 1;
		
		for (int i=0;i<stages.Length;i++) {
			stages[i].renderer.enabled = true;
			for (int j=0;j<levels[i].Length;j++) {
				levels[i][j].renderer.enabled = false;
			}
		}
	}

	public void Back() {
		// Inside a stage, Back returns to the overview; on the overview it leaves for the main
		// menu.
		if (selectedStage >= 0) {
			previousStage = selectedStage;
			selectedStage = -1;
			Open();
		} else {
			Close();
			MainMenu.instance.Open();
		}
	}

	public void Close() {
		transform.position = new Vector3 (0, 0, 600);
	}
	
	public static LevelSelection instance;

	protected int oldWidth=0;
	protected int oldHeight=0;
	
	protected float zoomAdd = 0.75f;

	void FixedUpdate () {
		if (selectedStage >= 0) {
			toZoomTo = stages[selectedStage-1].GetComponent<StageSelectButton>().zoomTo;
		}
		
		bool update = false;
		
		// Zoom moves 2 units per second and is clamped at the target, so going from 1 to 1.75
		// takes about 0.375 seconds.
		if (toZoom < zoom || toZoom > zoom) {
			if (zoom < toZoom) {
				zoom+=2*Time.deltaTime;
				if (zoom > toZoom) zoom = toZoom;
				
				if (selectedStage==3) {
					// Alpha equals zoom progress: 0 at zoom 1, 0.5 at 1.375 and 1 at 1.75.
					unterwelt.renderer.material.SetColor("_Color",new Color(1,1,1,(zoom-1)*(1/zoomAdd)));
				}
			}
			
			if (zoom > toZoom) {
				zoom-=2*Time.deltaTime;
				if (zoom < toZoom) zoom = toZoom;
				
				if (previousStage == 3) {
					unterwelt.renderer.material.SetColor("_Color",new Color(1,1,1,(zoom-1)*(1/zoomAdd)));
				}
			}

			// Pan scales with progress, so halfway through the zoom the map is shifted by half of
			// toZoomTo.
			zoomTo = toZoomTo * ((zoom-1) * (1/zoomAdd));
			update = true;
		}
		
		if (update || Screen.height != oldHeight || Screen.width != oldWidth) {
			int width = (int)(Screen.width/5f*4);
			if (width > Screen.height) width = Screen.height;
			
			float size = width/1080f;
			
			float size2 = size;
			// size becomes base scale times zoom, while size2 keeps the unzoomed base for the
			// buttons.
			size += (zoom-1)*size;

			// At 1920x1080 and zoom 1.75, -1680 loses to -960, so the buttons stay at the screen
			// edge while the map grows past it.
			float xOff = -1920*size/2;
			if (Screen.width/-2 > xOff) xOff = Screen.width/-2;
			
			background.transform.localScale=new Vector3(size,size,size);
			background.transform.localPosition=new Vector3(zoomTo.x,zoomTo.y,0)*size*zoom + new Vector3(0,0,100);
			// At base scale 1 on a 1920x1080 screen, the back button sits at (-860, 440).
			backButton.transform.localPosition = new Vector3(xOff+100*size2,width/2-100*size2,-1);
			
			
			
			musicButton.transform.localPosition = new Vector3(-xOff-100*size2,width/2-100*size2,-1);
			soundButton.transform.localPosition = new Vector3(-xOff-280*size2,width/2-100*size2,-1);
			backButton.width = 175*size2;
			musicButton.width = 175*size2;
			soundButton.width = 175*size2;
		
			for (int i=0;i<stages.Length;i++) {
				// Each sprite goes to its cached position times size plus the shared pan offset,
				// so the stages and levels move together.
				stages[i].transform.localPosition = stageOffsets[i]*size + new Vector3(zoomTo.x,zoomTo.y,0)*size*zoom;
				stages[i].width = stagesWidths[i]*size;
				for (int j=0;j<levels[i].Length;j++) {
					levels[i][j].transform.localPosition = levelsOffsets[i][j]*size  + new Vector3(zoomTo.x,zoomTo.y,0)*size*zoom;
					levels[i][j].width = levelsWidths[i][j]*size;
				}
			}
		}
	}
}
