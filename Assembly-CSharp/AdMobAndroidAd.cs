/*
 * Lists five banner size options, numbered explicitly from zero to four.
 */
using UnityEngine;

public enum AdMobAndroidAd {
	phone320x50 = 0, 
	tablet300x250 = 1,
	tablet468x60 = 2,
	tablet728x90 = 3,
	smartBanner = 4,
}
