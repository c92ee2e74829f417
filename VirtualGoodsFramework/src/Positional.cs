/// <summary>
/// Contract for objects that expose a read-write X, Y and Z position.
/// </summary>
public interface Positional {
	float X { get; set; }
	float Y { get; set; }
	float Z { get; set; }
}
