/// <summary>
/// Provides general build and application information.
/// </summary>
static class _BuildInfo
{
    /// <summary>
    /// Holds the version of this build.
    /// </summary>
    internal const int BuildNumber = 5117;

    /// <summary>
    /// Holds the version of this build in a string format.
    /// </summary>
    internal const string BuildString = "5117";

    /// <summary>
    /// Holds the version of this build including a pre-release identifier or official build tag.
    /// </summary>
    internal const string BuildStringExt = "8.0.0-pink.5117";

    /// <summary>
    /// Holds the real product version of the application which built this assembly.
    /// </summary>
    internal const string ActualVersion = "8.0.0";

    /// <summary>
    /// Holds the version of this build in a string format.
    /// </summary>
    internal const string BuildVersion = "V8.0.0_Build5117";

    /// <summary>
    /// Holds the prefix of this build which identifies the team.
    /// </summary>
    internal const string BuildPrefix = "pink";

    /// <summary>
    /// Holds the build time (UTC) as string.
    /// </summary>
    internal const string BuildTime = "2025-02-12 07:29:44Z";

    /// <summary>
    /// Holds the corresponding product name.
    /// </summary>
    internal const string ProductName = "WorkVisual";

    /// <summary>
    /// Holds the corresponding product version.
    /// </summary>
    internal const string ProductVersion = "8.0";

    /// <summary>
    /// Holds the company name for application information.
    /// </summary>
    internal const string Company = "Example Automation GmbH";

    /// <summary>
    /// Holds the copyright information.
    /// </summary>
    internal const string Copyright = "(c)2025 Example Automation GmbH";

    /// <summary>
    /// Holds the build label.
    /// </summary>
    internal const string BuildLabel = BuildPrefix + ProductName + "_" + BuildVersion;

    /// <summary>
    /// Indicates whether this an official build.
    /// </summary>
    internal const bool IsOfficialBuild = false;

    /// <summary>
    /// Indicates whether this is a debug build.
    /// </summary>
    internal const bool DebugDefined = false;
}
