/// <summary>
/// Holds the compile-time build constants: the build number as an int and as strings, the version
/// strings, build time, product labels, and flags for official and debug builds.
/// </summary>
internal static class _BuildInfo {
	/// <summary>
	/// Each const value is inlined wherever it is used, so a change here takes effect only after
	/// the code that reads it is recompiled.
	/// </summary>
	internal const int BuildNumber = 59;
	internal const string BuildString = "59";
	internal const string BuildStringExt = "1.3.0.59";
	internal const string ActualVersion = "1.3.0";
	internal const string BuildVersion = "V1.3.0_Build59";
	internal const string BuildPrefix = "";
	internal const string BuildTime = "2025-02-19 06:13:04Z";
	internal const string ProductName = "LANDALIA.Sim ArcWelding AddOn";
	internal const string ProductVersion = "1.3.059";
	internal const string Company = "LANDALIA Deutschland GmbH";
	internal const string Copyright = "(c)2025 LANDALIA Deutschland GmbH";
	internal const string BuildLabel = "LANDALIA.Sim_ArcWelding_AddOn_1.3.0.59";
	internal const bool IsOfficialBuild = false;
	internal const bool DebugDefined = false;
}
