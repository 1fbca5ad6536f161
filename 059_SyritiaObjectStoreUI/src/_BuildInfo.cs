#region Build Information
/// <summary>This class contains build information.</summary>
internal static class _BuildInfo
{
    #region Build SubVersion information
    /// <summary>Official build flag.</summary>
    internal const bool IsOfficialBuild = false;
    /// <summary>The build label.</summary>
    internal const string BuildLabel = "AF_V2.5.10286_Build270";
    /// <summary>The build number.</summary>
    internal const int BuildNumber = 270;
    /// <summary>The build prefix.</summary>
    internal const string BuildPrefix = "";
    /// <summary>The build string.</summary>
    internal const string BuildString = "270";
    /// <summary>The build time.</summary>
    internal const string BuildTime = "2022-09-09 20:19:56Z";
    /// <summary>The build version.</summary>
    internal const string BuildVersion = "V2.5.10286_Build0270";
    #endregion

    #region Build MainVersion properties
    /// <summary>The Product's Company.</summary>
    internal const string Company = "LANDALIA Roboter GmbH";
    /// <summary>The Product's Copyright.</summary>
    internal const string Copyright = "Copyright (c)  2006 - 2018";
    /// <summary>The Product's Name.</summary>
    internal const string ProductName = "AF";
    /// <summary>The Product's Version.</summary>
    internal const string ProductVersion = "2.5.10286";
    #endregion
}
#endregion
