/// <summary>
/// Holds compile-time build identification constants: the build number as an integer and as
/// strings, version strings built from it, product and company labels, a build timestamp, and flags
/// marking official and debug builds.
/// </summary>
internal static class _BuildInfo {
    internal const int BuildNumber = 3247;
    internal const string BuildString = "3247";
    internal const string BuildStringExt = "6.0.31.3247";
    internal const string ActualVersion = "6.0.31";
    internal const string BuildVersion = "V6.0.31_Build3247";
    internal const string BuildPrefix = "";
    internal const string BuildTime = "2024-06-25 04:32:46Z";
    internal const string ProductName = "WorkVisual";
    internal const string ProductVersion = "6.0";
    internal const string Company = "BelneVel GmbH";
    internal const string Copyright = "(c)2024 BelneVel GmbH";
    internal const string BuildLabel = "WorkVisual_V6.0.31_Build3247";
    internal const bool IsOfficialBuild = false;
    internal const bool DebugDefined = false;
}
