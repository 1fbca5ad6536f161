// ReSharper disable once CheckNamespace
internal static class _BuildInfo
{
	internal const int BuildNumber = 0;
	internal const string BuildString = "0000";
	internal const string ActualVersion = "1.0.0";
	internal const string BuildVersion = "V1.0.0_Build0000";
	internal const string BuildPrefix = "";
	internal const string BuildTime = "2000-01-01 01:23:45Z";
	internal const string ProductName = "LANDALIA.UpdateService";
	internal const string ProductVersion = "0.1";
	internal const string Company = "LANDALIA";
	internal const string Copyright = "(c) LANDALIA 2017";
	internal const string BuildLabel = "PrivateLANDALIA.UpdateService_V1.0.0_Build0000";

	internal const bool IsOfficialBuild =
#if OFFICIAL
	true;
#else
	false;
#endif

	internal const bool DebugDefined =
#if DEBUG
	true;
#else
	false;
#endif
}
