/// <summary> Build information of the assembly </summary>
internal static class _BuildInfo
{
    internal const string BuildLabel = "AF_V2.5.10286_Build270";
    /// <summary>
    /// BuildNumber holds the same build count as BuildString and the end of BuildLabel, so changing
    /// one of these constants means changing the others to match.
    /// </summary>
    internal const int BuildNumber = 270;
    internal const string BuildPrefix = "";
    /// <summary>
    /// BuildString carries the count unpadded, while BuildVersion pads it to four digits.
    /// </summary>
    internal const string BuildString = "270";
    internal const string BuildTime = "2022-09-09 20:19:56Z";
    internal const string BuildVersion = "V2.5.10286_Build0270";
    internal const string Company = "Example Automation Ltd";
    internal const string Copyright = "Copyright (c)  2006 - 2018";
    internal const bool IsOfficialBuild = false;
    internal const string ProductName = "AF";
    internal const string ProductVersion = "2.5.10286";
}
