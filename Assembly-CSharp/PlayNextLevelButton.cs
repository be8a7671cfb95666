using UnityEngine;


/// <summary>
/// Hides the end screen. Then it plays the scene's CutsceneEnding, if one exists, or else loads the
/// next build index through LoadingScreen.
/// </summary>
public class PlayNextLevelButton : Button {
	
	public override void Action () {
		EndScreen.instance.transform.position = new Vector3(0, -20000, 600);

		GameObject cut = GameObject.Find("CutsceneEnding");
		if (cut != null) {
			cut.GetComponent<Cutscene>().Show();
		}
		else {
			LoadingScreen.instance.LoadLevelInt(Application.loadedLevel + 1);
		}
	}
}
