/*
 * Plain option sets for pathfinding settings: coordinate handedness, physics check shape, path
 * simplification, node placement, graph source, link kinds, neighbour count, height sampling,
 * debug display and cost formula.
 */
using UnityEngine;

namespace AstarClasses
{
	public enum CoordinateSystem { LeftHanded, RightHanded }

	public enum PhysicsType { OverlapSphere, TouchSphere, TouchCapsule, Raycast }

	public enum Simplify { None, Simple, Full}

	public enum MeshNodePosition { Edge, Center }

	public enum GridGenerator {Grid, Texture, Mesh, Bounds, List, Procedural}

	public enum LinkType {Link, NodeDisabler, NodeEnabler, Disabler};

	public enum IsNeighbour {Eight, Four}

	public enum Height { Flat, Terrain, Raycast}

	public enum DebugMode {Areas, Angles, H, G, F }

	public enum Formula {HG, H, G}

	public enum UpDown { Up, Down }
	
}
