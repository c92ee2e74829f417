/*
 * Contract for objects that let callers set and read their Material.
 */
using UnityEngine;

public interface AcceptsMaterial {
	void SetMaterial(Material material);
	Material GetMaterial();
}
