using System;

// Generated file, DO NOT EDIT

internal static class _BuildInfo {
    internal const int BuildNumber = 0;
    internal const String BuildString = "0000";
    internal const String ActualVersion = "1.0.0";
    internal const String BuildVersion = "V" + ActualVersion + "_Build" + BuildString;
    internal const String BuildPrefix = "";
    internal const String BuildTime = "2000-01-01 01:23:45Z" ;
    internal const String ProductName = "LANDALIA.UpdateService";
    internal const String ProductVersion = "0.1";
    internal const String Company = "LANDALIA";
    internal const String Copyright = "(c) LANDALIA 2017";
    internal const String BuildLabel = "Private" + ProductName + "_" + BuildVersion;
     //To be set in every official build agent!
    internal const bool IsOfficialBuild = false;
	internal const bool DebugDefined = false;
}
