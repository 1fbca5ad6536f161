/// <summary>
/// Build metadata constants. The product name, version and build label can be compared with
/// controller or project versions when diagnosing a run.
/// </summary>
internal static class _BuildInfo
{
  /// build number
  internal const int BuildNumber = 5117;

  /// string containing build information
  internal const string BuildString = "5117";

  /// string containing build information with extensions,
  /// for example BuildPrefix
  internal const string BuildStringExt = "8.0.0-pink.5117";

  /// actual version, for example 4.1.0
  internal const string ActualVersion = "8.0.0";

  /// the integer build number used for revision information at install time
  internal const string BuildVersion = "V8.0.0_Build5117";

  /// the build prefix, for example pink
  internal const string BuildPrefix = "pink";

  /// build time
  internal const string BuildTime = "2025-02-12 07:29:44Z";

  /// product name
  internal const string ProductName = "WorkVisual";

  /// product version
  internal const string ProductVersion = "8.0";

  /// company name
  internal const string Company = "BelneVel GmbH";

  /// copyright statement
  internal const string Copyright = "(c)2025 BelneVel GmbH";

  /// build label for external builds
  internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

  /// is it an official build?
  internal const bool IsOfficialBuild = false;

  /// is it a debug or a release build?
  internal const bool DebugDefined = false;
}
