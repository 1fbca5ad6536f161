/// <summary>
/// Build constants compiled into the assembly; keep BuildNumber and the build strings consistent
/// when changing one.
/// </summary>
internal static class _BuildInfo
{
    internal const System.Int32 BuildNumber = 5117;
    internal const System.String BuildString = "5117";
    /// <summary>
    /// Joins ActualVersion, BuildPrefix and BuildNumber as version-prefix.number.
    /// </summary>
    internal const System.String BuildStringExt = "8.0.0-pink.5117";
    internal const System.String ActualVersion = "8.0.0";
    internal const System.String BuildVersion = "V8.0.0_Build5117";
    internal const System.String BuildPrefix = "pink";
    internal const System.String BuildTime = "2025-02-12 07:29:44Z";
    internal const System.String ProductName = "WorkVisual";
    internal const System.String ProductVersion = "8.0";
    internal const System.String Company = "Example Automation GmbH";
    internal const System.String Copyright = "(c)2025 Example Automation GmbH";
    /// <summary>
    /// Joins BuildPrefix, ProductName and BuildVersion.
    /// </summary>
    internal const System.String BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";
    internal const System.Boolean IsOfficialBuild = false;
    internal const System.Boolean DebugDefined = false;
}
