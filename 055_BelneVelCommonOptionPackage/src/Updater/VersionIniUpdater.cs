/*
 * Rewrites an existing VERSION.INI-style file from the option's data and its dependency list. The
 * file is made writable and loaded, then given controller version lists, the option name, the
 * date, the version and up to five dependent option identifiers, and finally saved back to the
 * same path. A missing file raises FileNotFoundException before anything is changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using Version = BelneVel.Contracts.Version;




namespace BelneVel.Common.OptionPackage.Updater
{
    internal static class VersionIniUpdater
    {
        public static void SaveVersionIni(OptionData optionData, IList<IDependencyDescription> allDependencies, string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("File {0} does not exist".FormatInvariant(path));
            }

            MakeWriteable(path);

            var versionIni = VersionIni.FromFile(path);

            // Each of the three controller types gets a supported and a not-supported list, both
            // computed from the same dependencies.
            versionIni.SupportedKrcVersions     = DependencyManager.GetSupportedControllerVersion(allDependencies, ControllerType.KRC);
            versionIni.NotSupportedKrcVersions  = DependencyManager.GetNotSupportedControllerVersion(allDependencies, ControllerType.KRC);
            versionIni.SupportedKssVersions     = DependencyManager.GetSupportedControllerVersion(allDependencies, ControllerType.KSS);
            versionIni.NotSupportedKssVersions  = DependencyManager.GetNotSupportedControllerVersion(allDependencies, ControllerType.KSS);
            versionIni.SupportedVssVersions     = DependencyManager.GetSupportedControllerVersion(allDependencies, ControllerType.VSS);
            versionIni.NotSupportedVssVersions  = DependencyManager.GetNotSupportedControllerVersion(allDependencies, ControllerType.VSS);
            versionIni.Option                   = optionData.Name;
            versionIni.OptionHmi                = optionData.Name;
            // Writes the current local date as eight digits for year, month and day, with no
            // separators.
            versionIni.Date                     = string.Format("{0:yyyyMMdd}", DateTime.Now);

            var version                         = new Version(optionData.Version);
            // The fourth version part goes to Build instead. For example, with parts 1, 2, 3 and
            // 4, Version becomes V1.2.3 and Build becomes 4.
            versionIni.Version                  = string.Format("V{0}.{1}.{2}", version.Major, version.Minor, version.Build);
            versionIni.Build                    = version.Revision.ToString(System.Globalization.CultureInfo.InvariantCulture);

            SaveDependentOptions(allDependencies, versionIni);

            versionIni.SaveToFile(path);
        }

        /// <summary>
        /// Clears the read-only attribute only when it is set, so that SaveToFile can overwrite the
        /// file.
        /// </summary>
        private static void MakeWriteable(string path)
        {
            var fileInfo = new FileInfo(path);
            if (fileInfo.IsReadOnly)
            {
                fileInfo.IsReadOnly = false;
            }
        }

        private static void SaveDependentOptions(IEnumerable<IDependencyDescription> dependencies, VersionIni versionIni)
        {
            // Filtering keeps the input order, so the first five qualifying dependencies fill the
            // slots and any beyond five are not written.
            var writeDependenciesInIni = dependencies.Where(ShouldWriteDependencyIntoVersionIni).ToList();
            // A new VersionIni supplies the default for each unused slot. With two qualifying
            // dependencies, Dependency1 and Dependency2 get identifiers, and Dependency3 to
            // Dependency5 are reset to defaults, replacing any values read from the file.
            var defaultVersionIni = new VersionIni();

            versionIni.Dependency1 = writeDependenciesInIni.Count > 0 ? writeDependenciesInIni[0].Identifier : defaultVersionIni.Dependency1;
            versionIni.Dependency2 = writeDependenciesInIni.Count > 1 ? writeDependenciesInIni[1].Identifier : defaultVersionIni.Dependency2;
            versionIni.Dependency3 = writeDependenciesInIni.Count > 2 ? writeDependenciesInIni[2].Identifier : defaultVersionIni.Dependency3;
            versionIni.Dependency4 = writeDependenciesInIni.Count > 3 ? writeDependenciesInIni[3].Identifier : defaultVersionIni.Dependency4;
            versionIni.Dependency5 = writeDependenciesInIni.Count > 4 ? writeDependenciesInIni[4].Identifier : defaultVersionIni.Dependency5;
        }

        private static bool ShouldWriteDependencyIntoVersionIni(IDependencyDescription dependency)
        {
            // Requires the option-dependency type, compared by enum name text, plus either at
            // least one supported version or no versions at all. A dependency that lists only
            // unsupported versions is left out.
            return dependency.DependencyType == DependencyType.OptionDependency.ToString() && (dependency.Versions.Any(v => v.IsSupported) || dependency.Versions.Count == 0);
        }
    }
}
