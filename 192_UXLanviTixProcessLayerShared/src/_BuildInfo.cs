/// <summary>
/// Build metadata constants. They are const, so their values are compiled into every assembly that
/// reads them.
/// </summary>
internal static class _BuildInfo
{
	internal const int BuildNumber = 76;
	internal const string BuildString = "76";
	internal const string BuildStringExt = "1.3.0.76";
	internal const string ActualVersion = "1.3.0";
	internal const string BuildVersion = "V1.3.0_Build76";
	internal const string BuildPrefix = "";
	internal const string BuildTime = "2025-02-19 06:12:27Z";
	internal const string ProductName = "LANDALIA.Sim ProcessLayer AddOn";
	internal const string ProductVersion = "1.3.076";
	internal const string Company = "LANDALIA Deutschland GmbH";
	internal const string Copyright = "(c)2025 LANDALIA Deutschland GmbH";
	internal const string BuildLabel = "LANDALIA.Sim_ProcessLayer_AddOn_1.3.0.76";
	internal const bool IsOfficialBuild = false;
	internal const bool DebugDefined = false;
}
