using UnityEngine;

/// <summary>
/// A full-screen picture shown before or after a level; a click ends it.
/// </summary>
public class Cutscene : Button {
	public void Show() {
		transform.position = new Vector3(0, 0, 100);
		// The press that opened it must be released before a click counts.
		mouseDown = true;
	}

	public override void Action() {
		transform.position = new Vector3(0, -20000, 600);
		if (gameObject.name == "CutsceneBeginning")
			EndScreen.SetGameCameras(true);
		else if (gameObject.name == "CutsceneEnding")
			LoadingScreen.instance.LoadLevelInt(Application.loadedLevel + 1);
	}
}
