/// <summary>
/// Build constants that are compiled into the assembly; BuildString and BuildVersion repeat
/// BuildNumber as text, so change them together.
/// </summary>
internal static class _BuildInfo {
    internal const int BuildNumber = 270;
    internal const string BuildString = "270";
    internal const string BuildPrefix = "";
    internal const bool IsOfficialBuild = false;
    internal const string Copyright = "Copyright (c)  2006 - 2018";
    internal const string Company = "LANDALIA Roboter GmbH";
    internal const string ProductName = "AF";
    internal const string ProductVersion = "2.5.10286";
    internal const string BuildLabel = "AF_V2.5.10286_Build270";
    internal const string BuildVersion = "V2.5.10286_Build0270";
    internal const string BuildTime = "2022-09-09 20:19:56Z";
}
