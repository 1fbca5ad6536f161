/// <summary>
/// These values are compile-time constants, so assemblies that read them get copies baked in at
/// their own build and only see a change after they are rebuilt as well.
/// </summary>
internal static class _BuildInfo
{
   /// Full build number with leading zeros
   internal const string BuildString = "5117";

   /// Full build number with leading zeros and branch name
   internal const string BuildStringExt = "8.0.0-pink.5117";

   /// Number of build
   internal const int BuildNumber = 5117;

   /// Actual version 
   internal const string ActualVersion = "8.0.0";

   /// Full version string
   internal const string BuildVersion = "V8.0.0_Build5117";

   /// Name of the branch the build is created on
   internal const string BuildPrefix = "pink";

   /// Build time in UTC 
   internal const string BuildTime = "2025-02-12 07:29:44Z";

   /// Product name (description in Addin manager)
   internal const string ProductName = "WorkVisual";

   /// Product version (displayed in Addin manager)
   internal const string ProductVersion = "8.0";

   /// Company name 
   internal const string Company = "BelneVel GmbH";

   /// Copyright
   internal const string Copyright = "(c)2025 BelneVel GmbH";
   /// Label of this build
   internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

   /// If this is an official build
   internal const bool IsOfficialBuild = false;

   /// If this is a debug build
   internal const bool DebugDefined = false;
}
