/*
 * Shows and loads one level at save index (stage-1)*4+level; Init loads save data before reading
 * the unlock flag, and locked levels ignore clicks.
 */
using UnityEngine;
using System;

public class LevelSelectButton : Button {
	public int stage=1;
	public int level=1;
	
	public Material on;
	public Material off;
	
	public override void Init () {
		SaveManager.Init();
		
		renderer.sharedMaterial = SaveManager.levelUnlocked[(stage-1)*4+level] ? on : off;
	}
	
	public override void Action() {
		if (SaveManager.levelUnlocked[(stage-1)*4+level]) {
			LevelSelection.instance.Close();
			LoadingScreen.instance.LoadLevelInt((stage-1)*4+level);
		}
	}
}
