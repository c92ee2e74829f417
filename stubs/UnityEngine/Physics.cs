// Stands in for UnityEngine.Physics ray casts against box and sphere colliders (by their world bounds), and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		// World axis-aligned box of the collider.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		// Distance along the ray to the collider, or -1.
		internal virtual float Hit(Ray ray)
		{
			float d;
			return bounds.IntersectRay(ray, out d) ? d : -1f;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 e = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds { get { float r = WorldRadius * 2f; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r)); } }
		internal override float Hit(Ray ray)
		{
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
			// A ray starting inside the sphere hits at distance 0 here, whereas Unity's ray casts
			// skip colliders that contain the ray's origin.
			if (c <= 0f) return 0f;
			float disc = b * b - c;
			if (disc < 0f || b > 0f) return -1f;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		// Hits of enabled colliders on active objects in the mask, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in EngineLoop.objects) {
				if (go.destroyed || !go.active || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					if (col == null || col.destroyed || !col.enabled) continue;
					float d = col.Hit(ray);
					if (d < 0f || d > distance) continue;
					// The normal is the reversed ray direction, not the surface normal that Unity
					// reports.
					hits.Add(new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d), normal = -ray.direction });
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		// The built-in layers; the project's own layer names are not known here (-1, as Unity gives for an unknown name).
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}
}
