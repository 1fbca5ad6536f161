/// <summary>
/// Build constants for this assembly; the shown code in this file only declares them.
/// </summary>
internal static class _BuildInfo
{
  internal const string BuildLabel = "AF_V2.5.10286_Build270";
  internal const int BuildNumber = 270;
  internal const string BuildPrefix = "";
  internal const string BuildString = "270";
  internal const string BuildTime = "2022-09-09 20:19:56Z";
  internal const string BuildVersion = "V2.5.10286_Build0270";
  internal const string Company = "Northwind Automation GmbH";
  internal const string Copyright = "Copyright (c)  2006 - 2018";
  /// <summary>
  /// False marks this as an unofficial build.
  /// </summary>
  internal const bool IsOfficialBuild = false;
  internal const string ProductName = "AF";
  internal const string ProductVersion = "2.5.10286";
}
