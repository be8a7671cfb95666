/*
 * Shows the on material while the saved language equals this button's language; clicking stores
 * that language and saves at once.
 */
using UnityEngine;

public class LanguageButton : Button {
	public Material onMaterial;
	public Material offMaterial;
	
	public string language;

	void FixedUpdate () {
		if (SaveManager.language == language && renderer.sharedMaterial != onMaterial) renderer.sharedMaterial = onMaterial;
		if (SaveManager.language != language && renderer.sharedMaterial != offMaterial) renderer.sharedMaterial = offMaterial;
	}
	
	public override void Action() {
		SaveManager.language = language;
		SaveManager.Save();
	}
}
