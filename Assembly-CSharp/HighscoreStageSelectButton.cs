/*
 * Lights the button for the stage pending in HighscoreScreen and, when another stage is clicked,
 * selects that stage's first level.
 */
using UnityEngine;

public class HighscoreStageSelectButton : Button {
	public int stage=1;
	public Material on;
	public Material off;
	
	void FixedUpdate () {
		Material toMaterial = HighscoreScreen.instance.newSelectedStage == stage ? on : off;
		if (renderer.sharedMaterial != toMaterial) renderer.sharedMaterial = toMaterial;
	}
	
	public override void Action() {
		if (HighscoreScreen.instance.newSelectedStage == stage) return;
		
		HighscoreScreen.instance.selectLevel(stage,1);
	}
}
