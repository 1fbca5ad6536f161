/// <summary>
/// Build information.
/// </summary>
internal static class _BuildInfo
{
    /// <summary>
    /// Complete Build Number without optional Cumulative Update
    /// </summary>
    internal const int BuildNumber = 5117;
    /// <summary>
    /// The build number.
    /// </summary>
    internal const string BuildString = "5117";

    /// <summary>
    /// The build string ext.
    /// </summary>
    internal const string BuildStringExt = "8.0.0-pink.5117";

    /// <summary>
    /// The actual version.
    /// </summary>
    internal const string ActualVersion = "8.0.0";

    /// <summary>
    /// The build version.
    /// </summary>
    internal const string BuildVersion = "V8.0.0_Build5117";

    /// <summary>
    /// The build prefix.
    /// </summary>
    internal const string BuildPrefix = "pink";

    /// <summary>
    /// The build time.
    /// </summary>
    internal const string BuildTime = "2025-02-12 07:29:44Z";

    /// <summary>
    /// The product name.
    /// </summary>
    internal const string ProductName = "WorkVisual";

    /// <summary>
    /// The product version.
    /// </summary>
    internal const string ProductVersion = "8.0";

    /// <summary>
    /// The company.
    /// </summary>
    internal const string Company = "Example Company";

    /// <summary>
    /// The copyright.
    /// </summary>
    internal const string Copyright = "(c)2025 Example Company";

    /// <summary>
    /// The build label.
    /// </summary>
    internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

    /// <summary>
    /// The is official build.
    /// </summary>
    internal const bool IsOfficialBuild = false;

    /// <summary>
    /// The debug defined.
    /// </summary>
    internal const bool DebugDefined = false;
}
