/*
 * Shows elapsed play time as mm:ss on this object's TextMesh, adding frame time in Update except
 * while PauseScreen.paused is set.
 */
using UnityEngine;

[System.Serializable]
public class KG_JJ_Timer : MonoBehaviour
{
	public string levelTime;

	public float startTime;
	protected float timer;

	public virtual void Start()
	{

		startTime = Time.fixedTime;

	}

	public virtual void Update()
	{
		if (PauseScreen.paused)
			return;

		timer += Time.deltaTime;
		int minutes = Mathf.FloorToInt(timer / 60f);
		// For example, a timer of 125.7 gives minutes 2 and seconds 5, shown as "02:05".
		int seconds = Mathf.FloorToInt(timer - minutes * 60);
		levelTime = string.Format("{0:00}:{1:00}", minutes, seconds);

		((TextMesh)GetComponent(typeof(TextMesh))).text = levelTime;

	}
}
