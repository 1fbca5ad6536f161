#pragma warning disable CS1574

using SuppressMessageAttribute = System.Diagnostics.CodeAnalysis.SuppressMessageAttribute;

/// <summary> BOM Information
/// </summary>
[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Suppression is required due to StyleCop.")]
[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Suppression is required due to StyleCop.")]
static class _BuildInfo
{
    /// <summary>
    /// BuildNumber and BuildString hold the same number, first as an int and then as text.
    /// </summary>
    internal const int BuildNumber      = 5117;
    internal const string BuildString   = "5117";
    internal const string BuildStringExt= "8.0.0-pink.5117";
    internal const string ActualVersion = "8.0.0";
    /// <summary>
    /// BuildVersion and BuildLabel are made up of the version, build number and prefix held in the
    /// other constants.
    /// </summary>
    internal const string BuildVersion  = "V8.0.0_Build5117";
    internal const string BuildPrefix   = "pink";
    internal const string BuildTime     = "2025-02-12 07:29:44Z";
    internal const string ProductName   = "WorkVisual";
    internal const string ProductVersion= "8.0";
    internal const string Company       = "Example Automation Ltd";
    internal const string Copyright     = "(c)2025 Example Automation Ltd";
    internal const string BuildLabel    = "pinkWorkVisual_V8.0.0_Build5117";
    /// <summary>
    /// These flags are constants, so code that branches on them is fixed when it is compiled.
    /// </summary>
    internal const bool IsOfficialBuild = false;
    internal const bool DebugDefined    = false;
}
