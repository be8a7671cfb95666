/*
 * Names seven screen anchor positions: three along the top, the centre, and three along the
 * bottom.
 */
using UnityEngine;

public enum AdMobAdPlacement {
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}
