/*
 * A button that opens a fixed web address with Application.OpenURL.
 */
using UnityEngine;


public class MoreGamesButton : Button {
	
	public override void Action () {
		Application.OpenURL("http://apps.studio.example/neutral/jungle-jump");
	}
}
