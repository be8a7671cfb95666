/*
 * Shows the TextMesh text for the language code in SaveManager.language and rewrites it only when
 * that code changes.
 */
using UnityEngine;

public class MultiLanguage : MonoBehaviour 
{
	public string german;
	public string english;
	public string turkish;

	protected string currentShown = string.Empty;

	private void FixedUpdate() 
	{
		if (currentShown != SaveManager.language)
		{
			currentShown = SaveManager.language;
			// Any code other than de or en shows the Turkish string.
			GetComponent<TextMesh>().text = currentShown == "de" ? german : currentShown == "en" ? english : turkish;
		}
	}
}
