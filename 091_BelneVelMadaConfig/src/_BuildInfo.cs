/// <summary>
/// Compile-time constants that describe the build, and being const their values are copied into any
/// assembly that uses them. The composite strings are joined from the others: BuildStringExt, for
/// example, is ActualVersion, a hyphen, BuildPrefix, a dot and BuildString, and C# allows these
/// references whatever the declaration order.
/// </summary>
internal static class _BuildInfo {
    internal const bool IsOfficialBuild = false;
    internal const string Company = "BelneVel GmbH";
    internal const string Copyright = "(c)2025 BelneVel GmbH";
    internal const string ProductName = "WorkVisual";
    internal const string ProductVersion = "8.0";
    internal const int BuildNumber = 5117;
    internal const string BuildString = "5117";
    internal const string BuildVersion = "V" + ActualVersion + "_Build" + BuildString;
    internal const string BuildLabel = BuildPrefix + ProductName + "_" + BuildVersion;
    internal const string BuildStringExt = ActualVersion + "-" + BuildPrefix + "." + BuildString;
    internal const string ActualVersion = "8.0.0";
    internal const string BuildPrefix = "pink";
    internal const string BuildTime = "2025-02-12 07:29:44Z";
    internal const bool DebugDefined = false;
}
