/*
 * Horizontal anchor points: left, right or centre.
 */
using UnityEngine;

public enum HAnchor {
	Left,
	Right,
	Center
}
