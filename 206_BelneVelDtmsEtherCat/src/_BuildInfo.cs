//-----------------------------------------------------------------------------
// This file is auto-generated. !!! DO NOT EDIT !!!
// Timestamp: 2025-02-12 07:29:44Z
//-----------------------------------------------------------------------------

/// <summary>
/// Provides information about build.
/// </summary>
internal static class _BuildInfo
{
   /// <summary>
   /// Provides the build number.
   /// </summary>
   internal const int BuildNumber = 5117;

   /// <summary>
   /// Provides the build number as string.
   /// </summary>
   internal const string BuildString = "5117";

   /// <summary>
   /// Provides the build number as string with optional extensions.
   /// </summary>
   internal const string BuildStringExt = "8.0.0-pink.5117";

   /// <summary>
   /// Provides the actual version.
   /// </summary>
   internal const string ActualVersion = "8.0.0";

   /// <summary>
   /// Provides the build version.
   /// </summary>
   internal const string BuildVersion = "V8.0.0_Build5117";

   /// <summary>
   /// Provides the build prefix (LANDALIAUpdater internal).
   /// </summary>
   internal const string BuildPrefix = "pink";

   /// <summary>
   /// Provides the build timestamp.
   /// </summary>
   internal const string BuildTime = "2025-02-12 07:29:44Z";

   /// <summary>
   /// Provides the product name.
   /// </summary>
   internal const string ProductName = "WorkVisual";

   /// <summary>
   /// Provides the product version.
   /// </summary>
   internal const string ProductVersion = "8.0";

   /// <summary>
   /// Provides the company name.
   /// </summary>
   internal const string Company = "BelneVel GmbH";

   /// <summary>
   /// Provides the copyright notice.
   /// </summary>
   internal const string Copyright = "(c)2025 BelneVel GmbH";

   /// <summary>
   /// Provides the build label.
   /// </summary>
   internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

   /// <summary>
   /// Indicates whether this is the official build or not.
   /// </summary>
   internal const bool IsOfficialBuild = false;

   /// <summary>
   /// Indicates whether this build contains DEBUG information or not.
   /// </summary>
   internal const bool DebugDefined = false;
}
