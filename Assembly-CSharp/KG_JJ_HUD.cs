/*
 * Draws a HUD with IMGUI from one texture atlas: two corner panels and three hearts, each a screen
 * rectangle paired with a normalized region of UItex.
 */
using UnityEngine;
using System;

[System.Serializable]
public class KG_JJ_HUD : MonoBehaviour
{
public Texture2D UItex;
private Rect HUD_TL_pos = new Rect(0, 0, 230, 160);
private Rect HUD_TL = new Rect(0.001953125f, 0.1796875f, 0.224609375f, 0.3125f);
/// <summary>
/// Screen.width is read once when the component is created, so this right-aligned panel keeps that
/// position.
/// </summary>
private Rect HUD_TR_pos = new Rect(Screen.width - 230, 0, 230, 160);
private Rect HUD_TR = new Rect(0.52734375f, 0.68359375f, 0.224609375f, 0.3125f);
//Hearts
private Rect HUD_Heart1_pos = new Rect(52, 11, 56, 56);
private Rect HUD_Heart2_pos = new Rect(97, 21, 56, 56);
private Rect HUD_Heart3_pos = new Rect(142, 31, 56, 56);

public void OnGUI () {
	GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
	GUI.DrawTextureWithTexCoords(HUD_TL_pos, UItex, HUD_TL);
	GUI.DrawTextureWithTexCoords(HUD_TR_pos, UItex, HUD_TR);
	
		//hearts
		float h1 = 444;
		float h2 = 444;
		float h3 = 444;
		
		// Turns a row on a 512 scale counted from the top into a texture v counted from the
		// bottom: h 444 gives 68/512, about 0.133.
		Rect Heart1 = new Rect (0.580078125f, (512 - h1)/512, 0.0546875f, 0.109375f); 
		Rect Heart2 = new Rect (0.580078125f, (512 - h2)/512, 0.0546875f, 0.109375f);
		Rect Heart3 = new Rect (0.580078125f, (512 - h3)/512, 0.0546875f, 0.109375f);
		
		GUI.DrawTextureWithTexCoords(HUD_Heart1_pos, UItex, Heart1);
		GUI.DrawTextureWithTexCoords(HUD_Heart2_pos, UItex, Heart2);
		GUI.DrawTextureWithTexCoords(HUD_Heart3_pos, UItex, Heart3);
	GUI.EndGroup();
}
}
