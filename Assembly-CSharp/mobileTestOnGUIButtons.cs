/*
 * Keeps a running frame-rate estimate and draws a bold, black, 16-point label.
 */
using UnityEngine;

[System.Serializable]
public class mobileTestOnGUIButtons : MonoBehaviour
{
	public float updateInterval = 0.5f;

	float accum = 0;
	int frames = 0;
	float timeleft;
	string fpsText = string.Empty;
	
	public Transform player;
	

	public virtual void Update()
	{
		timeleft -= Time.deltaTime;
		// Averages timeScale/deltaTime over each updateInterval; timeleft starts at zero, so the
		// very first frame already produces a two-decimal reading.
		accum += Time.timeScale / Time.deltaTime;
		frames += 1;

		if (timeleft <= 0)
		{
			fpsText = (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}

	}

	public virtual void OnGUI()
	{
		GUIStyle totalScoreStyle = new GUIStyle();
		totalScoreStyle.fontSize = 16;
		totalScoreStyle.fontStyle = FontStyle.Bold;
		totalScoreStyle.normal.textColor = Color.black;
		GUI.Label(new Rect(Screen.width / 2, 25, 100, 30), string.Empty, totalScoreStyle);

	}
}
