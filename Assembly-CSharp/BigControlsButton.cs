/*
 * Flips the big-controls setting and saves it; each physics step sets the button's material to
 * match the flag.
 */
using UnityEngine;

public class BigControlsButton : Button {
	public Material onMaterial, offMaterial;
	
	void FixedUpdate() {
		if(SaveManager.bigControls && renderer.sharedMaterial != onMaterial)
			renderer.sharedMaterial = onMaterial;
		if(!SaveManager.bigControls && renderer.sharedMaterial != offMaterial)
			renderer.sharedMaterial = offMaterial;
	}
	
	public override void Action () {
		SaveManager.bigControls = !SaveManager.bigControls;
		// The new value is written out at once.
		SaveManager.Save();
	}
}
