/*
 * Static shorthand that builds a Rect from position and size.
 */
using UnityEngine;

public class GUIUtil{


	public static Rect Rect(float x, float y, float width, float height){

		return new Rect(x,y,width,height);

	}



}
