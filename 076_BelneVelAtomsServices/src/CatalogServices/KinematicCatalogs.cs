using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.ObjectStore.Model;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.CatalogServices
{
    /// <summary>
    /// Maps firmware versions to catalog names and folders and recognises legacy catalog names.
    /// Versions below 8.3 are rejected by the name lookups, while the folder lookup still accepts
    /// 8.2.
    /// </summary>
    public static class KinematicCatalogs
    {
        /// <summary>
        ///     Path of the container file of the "AllExternalKinematicsContainer" relative to the main catalog file path
        /// </summary>
        public static readonly string AllExternalKinematicsContainerCatalogFileName = "ExternalKinematics.afc";

        /// <summary>
        ///     Name of the "AllExternalKinematicsContainer" which is used in some places, e.g. to create the path of the folder
        ///     for other external kinematic catalogs
        /// </summary>
        public static readonly string AllExternalKinematicsContainerName = "ExternalKinematics";

        /// <summary>
        ///     Path of the container file of the "AllRobotsContainer" relative to the main catalog file path
        /// </summary>
        public static readonly string AllRobotsContainerCatalogFileName = "Robots.afc";

        /// <summary>
        ///     Name of the "AllRobotsContainer" which is used in some places, e.g. to create the path of the folder
        ///     for other robot catalogs
        /// </summary>
        public static readonly string AllRobotsContainerName = "Robots";

        /// <summary>
        ///     Returns all legacy external kinematics and robot catalogs
        /// </summary>
        /// <param name="catalogs">Collection of all loaded catalogs</param>
        /// <returns>All legacy kinematic catalogs</returns>
        public static IEnumerable<ICatalog> GetAllLegacyCatalogs(ICollection<ICatalog> catalogs)
        {
            // A catalog counts as legacy when its display name matches either legacy pattern. The
            // sequence is evaluated lazily, so it reflects the collection at enumeration time.
            return catalogs.Where(c => IsLegacyLandaliaExternalKinematicsCatalog(c.DisplayName) || IsLegacyLandaliaRobotsCatalog(c.DisplayName));
        }

        /// <summary>
        ///     Returns the name of the all external kinematics catalog depending on the firmware version
        /// </summary>
        /// <param name="firmwareVersion">Firmware version</param>
        /// <returns>Name of the all external kinematics catalog</returns>
        public static string GetExternalKinematicCatalogName(Version firmwareVersion)
        {
            // A null version skips all checks and yields the default container name.
            if (firmwareVersion != null)
            {
                // only firmwares greater equal 8.3 are allowed
                if (firmwareVersion < new Version(8, 3))
                    throw new NotSupportedException("Only firmware versions greater or equal 8.3 are supported!");

                // Firmware 8.4 has no external kinematics container, so callers receive null
                // rather than a name and must handle that. Any other minor version from 8.3 up,
                // including 8.5 or 9.x, falls through to the default.
                if (firmwareVersion.Major == 8 && firmwareVersion.Minor == 4)
                    return null;
            }

            return AllExternalKinematicsContainerName;
        }

        /// <summary>
        ///     Returns the name of the path where to store kinematic catalogs
        /// </summary>
        /// <param name="catalogsRootPath">Root path of kinematic catalogs</param>
        /// <param name="firmwareVersion">Firmware version</param>
        /// <returns>Path of kinematics</returns>
        public static string GetKinematicCatalogsDirectory(string catalogsRootPath, Version firmwareVersion)
        {
            // Only 8.2 and 8.4 get their own subfolder. For example "C:\cat" with 8.4 gives
            // "C:\cat\8.4", while 8.3 or null gives "C:\cat" unchanged.
            if (firmwareVersion != null)
            {
                if (firmwareVersion.Major == 8 && firmwareVersion.Minor == 2)
                    return Path.Combine(catalogsRootPath, "8.2");

                if (firmwareVersion.Major == 8 && firmwareVersion.Minor == 4)
                    return Path.Combine(catalogsRootPath, "8.4");
            }

            return catalogsRootPath;
        }

        /// <summary>
        ///     Returns the name of the all robots catalog depending on the firmware version
        /// </summary>
        /// <param name="firmwareVersion">Firmware version</param>
        /// <returns>Name of the all robots catalog</returns>
        public static string GetRobotCatalogName(Version firmwareVersion)
        {
            // A null version skips the minimum check and returns the default robots name.
            if (firmwareVersion != null)
            {
                // only firmwares greater equal 8.3 are allowed
                if (firmwareVersion < new Version(8, 3))
                    throw new NotSupportedException("Only firmware versions greater or equal 8.3 are supported!");

                // Firmware 8.4 uses its own robots catalog name. All other supported versions
                // share the default container name.
                if (firmwareVersion.Major == 8 && firmwareVersion.Minor == 4)
                    return "LandaliaRobots84";
            }

            return AllRobotsContainerName;
        }
        
        /// <summary>
        ///     Returns true if the argument is the name of a legacy LANDALIA external kinematics catalog (LandaliaExternalKinematics, LandaliaExternalKinematics211V2A 
        ///     etc.), otherwise false.
        /// </summary>
        /// <param name="catalogNameWithoutExtension">Name of catalog</param>
        /// <returns>Is the specified argument a legacy LANDALIA external kinematic catalog.</returns>
        public static bool IsLegacyLandaliaExternalKinematicsCatalog(string catalogNameWithoutExtension)
        {
            // Null, empty and whitespace names are never legacy catalogs.
            if (catalogNameWithoutExtension.IsNullOrWhiteSpace()) return false;

            // The exact base name is compared case-sensitively, while the pattern below ignores
            // case.
            if (catalogNameWithoutExtension == "LandaliaExternalKinematics") return true;
            // The pattern is unanchored: it matches any name that contains the prefix followed by
            // three digits and "V". For example "LandaliaExternalKinematics211V2A" matches, and so
            // would a name with extra text before the prefix.
            var regEx = new Regex(@"LandaliaExternalKinematics" + @"\d\d\dV", RegexOptions.IgnoreCase);
            return regEx.IsMatch(catalogNameWithoutExtension);
        }

        /// <summary>
        ///     Returns true if the argument is the name of a legacy LANDALIA robots catalog (LandaliaRobots, LandaliaRobots211V1 etc.),
        ///     otherwise false.
        /// </summary>
        /// <param name="catalogNameWithoutExtension">Name of catalog</param>
        /// <returns>Is the argument a legacy LANDALIA robot catalog.</returns>
        public static bool IsLegacyLandaliaRobotsCatalog(string catalogNameWithoutExtension)
        {
            // Null, empty and whitespace names are never legacy catalogs.
            if (catalogNameWithoutExtension.IsNullOrWhiteSpace()) return false;

            if (catalogNameWithoutExtension == "LandaliaRobots") return true;

            // Robot catalogs with the new naming convention which do not exist anymore 
            var regEx = new Regex(@"LandaliaRobots" + @"\d\d\dV", RegexOptions.IgnoreCase);
            // The match is unanchored and ignores case. For example "LandaliaRobots211V1" matches,
            // but "LandaliaRobots84" does not, because it has only two digits and no "V".
            return regEx.IsMatch(catalogNameWithoutExtension);
        }
    }
}
