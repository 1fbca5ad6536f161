// ReSharper disable InconsistentNaming

internal static class _BuildInfo
{
    internal const int      BuildNumber = 0;
    internal const string   BuildString = "0000";
    internal const string   ActualVersion = "1.0.0";
    /// <summary>
    /// A literal spelled from ActualVersion and BuildString, so all three must be changed together,
    /// since nothing here derives it.
    /// </summary>
    internal const string   BuildVersion = "V1.0.0_Build0000";
    internal const string   BuildPrefix = "";
    internal const string   BuildTime = "2000-01-01 01:23:45Z";
    internal const string   ProductName = "LANDALIA.UpdateService";
    internal const string   ProductVersion = "0.1";
    internal const string   Company = "LANDALIA";
    internal const string   Copyright = "(c) LANDALIA 2017";
    /// <summary>
    /// Ends with the BuildVersion text after ProductName, so it too goes stale if either of those
    /// is edited alone.
    /// </summary>
    internal const string   BuildLabel = "PrivateLANDALIA.UpdateService_V1.0.0_Build0000";
    internal const bool     IsOfficialBuild = false;
    internal const bool     DebugDefined = false;
}
