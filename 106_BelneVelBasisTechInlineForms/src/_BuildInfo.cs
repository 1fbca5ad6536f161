/// <summary>
/// Holds compile-time build metadata as constants: a numeric build number with its string form,
/// version strings, a build prefix, a label combining them, a timestamp, product and company text,
/// and two boolean flags, both false.
/// </summary>
internal static class _BuildInfo
{
    internal const int BuildNumber = 5449;
    internal const string BuildString = "5449";
    internal const string ActualVersion = "8.6.3";
    internal const string BuildVersion = "V8.6.3_Build5449";
    internal const string BuildPrefix = "KSSBuild";
    internal const string BuildTime = "2019-07-29 12:36:47Z";
    internal const string ProductName = "KR C";
    internal const string ProductVersion = "8.6";
    internal const string Company = "BelneVel GmbH";
    internal const string Copyright = "(c)2019 BelneVel GmbH";
    internal const string BuildLabel = "KSSBuildKR_C_V8.6.3_Build5449";
    internal const bool IsOfficialBuild = false;
    internal const bool DebugDefined = false;
}
