using UnityEngine;

/// <summary>
/// Level-end screen, shown by moving it to z 100 like the other screens.
/// </summary>
public class EndScreen : MonoBehaviour {
	public static EndScreen instance;

	void Start() {
		instance = this;
	}

	/// <summary>
	/// Also unlocks the next level, where it is within the list, and saves.
	/// </summary>
	public void Show() {
		SaveManager.Init();
		if (Application.loadedLevel + 1 < SaveManager.levelUnlocked.Count) {
			SaveManager.levelUnlocked[Application.loadedLevel + 1] = true;
			SaveManager.Save();
		}
		transform.position = new Vector3(0, 0, 100);
		SetGameCameras(false);
	}

	/// <summary>
	/// Off: only the GUI camera renders and the game pauses, as PauseButton does. On: the reverse,
	/// as CharacterSelection.Close does. HeatCamera may be absent.
	/// </summary>
	public static void SetGameCameras(bool on) {
		GameObject.Find("GUI Camera").GetComponent<Camera>().enabled = !on;
		if (GameObject.Find("HeatCamera") != null)
			GameObject.Find("HeatCamera").GetComponent<Camera>().enabled = on;
		GameObject.Find("_HUD").GetComponent<Camera>().enabled = on;
		GameObject.Find("_Main Camera").GetComponent<Camera>().enabled = on;
		PauseScreen.paused = !on;
	}
}
