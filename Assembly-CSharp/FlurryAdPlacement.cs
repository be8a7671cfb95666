/*
 * Names three ad placements: a bottom banner, a top banner, or full screen.
 */
using UnityEngine;

public enum FlurryAdPlacement {
	BannerBottom,
	BannerTop,
	FullScreen
}
