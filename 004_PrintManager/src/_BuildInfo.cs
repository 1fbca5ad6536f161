/// <summary>
/// Compile-time build identification constants for the product. Because they are const, C# copies
/// their values into every place that reads them when the program is compiled.
/// </summary>
internal static class _BuildInfo
{
	internal const int BuildNumber = 5117;

	internal const string BuildString = "5117";

	internal const string BuildStringExt = "8.0.0-pink.5117";

	internal const string ActualVersion = "8.0.0";

	internal const string BuildVersion = "V8.0.0_Build5117";

	internal const string BuildPrefix = "pink";

	internal const string BuildTime = "2025-02-12 07:29:44Z";

	internal const string ProductName = "WorkVisual";

	internal const string ProductVersion = "8.0";

	internal const string Company = "BelneVel GmbH";

	internal const string Copyright = "(c)2025 BelneVel GmbH";

	internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

	internal const bool IsOfficialBuild = false;

	internal const bool DebugDefined = false;
}
