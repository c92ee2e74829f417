/*
 * Array list of XML nodes, with stack-style push and pop at index zero.
 */
using System.Collections;
using UnityEngine;

public class XMLNodeList : ArrayList {
	public XMLNodeList() {
	}
	
	public object Pop()
	{
		object o = this[0];
		RemoveAt(0);
		return o;
	}
	public void Push(object o)
	{
		Insert(0, o);
	}
}
