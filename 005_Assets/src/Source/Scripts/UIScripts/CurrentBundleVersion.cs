// The build's version and bundle identifier (a file the build writes).
public static class CurrentBundleVersion
{
	public const string version = "3.30.3";
	public const string identifier = "com.obravel.elements";
}
