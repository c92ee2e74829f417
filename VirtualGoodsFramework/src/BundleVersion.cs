/// <summary>
/// The build's version string (Unity builds generated this class). Bootstrapper compares it with the
/// first line of the version page, and AssetManager puts it in place of $version in the bundle URL.
/// </summary>
public static class BundleVersion
{
	public const string version = "1.0";

	public static string AsString()
	{
		return version;
	}
}
