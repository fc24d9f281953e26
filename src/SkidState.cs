/*
 * Skid states: none, or building up a skid to the left or right.
 */
using UnityEngine;

public enum SkidState {
	SKID_NONE,
	SKID_ACCUMULATE_LEFT,
	SKID_ACCUMULATE_RIGHT
		};
