// Build info
internal static class _BuildInfo
{
  /// <summary>
  /// Each constant carries this same suppression of CA1707, the naming rule against underscores in
  /// identifiers such as _BuildInfo.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const int BuildNumber = 5117;

  /// <summary>
  /// Text form of BuildNumber, written as its own literal, so changing one leaves the other
  /// unchanged.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string BuildString = "5117";

  /// <summary>
  /// Joins ActualVersion, BuildPrefix and the build number in one literal that is not computed from
  /// those constants.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string BuildStringExt = "8.0.0-pink.5117";

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string ActualVersion = "8.0.0";

  /// <summary>
  /// Another fixed literal that combines ActualVersion and the build number.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string BuildVersion = "V8.0.0_Build5117";

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string BuildPrefix = "pink";

  /// <summary>
  /// Kept as text, so a caller that needs a time value must parse it.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string BuildTime = "2025-02-12 07:29:44Z";

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string ProductName = "WorkVisual";

  /// <summary>
  /// Holds the major and minor parts of ActualVersion, again as a separate literal.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string ProductVersion = "8.0";

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string Company = "Example Automation Ltd";

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string Copyright = "(c)2025 Example Automation Ltd";

  /// <summary>
  /// Joins BuildPrefix, ProductName and BuildVersion as one more fixed literal.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

  /// <summary>
  /// A const false, so any branch that tests it is settled when compiling rather than at run time.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const bool IsOfficialBuild = false;

  /// <summary>
  /// Set as a literal, so it does not follow whether the DEBUG symbol is defined in the build.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Feature file")]
  internal const bool DebugDefined = false;
}
