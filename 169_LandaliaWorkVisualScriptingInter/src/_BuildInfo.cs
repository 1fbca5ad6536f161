using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Landalia.WorkVisual.Scripting, PublicKey=002400000480000094000000060200000024000052534131000400000100010019BD1D24114BEE027CC54962F67CFC776D55FB4AEF98004E575A4CFD7A28231F42982C20FC25D2EAA51EC815F8A70B273055FF2E17EDC9177BCDE64B09F8FB81C12D6D9A90CBE7C58F7FD6959324CB9B4B917D218964A2F9F51C63A7CF5812CF36A36931DFF5218076BDED589E0D74BC9568DBF2B9C3DD4373F6E71189C77D10")]

[assembly: InternalsVisibleTo("Landalia.WorkVisual.Scripting.Interactive, PublicKey=002400000480000094000000060200000024000052534131000400000100010019BD1D24114BEE027CC54962F67CFC776D55FB4AEF98004E575A4CFD7A28231F42982C20FC25D2EAA51EC815F8A70B273055FF2E17EDC9177BCDE64B09F8FB81C12D6D9A90CBE7C58F7FD6959324CB9B4B917D218964A2F9F51C63A7CF5812CF36A36931DFF5218076BDED589E0D74BC9568DBF2B9C3DD4373F6E71189C77D10")]

/// <summary>
/// These are const fields, so the compiler copies their values into every assembly that reads them,
/// including the friend assemblies listed above. A changed value only shows there after those
/// assemblies are rebuilt. Those friend assemblies must be signed with the matching key to see
/// internal members.
/// </summary>
internal static class _BuildInfo
{
    /// <summary>The build number.</summary>
    internal const int BuildNumber = 5117;
    
    /// <summary>The build number as string.</summary>
    internal const string BuildString = "5117";
    
    /// <summary>The build number as string with build prefix.</summary>
    internal const string BuildStringExt = "8.0.0-pink.5117";

    
    /// <summary>The actual version.</summary>
    internal const string ActualVersion = "8.0.0";

    /// <summary>The complete build version.</summary>
    internal const string BuildVersion = "V8.0.0_Build5117";
    
    /// <summary>The build prefix.</summary>
    internal const string BuildPrefix = "pink";
    
    /// <summary>The build time.</summary>
    internal const string BuildTime = "2025-02-12 07:29:44Z";
    
    /// <summary>The product name.</summary>
    internal const string ProductName = "WorkVisual";

    /// <summary>The product version.</summary>
    internal const string ProductVersion = "8.0";

    /// <summary>The company.</summary>
    internal const string Company = "LANDALIA Roboter GmbH";

    /// <summary>The copyright.</summary>
    internal const string Copyright = "(c)2025 LANDALIA Roboter GmbH";

    /// <summary>The build label.</summary>
    internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";

    /// <summary>True if this is an official build.</summary>
    internal const bool IsOfficialBuild = false;

    /// <summary>True if the assembly was build with DEBUG symbol.</summary>
    internal const bool DebugDefined = false;
}
