/// <summary>
/// The UI's buildinformation. Prebuild events update the define values, so that updated build parameters are always known.
/// </summary>
internal static class _BuildInfo
{
    /// <summary>
    /// number of actual build as integer (updated by prebuild event)
    /// </summary>
    internal const int BuildNumber = 5117;

    /// <summary>
    /// number of actual build as string (updated by prebuild event)
    /// </summary>
    internal const string BuildString = "5117";

    /// <summary>
    /// number of actual build as string with extra info (updated by prebuild event)
    /// </summary>
    internal const string BuildStringExt = "8.0.0-pink.5117";

    /// <summary>
    /// Actual Version String in form MAJOR.MINOR.MICRO (updated by prebuild event)
    /// </summary>
    internal const string ActualVersion = "8.0.0";

    /// <summary>
    /// build version of actual build as string (updated by prebuild event)
    /// </summary>
    internal const string BuildVersion = "V8.0.0_Build5117";

    /// <summary>
    /// Build prefix depending on the actual build mode (updated by prebuild event)
    /// </summary>
    internal const string BuildPrefix = "pink";

    /// <summary>
    /// Build time stamp (updated by prebuild event)
    /// </summary>
    internal const string BuildTime = "2025-02-12 07:29:44Z";

    /// <summary>
    /// Product name for file version info (updated by prebuild event)
    /// </summary>
    internal const string ProductName = "WorkVisual";

    /// <summary>
    /// Version string for file version info (updated by prebuild event)
    /// </summary>
    internal const string ProductVersion = "8.0";

    /// <summary>
    /// company string for file version info (updated by prebuild event)
    /// </summary>
    internal const string Company = "BelneVel GmbH";

    /// <summary>
    /// copyright string for file version info (updated by prebuild event)
    /// </summary>
    internal const string Copyright = "(c)2025 BelneVel GmbH";

    /// <summary>
    /// Label string of this actual build (updated by prebuild event)
    /// </summary>
    internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

    /// <summary>
    /// flag whether it is an official build (updated by prebuild event)
    /// </summary>
    internal const bool IsOfficialBuild = false;

    /// <summary>
    /// flag whether DEBUG was defined on start of build environment (updated by prebuild event)
    /// </summary>
    internal const bool DebugDefined = false;
}
