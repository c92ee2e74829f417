/*
 * Vertical alignment choices, with None as the first value.
 */
using UnityEngine;

public enum VAlign
{
	None,
	Top,
	Bottom,
	Center
}
