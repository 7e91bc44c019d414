/*
 * Banner size choices as integer codes, numbered from one, not zero.
 */
using UnityEngine;

public enum GADBannerSize {
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5
}
