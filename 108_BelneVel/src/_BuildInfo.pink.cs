/// <summary>
/// I contain extracted build information. 
/// </summary>
// ReSharper disable once CheckNamespace
internal static class _BuildInfo {
    /// <summary>
    /// The detected build number
    /// </summary>
    internal const int BuildNumber = 5117;
    /// <summary>
    /// The detected build number as string
    /// </summary>
    internal const string BuildString = "5117";
    /// <summary>
    /// The extended build number (with prefix)
    /// </summary>
    internal const string BuildStringExt = "8.0.0-pink.5117";
    /// <summary>
    /// The actual version number
    /// </summary>
    internal const string ActualVersion = "8.0.0";
    /// <summary>
    /// The formated version number
    /// </summary>
    internal const string BuildVersion = "V8.0.0_Build5117";
    /// <summary>
    /// The build prefix
    /// </summary>
    internal const string BuildPrefix = "pink";
    /// <summary>
    /// The build time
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
    /// The company
    /// </summary>
    internal const string Company = "Example Robotics Corp";
    /// <summary>
    /// The copyright
    /// </summary>
    internal const string Copyright = "(c)2025 Example Robotics Corp";
    /// <summary>
    /// The computed build label
    /// </summary>
    internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";
    /// <summary>
    /// True, if it is a release build
    /// </summary>
    internal const bool IsOfficialBuild = false;
    /// <summary>
    /// True, if Debug symbol is defined
    /// </summary>
    internal const bool DebugDefined = false;
}
