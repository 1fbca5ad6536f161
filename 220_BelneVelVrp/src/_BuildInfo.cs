/*
 * Sets the assembly's title, version and descriptive attributes, and exposes the same build data
 * as constants in _BuildInfo. Because AssemblyVersion ends in "*", the compiler generates the
 * revision part, so the runtime assembly version need not end in BuildNumber; the informational
 * version carries 78 explicitly.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;

using BelneVel.Common;

// BuildTime = 2022-07-13 19:48:29Z

// Assembly settings
[assembly: AssemblyTitle("VirtualRemotePendant")]
[assembly: AssemblyProduct("VirtualRemotePendant")]
[assembly: ProductVersion("1.2")]
[assembly: AssemblyCompany("BelneVel GmbH")]
[assembly: AssemblyCopyright("(c)2022 BelneVel GmbH")]
[assembly: AssemblyDescription("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.2.2.*")]
[assembly: AssemblyInformationalVersion("1.2.2.78")]

/// <summary>
/// Every member is const, so each use is compiled in as a literal, and changing a value requires
/// rebuilding the code that uses it; since the class is internal, that code lies within this
/// assembly.
/// </summary>
internal static class _BuildInfo
{
    // raw build parameters
    internal const Int32  BuildNumber          = 78;
    internal const String BuildString          = "78";
    internal const String BuildStringExt       = "1.2.2.78";
    internal const String ActualVersion        = "1.2.2";
    /// <summary>
    /// BuildVersion is built from "V", ActualVersion, "_Build" and BuildNumber, which gives
    /// V1.2.2_Build78.
    /// </summary>
    internal const String BuildVersion         = "V1.2.2_Build78";
    internal const String BuildPrefix          = "";
    internal const String BuildTime            = "2022-07-13 19:48:29Z";
    internal const String ProductName          = "VirtualRemotePendant";
    internal const String ProductVersion       = "1.2";
    internal const String Company              = "BelneVel GmbH";
    internal const String Copyright            = "(c)2022 BelneVel GmbH";
    internal const String BuildLabel           = "VirtualRemotePendant_1.2.2.78";
    internal const Boolean IsOfficialBuild     = false;
    internal const Boolean DebugDefined        = false ;
}
