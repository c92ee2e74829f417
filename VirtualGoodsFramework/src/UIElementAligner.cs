/*
 * Adds no members, so all behaviour comes from UserInterfaceObject.
 */
using UnityEngine;

public class UIElementAligner : UserInterfaceObject {
	
}
