/// <summary>
/// Every member is a const, so each value is copied into the assemblies that use it at their own
/// build time.
/// </summary>
internal static class _BuildInfo {
    internal const int BuildNumber = 161;
    internal const string BuildString = "0161";

    internal const string ActualVersion = "8.6.2";
    /// <summary>
    /// Evaluates to "V8.6.2_Build0161".
    /// </summary>
    internal const string BuildVersion = "V" + ActualVersion + "_Build" + BuildString;

    internal const string BuildPrefix = "VSSBuild";

    internal const string BuildTime = "2019-03-05 09:24:15Z";

    internal const string ProductName = "VKR C";
    internal const string ProductVersion = "8.6";
    internal const string Company = "LANDALIA Roboter GmbH";
    internal const string Copyright = "(c)" + "2019" + " " + Company;

    /// <summary>
    /// This is a literal, not built from ActualVersion and BuildString, so it must be changed by
    /// hand when either of them changes.
    /// </summary>
    internal const string BuildLabel = "VKR_C_V8.6.2_Build0161";

    internal const bool IsOfficialBuild = true;
    internal const bool DebugDefined = false;
}
