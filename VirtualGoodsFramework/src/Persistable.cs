/*
 * Contract for objects that save and restore themselves, keyed by an id.
 */
using UnityEngine;

public interface Persistable {
	string GetId();
	void Persist(Persister persister);
	void Unpersist(Unpersister unpersister);
}
