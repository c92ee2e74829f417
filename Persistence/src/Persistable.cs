/// <summary>
/// Implementations must read back exactly the elements, in the same order, that they write.
/// </summary>
public interface Persistable {
    string GetId();
    void Persist(Persister persister);
	void Unpersist(Unpersister unpersister);
}
