/*
 * Compile-time constants that other code in the assembly reads to identify the build: number,
 * version strings, label, product and build flags.
 */
using System;


internal static class _BuildInfo
{
    internal const Int32 BuildNumber = 0x141d;
    internal const String BuildString = "5117";
    internal const String BuildStringExt = "8.0.0-pink.5117";
    internal const String ActualVersion = "8.0.0";
    internal const String BuildVersion = "V8.0.0_Build5117";
    internal const String BuildPrefix = "pink";
    internal const String BuildTime = "2025-02-12 07:29:44Z";
    internal const String ProductName = "WorkVisual";
    internal const String ProductVersion = "8.0";
    internal const String Company = "Example Robotics Corp";
    internal const String Copyright = "(c)2025 Example Robotics Corp";
    internal const String BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";
    /// <summary>
    /// As const values these are copied into referencing code when it compiles, so changing them
    /// needs a rebuild.
    /// </summary>
    internal const Boolean IsOfficialBuild = false;
    internal const Boolean DebugDefined = false;
}
