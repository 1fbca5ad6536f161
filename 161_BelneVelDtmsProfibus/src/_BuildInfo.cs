#pragma warning disable 1591

/// <summary>
/// Build information of the compiled product.
/// </summary>
internal static class _BuildInfo
{
    #region Constants

    /// <summary>
    /// The revision number when the build was compiled
    /// </summary>
    internal const int BuildNumber = 5117;

    /// <summary>
    /// The revision string when the build was compiled
    /// </summary>
    internal const string BuildString = "5117";

    /// <summary>
    /// The ClickOnce revision string (may differ from build string)
    /// </summary>
    internal const string BuildStringExt = "8.0.0-pink.5117";

    /// <summary>
    /// The clean version string without build number and prefix
    /// </summary>
    internal const string ActualVersion = "8.0.0";

    /// <summary>
    /// The version string when the build was compiled
    /// </summary>
    internal const string BuildVersion = "V8.0.0_Build5117";

    /// <summary>
    /// The build prefix (or build configuration) when the build was compiled
    /// </summary>
    internal const string BuildPrefix = "pink";

    /// <summary>
    /// The complete time (UTC) stamp when the build was compiled
    /// </summary>
    internal const string BuildTime = "2025-02-12 07:29:44Z";

    /// <summary>
    /// The product name
    /// </summary>
    internal const string ProductName = "WorkVisual";

    /// <summary>
    /// The product version
    /// </summary>
    internal const string ProductVersion = "8.0";

    /// <summary>
    /// Copyright owner
    /// </summary>
    internal const string Company = "Example Automation GmbH";

    /// <summary>
    /// Copyright message
    /// </summary>
    internal const string Copyright = "(c)2025 Example Automation GmbH";

    /// <summary>
    /// A label/tag which was put at the built sources.
    /// </summary>
    internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

    /// <summary>
    /// Whether the build is official or not.
    /// </summary>
    internal const bool IsOfficialBuild = false;

    /// <summary>
    /// Whether the debug code was defined during the build.
    /// </summary>
    internal const bool DebugDefined = false;

    #endregion Constants
}

#pragma warning restore 1591
