// WARNING:
//  This is an auto generated file, do not edit!

using System;

internal static class _BuildInfo
{
    internal const int BuildNumber = 5117;
    internal const String BuildString = "5117";
    internal const String BuildStringExt = "8.0.0-pink.5117";
    internal const String ActualVersion = "8.0.0";
    internal const String BuildVersion = "V8.0.0_Build5117";
    internal const String BuildPrefix = "pink";
    internal const String BuildTime = "2025-02-12 07:29:44Z";
    internal const String ProductName = "WorkVisual";
    internal const String ProductVersion = "8.0";
    internal const String Company = "BelneVel GmbH";
    internal const String Copyright = "(c)2025 BelneVel GmbH";
    internal const String BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";
    internal const bool IsOfficialBuild = false;
#if DEBUG
    internal const bool DebugDefined = true;
#else
    internal const bool DebugDefined = false;
#endif
}
