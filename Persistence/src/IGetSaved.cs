public interface IGetSaved
{
	/// <summary>
	/// Called by implementers to store their own state.
	/// </summary>
	void Save();
}
