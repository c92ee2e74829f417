/*
 * Horizontal alignment choices, with None as the first value.
 */
using UnityEngine;

public enum HAlign
{
	None,
	Left,
	Right,
	Center
}
