// ReSharper disable once CheckNamespace
internal static class _BuildInfo
{
	/// <summary>The build number (of this build).</summary>
	internal const int BuildNumber = 5117;

	/// <summary>The build number (of this build) as string.</summary>
	internal const string BuildString = "5117";

	/// <summary>The build number (of this build) as extended string.</summary>
	internal const string BuildStringExt = "8.0.0-pink.5117";

	/// <summary>The actual version of the framework.</summary>
	internal const string ActualVersion = "8.0.0";

	/// <summary>The build version of the framework.</summary>
	internal const string BuildVersion = "V8.0.0_Build5117";

	/// <summary>The build prefix given in buildtool.exe invocation.</summary>
	internal const string BuildPrefix = "pink";

	/// <summary>The date/time the build was produced (in universal time coordinates - UTC).</summary>
	internal const string BuildTime = "2025-02-12 07:29:44Z";

	/// <summary>The name of the product the assembly belongs to (just description).</summary>
	internal const string ProductName = "WorkVisual";

	/// <summary>The version of the product the assembly belongs to (just description).</summary>
	internal const string ProductVersion = "8.0";

	/// <summary>The company that produced the assembly (just description).</summary>
	internal const string Company = "Example Automation GmbH";

	/// <summary>The copyright notice of the assembly (just description).</summary>
	internal const string Copyright = "(c)2025 Example Automation GmbH";

	/// <summary>The build label that was given in the TFS build (CollectionURI$(TeamProject)Build_BuildDefinitionName_BuildNumber).</summary>
	internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

	/// <summary>Is this an official build (build label was specified).</summary>
	internal const bool IsOfficialBuild = false;

	/// <summary>Is this a DEBUG build.</summary>
	internal const bool DebugDefined = false;
}
