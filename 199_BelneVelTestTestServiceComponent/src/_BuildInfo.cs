internal static class _BuildInfo
{
  /// <summary>
  /// PinkBuild:       &lt;rawBuildString&gt;
  /// ReleaseCandiate: RC &lt;rawBuildString&gt;
  /// BetaVersion:     &lt;year&gt;-b&lt;build&gt;
  /// RoadMap:         &lt;year&gt;RM
  /// ReleaseBranch:   &lt;year&gt;M&lt;minor&gt;
  /// Release:         &lt;year&gt;M&lt;minor&gt;
  /// </summary>
  internal const string ActualVersion = "8.0.0";

  internal const int BuildNumber = 5117;
  internal const string BuildString = "5117";
  internal const string BuildStringExt = "8.0.0-pink.5117";
  internal const string BuildVersion = "V8.0.0_Build5117";

  internal const string BuildPrefix = "pink";

  // Format: "yyyy-MM-dd HH:mm:ssZ"
  internal const string BuildTime = "2025-02-12 07:29:44Z";

  // Product identification
  internal const string ProductName = "WorkVisual";
  internal const string ProductVersion = "8.0";
  internal const string Company = "BelneVel GmbH";
  internal const string Copyright = "(c)2025 BelneVel GmbH";

  // Label for tracking the build
  internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

  internal const bool IsOfficialBuild = false;

  // Only local builds can define this
#if DEBUG
		internal const bool DebugDefined = true;
#else
  internal const bool DebugDefined = false;
#endif
}
