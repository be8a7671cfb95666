/*
 * Holds default key bindings as static fields shared program-wide; KG_2DCharController copies the
 * primary left, right and two action keys in Start, so later changes reach only controllers
 * started afterwards.
 */
using UnityEngine;
using System;

[System.Serializable]
[AddComponentMenu("BeldeRo/Key Config")]
public class KG_ConfigKeys : MonoBehaviour
{
	public static KeyCode keyAction1_1 = KeyCode.Space;
	public static KeyCode keyAction1Alt_1 = KeyCode.UpArrow;
	public static KeyCode keyAction2_1 = KeyCode.LeftShift;
	public static KeyCode keyAction2Alt_1 = KeyCode.RightControl;
	public static KeyCode keyLeft_1 = KeyCode.LeftArrow;
	public static KeyCode keyLeftAlt_1 = KeyCode.A;
	public static KeyCode keyRight_1 = KeyCode.RightArrow;
	public static KeyCode keyRightAlt_1 = KeyCode.D;
	public static KeyCode keyMenu_1 = KeyCode.Escape;
}
