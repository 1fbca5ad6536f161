/// <summary>
/// Defines the buildinformation
/// </summary>
internal static class _BuildInfo
{
    /// <summary>
    /// These are const fields, so their values are compiled into every place that uses them, and a
    /// change takes effect only after that code is rebuilt.
    /// </summary>
    internal const bool IsOfficialBuild = true;

    internal const string ActualVersion = "8.6.2";

    internal const string BuildVersion = "V8.6.2_Build0161";

    internal const string BuildPrefix = "VSSBuild";

    internal const string BuildTime = "2019-03-05 09:24:15Z";

    internal const string ProductName = "VKR C";

    internal const string ProductVersion = "8.6";

    internal const string Company = "Example Automation Ltd";

    internal const string Copyright = "(c)2019 Example Automation Ltd";

    internal const string BuildLabel = "VKR_C_V8.6.2_Build0161";
    /// <summary>
    /// BuildNumber is the integer form of BuildString, which keeps its leading zero. They are
    /// separate constants, so they must be changed together.
    /// </summary>
    internal const int BuildNumber = 161;

    internal const string BuildString = "0161";
    internal const bool DebugDefined = false;
}
