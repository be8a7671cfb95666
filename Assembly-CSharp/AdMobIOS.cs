/*
 * Declares two enums, one of five banner sizes and one of seven screen anchor positions.
 */
using UnityEngine;

public enum AdMobBanner{ 
	Phone_320x50,
	Tablet_300x250,
	Tablet_468x60,
	Tablet_728x90,
	SmartBanner
}

public enum AdMobLocation{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}
