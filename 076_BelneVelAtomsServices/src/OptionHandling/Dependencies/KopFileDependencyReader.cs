/*
 * Builds one KRC controller-version dependency for an option package by merging three version
 * lists read through ILegacyDependencyReader: supported versions from metadata, then supported and
 * unsupported versions from version.ini. Each list is a delimited string that AddDependencyVersion
 * splits, turns into a version range and appends to the shared Dependency, skipping repeats. The
 * result is null when none of the sources yields a version.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.OptionPackage;

namespace BelneVel.AtomsServices.OptionHandling.Dependencies
{
    public class KopFileDependencyReader : IKopFileDependencyReader
    {
        private readonly ILegacyDependencyReader legacyDependencyReader;

        /// <summary>
        /// The reader is required, since every lookup in GetKrcDependencyFromOptionPackageFile goes
        /// through it.
        /// </summary>
        public KopFileDependencyReader([NotNull] ILegacyDependencyReader legacyDependencyReader)
        {
            if (legacyDependencyReader == null)
                throw new ArgumentNullException("legacyDependencyReader");

            this.legacyDependencyReader = legacyDependencyReader;
        }

        public Dependency GetKrcDependencyFromOptionPackageFile([NotNull] string optionName)
        {
            if (optionName == null)
                throw new ArgumentNullException("optionName");

            var krcDependency = new Dependency
                                {
                                    DependencyType = DependencyType.ControllerVersion, 
                                    Identifier = ControllerType.KRC.ToString()
                                };
            
            
            // Supported entries are added before unsupported ones, and metadata before
            // version.ini, so Versions keeps that order.
            AddDependencyVersion(krcDependency, legacyDependencyReader.GetSupportedKrcVersionsFromMetadata(optionName), true);
            AddDependencyVersion(krcDependency, legacyDependencyReader.GetSupportedKrcVersionsFromVersionIni(optionName), true);
            AddDependencyVersion(krcDependency, legacyDependencyReader.GetUnsupportedKrcVersionsFromVersionIni(optionName), false);

            // An empty Versions list yields null rather than an empty dependency.
            if (krcDependency.Versions.Any())
                return krcDependency;

            return null;
        }

        private static void AddDependencyVersion(Dependency dependency, string krcVersions, bool isSupported)
        {
            if (string.IsNullOrEmpty(krcVersions))
                return;

            // Example: "V8.3;V8.5.2," splits into "8.3" and "8.5.2". Empty pieces from trailing or
            // doubled separators are dropped, and only an uppercase V is removed.
            var krcVersionArray = krcVersions.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Replace("V", string.Empty));

            foreach (var krcVersionString in krcVersionArray)
            {
                // Version throws on a piece it cannot parse, such as "8" with no minor part.
                var krcVersion = new Version(krcVersionString);
                // The upper bound raises the last given part: "8.5.2" gives "8.5.3", while "8.3"
                // (Build is -1) gives "8.4".
                var maxKrcVersion = krcVersion.Build >= 0
                                        ? $"{krcVersion.Major}.{krcVersion.Minor}.{krcVersion.Build + 1}"
                                        : $"{krcVersion.Major}.{krcVersion.Minor + 1}";

                var dependencyVersion = new DependencyVersion
                                        {
                                            IsSupported = isSupported,
                                            Version = new ParsedDependencyVersion(krcVersionString, maxKrcVersion, true, false).ToNuGetVersion()
                                        };

                // An entry with the same support flag and a version equal under == is skipped, so
                // a version listed in both metadata and version.ini is added once.
                if (dependency.Versions.Any(v => v.IsSupported == dependencyVersion.IsSupported && v.Version == dependencyVersion.Version))
                    continue;

                dependency.Versions.Add(dependencyVersion);
            }
        }
    }
}
