/*
 * Reads a product name and version from an INI file's Version section and classifies them.
 * GetVersionInformation tries the Option key first, then a system-software product name, and pairs
 * whichever name it finds with the version from TryGetVersion. The result is a VersionInformation
 * with get-only properties.
 */
using BelneVel.Update.Core.Packages;
using System;

namespace BelneVel.Update.PackageUtils.Parsing
{
    public class VersionInformation
    {
        public VersionInformation(VersionType type, string name, PackageVersion version)
        {
            this.Type = type;
            this.Name = name;
            this.Version = version;
        }

        public VersionType Type { get; }

        public string Name { get; }

        public PackageVersion Version { get; }

        public override string ToString()
        {
            return String.Format("Type: {0}, Name: {1}, Version: {2}", this.Type, this.Name, this.Version);
        }
    }



    public static class VersionIniParser
    {
        /// <summary>
        /// Option takes precedence, so a file with both Option and ProductName is reported as
        /// Option; TryGetVersion's result is ignored, so a missing Version key still gives a typed
        /// result with a null version.
        /// </summary>
        public static VersionInformation GetVersionInformation(this IniFile iniData)
        {
            string name;

            if (iniData.TryGetValue("Version", "Option", out name))
            {
                PackageVersion version;
                iniData.TryGetVersion(out version);

                return new VersionInformation(VersionType.Option, name, version);
            }
            else if (TryGetSystemSoftwareProductName(iniData, out name))
            {
                PackageVersion version;
                iniData.TryGetVersion(out version);

                return new VersionInformation(VersionType.SystemSoftware, name, version);
            }
            else
            {
                // When neither name is found, the result is still an object, typed Unknown with
                // null name and version.
                return new VersionInformation(VersionType.Unknown, null, null);
            }
        }
        /// <summary>
        /// Succeeds only when the Version key exists; otherwise it returns false with a null
        /// version.
        /// </summary>
        public static bool TryGetVersion(this IniFile iniData, out PackageVersion productVersion)
        {
            string productVersionString;
            if (iniData.TryGetValue("Version", "Version", out productVersionString))
            {
                string buildVersionString;
                // Build is optional: the lookup result is ignored and the out value from a failed
                // lookup goes on to PackageVersion.Parse.
                iniData.TryGetValue("Version", "Build", out buildVersionString);

                productVersion = PackageVersion.Parse(productVersionString, buildVersionString);
                return true;
            }
            else
            {
                productVersion = null;
                return false;
            }
        }

        /// <summary>
        /// A ProductName key wins outright; otherwise the Name key is compared case-insensitively,
        /// so "kr c" yields KSS and "VKR C" yields VSS, and any other name returns false with null.
        /// </summary>
        static bool TryGetSystemSoftwareProductName(IniFile iniData, out string productName)
        {
            if (iniData.TryGetValue("Version", "ProductName", out productName))
            {
                return true;
            }

            string name;
            if (iniData.TryGetValue("Version", "Name", out name))
            {
                if ("KR C".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    productName = "KSS";
                    return true;
                }
                else if ("VKR C".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    productName = "VSS";
                    return true;
                }
            }

            productName = null;
            return false;
        }



    }
}
