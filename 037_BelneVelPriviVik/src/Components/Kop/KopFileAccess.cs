/*
 * Reads the descriptive data of a kop archive, an opened zip, into a KopInformation object and
 * into display rows for its dependencies. Header fields come from either a MetaData.xml entry or
 * the key=value lines of a Version.ini entry. GetVersionIniContent feeds those lines lazily to
 * ReadVersionIni, which checks each one with HasNoValidSplitedLine. GetOptionDescription extracts
 * the first .acz entry into a fresh temp folder, reads the option description from it as an object
 * store, then deletes that folder. The dependency methods turn the option's dependency lists into
 * rows with readable version strings, or into placeholder rows when nothing is listed.
 */
namespace BelneVel.PriviVik.Components.Kop
{
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces.PlatformDependency;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling.Contracts.KopFileInformation;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.IO.Compression.Zip;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.Contracts.OptionPackage;
    using BelneVel.PriviVik.DataContracts;
    using BelneVel.PriviVik.Resources;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    internal static class KopFileAccess
    {
        /// <summary>
        /// Yields the non-blank lines of the first entry whose name ends with Version.ini, in any
        /// case and under any folder, and skips lines starting with ';'. As an iterator it does
        /// nothing until enumerated, and that enumeration opens and closes the entry stream. With
        /// no such entry the sequence is empty.
        /// </summary>
        internal static IEnumerable<string> GetVersionIniContent(ZipFile zipFile)
        {
            var versionIni = zipFile.Entries.FirstOrDefault(z => z.FileName.EndsWith("Version.ini", StringComparison.InvariantCultureIgnoreCase));

            if (versionIni == null)
            {
                yield break;
            }

            using (var reader = new StreamReader(versionIni.OpenReader()))
            {
                while (reader.Peek() >= 0)
                {
                    var readLine = reader.ReadLine();
                    if (!string.IsNullOrEmpty(readLine) && !readLine.StartsWith(";"))
                    {
                        yield return readLine;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the window title to the archive's file name, a space, then the resource text, and
        /// keeps a FileInfo for the path. For a path ending in a.kop, the title starts with "a.kop
        /// ".
        /// </summary>
        internal static void ReadCommonFileInfoProperties(string kopPath, KopInformation kopInformation)
        {
            kopInformation.WindowTitle = string.Format("{0} {1}", Path.GetFileName(kopPath), Resources.WindowTitle);
            kopInformation.FileInfo = new FileInfo(kopPath);
        }

        /// <summary>
        /// Fills name, supported versions, customer and version from an entry named exactly
        /// MetaData.xml, ignoring case, so only a root-level entry matches. Returns false, leaving
        /// kopInformation untouched, when that entry is missing or does not deserialize.
        /// </summary>
        internal static bool ReadMetaDataXml(ZipFile zipFile, KopInformation kopInformation)
        {
            var metaData = zipFile.Entries.FirstOrDefault(z => z.FileName.Equals("MetaData.xml", StringComparison.InvariantCultureIgnoreCase));

            if (metaData == null)
            {
                return false;
            }

            var deviceInfo = DataContractSerializerHelper.DeserializeFromStream<OptionData>(metaData.OpenReader(), false);

            if (deviceInfo == null)
            {
                return false;
            }

            kopInformation.Name = deviceInfo.Name;
            kopInformation.SupportedKrcVersions = deviceInfo.SupportedKrcVersion;
            kopInformation.Customer = deviceInfo.Customer;
            // Version and appendix are joined by one space, so 2.1 and beta give "2.1 beta"; an
            // empty appendix leaves a trailing space.
            kopInformation.Version = string.Format(CultureInfo.InvariantCulture, "{0} {1}", deviceInfo.Version, deviceInfo.VersionAppendix);
            return true;
        }

        /// <summary>
        /// Keys are trimmed and compared ignoring case, while values are taken as written,
        /// including leading spaces. A later line with the same key overwrites an earlier one.
        /// Lines that HasNoValidSplitedLine rejects, and unknown keys, are skipped.
        /// </summary>
        internal static void ReadVersionIni(IEnumerable<string> versionIniContent, KopInformation kopInformation)
        {
            var build = string.Empty;
            var version = string.Empty;

            foreach (var line in versionIniContent)
            {
                string[] splited;
                if (!HasNoValidSplitedLine(line, out splited))
                {
                    if (splited[0].Trim().Equals("Build", StringComparison.InvariantCultureIgnoreCase))
                    {
                        build = splited[1];
                    }

                    if (splited[0].Trim().Equals("Option", StringComparison.InvariantCultureIgnoreCase))
                    {
                        kopInformation.Name = splited[1];
                    }

                    if (splited[0].Trim().Equals("Version", StringComparison.InvariantCultureIgnoreCase))
                    {
                        version = splited[1];
                    }

                    if (splited[0].Trim().Equals("SupportedKrcVersions", StringComparison.InvariantCultureIgnoreCase))
                    {
                        kopInformation.SupportedKrcVersions = splited[1];
                    }
                }
            }

            kopInformation.Customer = string.Empty;
            // Version and build are joined with a dot: Version=8.3 and Build=12 give "8.3.12". If
            // neither key appears, the result is ".".
            kopInformation.Version = string.Format("{0}.{1}", version, build);
        }

        /// <summary>
        /// Returns true for an unusable line and false when splited holds exactly a key and a
        /// value. Empty pieces are dropped, so "A=1" and "A==1" both give [A, 1]. "A=" gives one
        /// piece and "A=1=2" gives three, and both count as invalid; callers read splited only
        /// after false.
        /// </summary>
        internal static bool HasNoValidSplitedLine(string line, out string[] splited)
        {
            splited = null;

            if (string.IsNullOrEmpty(line))
            {
                return true;
            }

            if (line.IndexOf('=') < 0)
            {
                return true;
            }

            splited = line.Split(new[] {'='}, StringSplitOptions.RemoveEmptyEntries);

            if (splited.Length != 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the option description from the first extracted .acz catalog, or null when
        /// ReadCatalog extracted nothing. The catalog's temp folder is deleted after the
        /// description has been read.
        /// </summary>
        internal static IOptionDescription GetOptionDescription(ZipFile zipFile)
        {
            IOptionDescription option;
            var fileName = ReadCatalog(zipFile);

            if (!string.Equals(fileName, zipFile.Name, StringComparison.Ordinal) && fileName.Contains(".acz"))
            {
                option = ReadOptionDescription(fileName);

                CleanUpTemp(fileName);
            }

            else
            {
                return null;
            }

            return option;
        }

        /// <summary>
        /// Builds one row per dependency and splits its versions into supported and not-supported
        /// lists by IsSupported. A null or empty input gives a single row carrying the
        /// no-dependencies text with IsInformation set. Rows are built lazily, once per
        /// enumeration.
        /// </summary>
        internal static IEnumerable<KopFileInformationDependency> GetKopFileInfoDependencies(IEnumerable<IDependencyDescription> dependencyDescriptions)
        {
            if (dependencyDescriptions == null || !dependencyDescriptions.Any())
            {
                yield return new KopFileInformationDependency { Identifier = Resources.NoDependencies, IsInformation = true };
                yield break;
            }

            foreach (var dependencyDescription in dependencyDescriptions)
            {
                var kopFileInfoDependency = new KopFileInformationDependency { Identifier = dependencyDescription.Identifier };
                if (dependencyDescription.Versions != null)
                {
                    kopFileInfoDependency.SupportedVersions = GetHumanReadableVersions(dependencyDescription.Versions.Where(v => v.IsSupported), dependencyDescription.Identifier);
                    kopFileInfoDependency.NotSupportedVersions = GetHumanReadableVersions(dependencyDescription.Versions.Where(v => !v.IsSupported), dependencyDescription.Identifier);
                }

                // A dependency with no versions, or whose versions were all empty or unparseable,
                // is shown as accepting any version.
                if (!kopFileInfoDependency.SupportedVersions.Any() && !kopFileInfoDependency.NotSupportedVersions.Any())
                {
                    kopFileInfoDependency.SupportedVersions.Add(Resources.AnyVersion);
                }

                yield return kopFileInfoDependency;
            }
        }

        /// <summary>
        /// Builds the same dependency rows as GetKopFileInfoDependencies, grouped under one row per
        /// platform. Each platform's label is its target platform plus, when set, a space and the
        /// target version; platform P with version 2.0 gives "P 2.0".
        /// </summary>
        internal static IEnumerable<KopFileInformationPlatformDependency> GetKopFileInformationPlatformDependencies(IList<PlatformDependency> platformDependencies)
        {
            if (platformDependencies == null || !platformDependencies.Any())
            {
                yield return new KopFileInformationPlatformDependency { PlatformVersion = Resources.NoDependencies, IsInformation = true };
                yield break;
            }

            foreach (var platformInfo in platformDependencies)
            {
                var kopFileInfoPlatformDependency = new KopFileInformationPlatformDependency();
                if (string.IsNullOrEmpty(platformInfo.TargetVersion))
                {
                    kopFileInfoPlatformDependency.PlatformVersion = platformInfo.TargetPlatform;
                }
                else
                {
                    kopFileInfoPlatformDependency.PlatformVersion = string.Format("{0} {1}", platformInfo.TargetPlatform, platformInfo.TargetVersion);
                }

                foreach (var dependency in platformInfo.Dependencies)
                {
                    var kopFileInfoDependency = new KopFileInformationDependency { Identifier = dependency.Identifier };
                    if (dependency.Versions != null)
                    {
                        kopFileInfoDependency.SupportedVersions = GetHumanReadableVersions(dependency.Versions.Where(v => v.IsSupported), dependency.Identifier);
                        kopFileInfoDependency.NotSupportedVersions = GetHumanReadableVersions(dependency.Versions.Where(v => !v.IsSupported), dependency.Identifier);
                    }

                    if (!kopFileInfoDependency.SupportedVersions.Any() && !kopFileInfoDependency.NotSupportedVersions.Any())
                    {
                        kopFileInfoDependency.SupportedVersions.Add(Resources.AnyVersion);
                    }

                    kopFileInfoPlatformDependency.Dependencies.Add(kopFileInfoDependency);
                }

                yield return kopFileInfoPlatformDependency;
            }
        }

        private static List<string> GetHumanReadableVersions(IEnumerable<IDependencyVersion> dependencyVersions, string versionString)
        {
            if (dependencyVersions == null)
            {
                return new List<string>();
            }

            return GetHumanReadableVersion(dependencyVersions.Select(dv => dv.Version), versionString);
        }

        private static List<string> GetHumanReadableVersions(IEnumerable<BelneVel.Contracts.DeviceInfo.DependencyVersion> dependencyVersions, string versionString)
        {
            if (dependencyVersions == null)
            {
                return new List<string>();
            }

            return GetHumanReadableVersion(dependencyVersions.Select(dv => dv.Version), versionString);
        }

        /// <summary>
        /// Formats each version string through NuGetVersionParser, passing the identifier to
        /// ToHumanReadableString, and keeps input order. Null or empty strings are skipped, and any
        /// string that throws ArgumentException is dropped, so the result can be shorter than the
        /// input.
        /// </summary>
        private static List<string> GetHumanReadableVersion(IEnumerable<string> versions, string versionString)
        {
            var ret = new List<string>();
            foreach (var version in versions)
            {
                if (!string.IsNullOrEmpty(version))
                {
                    try
                    {
                        ret.Add(NuGetVersionParser.Parse(version).ToHumanReadableString(versionString));
                    }
                    catch (ArgumentException)
                    {
                        // Ignore
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// Opens the extracted catalog as an object store inside a transaction. Returns the entry
        /// keyed "Option" if it is an IOptionDescription, otherwise the first IOptionDescription in
        /// the working catalog, or null.
        /// </summary>
        private static IOptionDescription ReadOptionDescription(string fileName)
        {
            IOptionDescription option;
            using (var objectStore = ObjectStoreProvider.GetObjectStore(new FileInfo(fileName)))
            {
                using (var osTrans = new OsTrans(objectStore, "ReadKopInformation"))
                {
                    var catalog = objectStore.Solution.WorkingCatalog;

                    option = catalog["Option"] as IOptionDescription
                             ?? catalog.OfType<IOptionDescription>().FirstOrDefault();

                    if (option != null && option.AllDependencies != null)
                    {
                        // Reads the Count of AllDependencies while the store and transaction are
                        // still open; the value itself is discarded.
                        var dummy = option.AllDependencies.Count;
                    }

                    osTrans.EndUpdate();
                    return option;
                }
            }
        }

        private static void CleanUpTemp(string fileName)
        {
            var dirinfo = new DirectoryInfo(Path.GetDirectoryName(fileName));
            foreach (var file in dirinfo.GetFiles())
            {
                file.Delete();
            }

            Directory.Delete(Path.GetDirectoryName(fileName));
        }

        private static string ReadCatalog(ZipFile zipFile)
        {
            string fileName;
            if (zipFile.Entries.FirstOrDefault(entry => Path.GetExtension(entry.FileName)?.Equals(".acz") == true) != null)
            {
                var entry = zipFile.Entries.FirstOrDefault(entry1 => Path.GetExtension(entry1.FileName).Equals(".acz", StringComparison.InvariantCultureIgnoreCase));
                var tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                // The target is first checked to stay inside the new GUID-named temp folder. An
                // entry name that resolves outside it, such as one with ".." segments, is not
                // extracted, and the method falls through to the zip name.
                if (IsPathInsideFolder(Path.Combine(tempPath, entry.FileName), tempPath))
                {
                    entry.Extract(tempPath);
                    fileName = Path.Combine(tempPath, entry.FileName);
                    return fileName;
                }
            }

            // When no catalog is extracted, the zip's own name is returned. GetOptionDescription
            // then does not treat it as a catalog and returns null.
            fileName = zipFile.Name;
            return fileName;
        }

        /// <summary>
        /// Compares full paths ignoring case, after giving the folder exactly one trailing
        /// separator. With folder T\abc, the path T\abcd\f is rejected while T\abc\f is accepted.
        /// </summary>
        private static bool IsPathInsideFolder(string path, string folder)
        {
            var folderFullPath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(folderFullPath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
