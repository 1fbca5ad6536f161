using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace
[SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1649:FileNameMustMatchTypeName", Justification = "Generated")]
internal static class _BuildInfo
{
	// Build number and complete version string
	internal const int BuildNumber = 5117;
	internal const string BuildString = "5117";
	internal const string BuildStringExt = "8.0.0-pink.5117";

	// Build info values extracted from BuildStringExt
	internal const string ActualVersion = @"8.0.0";
	internal const string BuildVersion = @"V8.0.0_Build5117";
	internal const string BuildPrefix = @"pink";
	internal const string BuildTime = @"2025-02-12 07:29:44Z";

    // Product name, version number and copyright
    internal const string ProductName = @"WorkVisual";
    internal const string ProductVersion = @"8.0";
    internal const string Company = @"Example Robotics Ltd";
    internal const string Copyright = @"(c)2025 Example Robotics Ltd";
    // Build type and flags
    internal const string BuildLabel = @"pinkWorkVisual_V8.0.0_Build5117";
    internal const bool IsOfficialBuild = false;
    internal const bool DebugDefined = false;
}
