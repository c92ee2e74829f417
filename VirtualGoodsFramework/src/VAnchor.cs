/*
 * Vertical anchor points: top, bottom or centre.
 */
using UnityEngine;

public enum VAnchor {
	Top,
	Bottom,
	Center
}
