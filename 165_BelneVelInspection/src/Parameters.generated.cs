using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Provides access to application build information.
/// </summary>
[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields",
Justification = "Field 'DebugDefined' is required because 'Conditional' attribute on constant value causes compile time error")]
[SuppressMessage("Microsoft.Design", "CA1014:MarkAssembliesWithClsCompliantAttribute")]
static class _BuildInfo
{
  /// <summary>
  /// Provides build number of application build.
  /// </summary>
  internal const int BuildNumber = 5117;

  /// <summary>
  /// Provides build number as constant string.
  /// </summary>
  [SuppressMessage("Microsoft.Reliability", "CA2013:DoNotUseReferenceEqualsMethodOnValueTypes")]
  internal const string BuildString = "5117";

  /// <summary>
  /// Provides formatted build string.
  /// </summary>
  internal const string BuildStringExt = "8.0.0-pink.5117";

  /// <summary>
  /// Provides formatted build string without build, usefull for resources.
  /// </summary>
  internal const string ActualVersion = "8.0.0";

  /// <summary>
  /// Provides formatted build string.
  /// </summary>
  internal const string BuildVersion = "V8.0.0_Build5117";

  /// <summary>
  /// Provides build prefix.
  /// </summary>
  internal const string BuildPrefix = "pink";

  /// <summary>
  /// Provides build time in format "yyyy-MM-dd HH:mm:ssZ".
  /// </summary>
  internal const string BuildTime = "2025-02-12 07:29:44Z";

  /// <summary>
  /// Provides assembly product name defined in AssemblyVersion.cs.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Product")]
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  internal const string ProductName = "WorkVisual";

  /// <summary>
  /// Provides assembly product version defined in AssemblyVersion.cs.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Product")]
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  internal const string ProductVersion = "8.0";

  /// <summary>
  /// Provides assembly company name defined in AssemblyVersion.cs.
  /// </summary>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  internal const string Company = "Example Corp";

  /// <summary>
  /// Provides assembly copyright defined in AssemblyVersion.cs.
  /// </summary>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  internal const string Copyright = "(c)2025 Example Corp";

  /// <summary>
  /// Provides build label of resource file.
  /// </summary>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

  /// <summary>
  /// Flag, if build is official.
  /// </summary>
  internal const bool IsOfficialBuild = false;

  /// <summary>
  /// Flag, if build is Debug.
  /// </summary>
  [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  internal const bool DebugDefined =
  #if DEBUG
    true;
  #else
    false;
  #endif
}
