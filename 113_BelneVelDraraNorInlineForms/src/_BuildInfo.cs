internal static class _BuildInfo
{
	// Internal build number
	internal const int BuildNumber = 161;

	// Internal build version
	internal const string BuildString = "0161";

	// ActualVersion
	internal const string ActualVersion = "8.6.2";

	// BuildVersion
	internal const string BuildVersion = "V8.6.2_Build0161";

	// BuildPrefix
	internal const string BuildPrefix = "VSSBuild";

	// Build Time as UCT
	internal const string BuildTime = "2019-03-05 09:24:15Z";

	// Some convenience properties
	internal const string ProductName = "VKR C";
	internal const string ProductVersion = "8.6";
	internal const string Company = "Example Robotics Corp";
	internal const string Copyright = "(c)2019 Example Robotics Corp";
	internal const string BuildLabel = "VKR_C_V8.6.2_Build0161";
	internal const bool IsOfficialBuild = true;
#if DEBUG
	internal const bool DebugDefined = true;
#else
	internal const bool DebugDefined = false;
#endif

}
