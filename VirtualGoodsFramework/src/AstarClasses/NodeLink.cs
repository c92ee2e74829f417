/*
 * Serializable record of a link between two positions, with a link type and a one-way flag.
 */
using UnityEngine;

namespace AstarClasses
{
	[System.Serializable]
	 
	public class NodeLink {
		public Vector3 fromVector;
		public Vector3 toVector;
		public LinkType linkType;
		public bool oneWay;
	}
}
