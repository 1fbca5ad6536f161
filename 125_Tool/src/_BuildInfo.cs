/*
 * Holds build metadata as internal constants; because they are const, their values are copied into
 * each place in this assembly that reads them, so changing one needs a rebuild of every user.
 */
using System;

/// <summary>
/// Containing &amp; displaying file version information.
/// </summary>
// ReSharper disable once InconsistentNaming
internal static class _BuildInfo
{
  /// <summary>
  /// BuildString and the build part of BuildLabel and BuildVersion carry the same number, so update
  /// them together.
  /// </summary>
  internal const int    BuildNumber      = 270;
  internal const String BuildLabel       = "AF_V2.5.10286_Build270";
  internal const String BuildPrefix      = "";
  internal const bool   IsOfficialBuild  = false;
  internal const String BuildString      = "270";
  internal const String BuildTime        = "2022-09-09 20:19:56Z";
  internal const String ProductVersion   = "2.5.10286";
  internal const String ProductName      = "AF";
  internal const String BuildVersion     = "V2.5.10286_Build0270";
  internal const String Company          = "LANDALIA Roboter GmbH";
  internal const String Copyright        = "Copyright (c)  2006 - 2018";
}
