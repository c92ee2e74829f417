/*
 * Contract for objects that can be switched off or on by a flag.
 */
using UnityEngine;

public interface Disableable {
	void Disable(bool disable);
}
