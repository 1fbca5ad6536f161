/*
 * Reads and writes the Version section of an option's Version.ini and turns its lines into
 * dependency records. Loading from a file or a stream sets the static
 * IniFileSettings.CaseSensitive to false and maps keys to properties. The spelling of the
 * version-range keys is taken from a _Setup.ini next to the file when one is present, and that
 * file also decides between the legacy RightKRCVersions/WrongKRCVersions keys and the
 * Supported/NotSupported ones. SaveToFile uses the same lookup, while the OptionHMI checks set the
 * flag to true.
 */
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.IniParser;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    public class VersionIni
    {
        /// <summary>
        /// Name of the only section used, and also the key that holds the version text.
        /// </summary>
        private const string VersionSectionName = "Version";

        /// <summary>
        /// Unset dependency slots default to NoDependency, the same marker that
        /// GetDependenciesFromVersionIni treats as no dependency.
        /// </summary>
        public VersionIni()
        {
            Dependency1 = "NoDependency";
            Dependency2 = "NoDependency";
            Dependency3 = "NoDependency";
            Dependency4 = "NoDependency";
            Dependency5 = "NoDependency";
        }

        public string Build { get; set; }

        public string Date { get; set; }

        public string Dependency1 { get; set; }

        public string Dependency2 { get; set; }

        public string Dependency3 { get; set; }

        public string Dependency4 { get; set; }

        public string Dependency5 { get; set; }

        /// <summary>
        /// Removes every V from Version and appends Build; for example, Version V8.6 with Build 12
        /// gives 8.6.12.
        /// </summary>
        public string FullVersion
        {
            get { return Version.Replace("V", string.Empty) + "." + Build; }
        }

        public string NotSupportedKrcVersions { get; set; }

        public string NotSupportedKssVersions { get; set; }

        public string NotSupportedVssVersions { get; set; }

        public string Option { get; set; }

        public string OptionHmi { get; set; }

        public string SupportedKrcVersions { get; set; }

        public string SupportedKssVersions { get; set; }

        public string SupportedVssVersions { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// Scans raw lines. Each RightKRCVersions or WrongKRCVersions line adds its comma-separated
        /// versions, converted by the callback, to one KRC application dependency, marked supported
        /// for Right and not supported for Wrong. Each DependencyN line with a non-empty value
        /// becomes an option dependency. The method is an iterator, so nothing runs until it is
        /// enumerated, and the KRC dependency is yielded last and only if it has versions.
        /// </summary>
        public static IEnumerable<Dependency> GetDependenciesFromVersionIni(IEnumerable<string> versionIni, Func<string, string> convertKrcVersionToVersionRange)
        {
            // Takes the text after the first '=' (the whole line if there is none) and splits on
            // commas, dropping empty parts; for example, "RightKRCVersions=V8.5, V8.6" gives
            // "V8.5" and " V8.6".
            Func<string, string[]> splitFunction = s => s.Substring(s.IndexOf('=') + 1)
                .Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            var krcDependency = new Dependency {DependencyType = DependencyType.Application, Identifier = "KRC"};
            foreach (var dependency in versionIni)
            {
                if (dependency.StartsWith("RightKRCVersions", StringComparison.InvariantCultureIgnoreCase) ||
                    dependency.StartsWith("WrongKRCVersions", StringComparison.InvariantCultureIgnoreCase))
                {
                    var krcDependencies = splitFunction(dependency)
                        .Select(v =>
                        {
                            var dependencyVersion = new DependencyVersion();
                            dependencyVersion.IsSupported = dependency.StartsWith("RightKRCVersions",
                                StringComparison.InvariantCultureIgnoreCase);
                            // Spaces are trimmed first and then leading and trailing V characters,
                            // so " V8.6" becomes "8.6" before it is converted to a range.
                            dependencyVersion.Version = convertKrcVersionToVersionRange(v.Trim().Trim(new[] { 'V' }));
                            return dependencyVersion;
                        })
                        .ToList();

                    krcDependency.Versions.AddRange(krcDependencies);
                }
                else if (dependency.StartsWith("Dependency") && !dependency.EndsWith("NoDependency"))
                {
                    // The Dependency prefix is matched case-sensitively, unlike the KRC keys, and
                    // the value after '=' becomes the option identifier; for example,
                    // Dependency1=OptB yields option OptB.
                    var dep = dependency.Substring(dependency.IndexOf('=') + 1);
                    if (!string.IsNullOrEmpty(dep))
                    {
                        yield return new Dependency {DependencyType = DependencyType.Option, Identifier = dep};
                    }
                }
            }
            if (krcDependency.Versions.Any())
            {
                yield return krcDependency;
            }
        }

        /// <summary>
        /// Parses with case-sensitive keys and leaves IniFileSettings.CaseSensitive true
        /// afterwards, until another method here sets it again.
        /// </summary>
        public static bool IsOptionHmiSectionCaseSensitiveInVersionIni(string versionIniPath)
        {
            var versionIni = GetVersionIniFromFile(versionIniPath, true);
            return CheckOptionHmiCaseSensitivityCore(versionIni);
        }

        public static bool CheckOptionHmiCaseSensitivity(Stream versionIniStream)
        {
            var versionIni = GetVersionIniFromStream(versionIniStream, true);
            return CheckOptionHmiCaseSensitivityCore(versionIni);
        }

        public static VersionIni FromFile(string path)
        {
            if (!File.Exists(path))
            {
                throw new ArgumentException("Version.ini at '" + path + "' does not exist.", "path");
            }

            // The static flag is reset before each parse because the OptionHMI checks set it to
            // true.
            IniFileSettings.CaseSensitive = false;
            var iniFile = IniFile.FromFile(path);
            var underscoreSetupIniPath = GetPathToUnderscoreSetupIniRelativeToVersionIni(path);
            // _Setup.ini is optional: when it is absent, a null stream is passed and keys use
            // their default spelling, and using on null disposes nothing.
            using (var underscoreSetupIni = File.Exists(underscoreSetupIniPath) ? GetFileStream(underscoreSetupIniPath) : null)
            {
                return SetProperties(iniFile, underscoreSetupIni);
            }
        }

        /// <summary>
        /// underscoreSetupIniStream is read from its current position but is not disposed here, so
        /// the caller keeps ownership of it.
        /// </summary>
        public static VersionIni FromStream(Stream stream, Stream underscoreSetupIniStream = null)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            IniFileSettings.CaseSensitive = false;
            using (var streamReader = new IniFileReader(stream))
            {
                return SetProperties(IniFile.FromStream(streamReader), underscoreSetupIniStream);
            }
        }

        public void SaveToFile(string path)
        {
            var versionIni = new IniFile();

            // Key spelling comes from the _Setup.ini next to the target path, read as text; if
            // that file is missing, every key keeps its default spelling.
            var underscoreSetupIniContent = GetContent(GetPathToUnderscoreSetupIniRelativeToVersionIni(path));
            var underscoreSetupIniContainsWrongAndRightKrcVersions = underscoreSetupIniContent != null &&
                                                                     ContentContainsLegacyKrcVersionParameter(underscoreSetupIniContent);

            versionIni[VersionSectionName]["Build"] = Build;
            versionIni[VersionSectionName]["Date"] = Date;
            versionIni[VersionSectionName]["Option"] = Option;
            versionIni[VersionSectionName]["OptionHMI"] = OptionHmi;
            versionIni[VersionSectionName][VersionSectionName] = Version;
            // If _Setup.ini mentions %RightKRCVersions% or %WrongKRCVersions% in any case, the KRC
            // ranges are saved under those legacy keys; otherwise they go under
            // SupportedKrcVersions and NotSupportedKrcVersions.
            versionIni[VersionSectionName][underscoreSetupIniContainsWrongAndRightKrcVersions
                ? ExtractCorrectCasingFromContent("RightKRCVersions", underscoreSetupIniContent)
                : ExtractCorrectCasingFromContent("SupportedKrcVersions", underscoreSetupIniContent)] = SupportedKrcVersions;
            versionIni[VersionSectionName][underscoreSetupIniContainsWrongAndRightKrcVersions
                ? ExtractCorrectCasingFromContent("WrongKRCVersions", underscoreSetupIniContent)
                : ExtractCorrectCasingFromContent("NotSupportedKrcVersions", underscoreSetupIniContent)] = NotSupportedKrcVersions;
            versionIni[VersionSectionName][ExtractCorrectCasingFromContent("SupportedKssVersions", underscoreSetupIniContent)] = SupportedKssVersions;
            versionIni[VersionSectionName][ExtractCorrectCasingFromContent("NotSupportedKssVersions", underscoreSetupIniContent)] = NotSupportedKssVersions;
            versionIni[VersionSectionName][ExtractCorrectCasingFromContent("SupportedVssVersions", underscoreSetupIniContent)] = SupportedVssVersions;
            versionIni[VersionSectionName][ExtractCorrectCasingFromContent("NotSupportedVssVersions", underscoreSetupIniContent)] = NotSupportedVssVersions;
            versionIni[VersionSectionName]["Dependency1"] = Dependency1;
            versionIni[VersionSectionName]["Dependency2"] = Dependency2;
            versionIni[VersionSectionName]["Dependency3"] = Dependency3;
            versionIni[VersionSectionName]["Dependency4"] = Dependency4;
            versionIni[VersionSectionName]["Dependency5"] = Dependency5;

            versionIni.Save(path);
        }

        internal static string GetContent(Stream underscoreSetupIniStream)
        {
            if (underscoreSetupIniStream == null)
            {
                return null;
            }

            // Reads Length bytes from the current position in a single Read call and decodes them
            // as ASCII, so bytes above 127 become '?'.
            byte[] tempByteArray = new byte[underscoreSetupIniStream.Length];
            underscoreSetupIniStream.Read(tempByteArray, 0, (int)underscoreSetupIniStream.Length);
            return Encoding.ASCII.GetString(tempByteArray);
        }

        internal static string GetContent(string pathToUnderscoreSetupIni)
        {
            if (pathToUnderscoreSetupIni == null || !File.Exists(pathToUnderscoreSetupIni))
            {
                return null;
            }

            // Unlike the stream overload, this detects a byte order mark and otherwise decodes as
            // UTF-8.
            return File.ReadAllText(pathToUnderscoreSetupIni);
        }

        private static Stream GetFileStream(string path)
        {
            return System.IO.File.OpenRead(path);
        }

        private static VersionIni SetProperties(IniFile versionIni, Stream underscoreSetupIni = null)
        {
            var underscoreSetupIniContent = GetContent(underscoreSetupIni);
            var underscoreSetupIniContainsWrongAndRightKrcVersions = underscoreSetupIniContent != null &&
                                                                     ContentContainsLegacyKrcVersionParameter(underscoreSetupIniContent);

            // Range keys are resolved through ExtractCorrectCasingFromContent, and the KRC pair
            // switches to the legacy names when _Setup.ini uses those placeholders; all other keys
            // are fixed.
            var property = new VersionIni
            {
                SupportedKrcVersions =
                    versionIni[VersionSectionName][
                        underscoreSetupIniContainsWrongAndRightKrcVersions
                            ? ExtractCorrectCasingFromContent("RightKRCVersions", underscoreSetupIniContent)
                            : ExtractCorrectCasingFromContent("SupportedKrcVersions", underscoreSetupIniContent)],
                NotSupportedKrcVersions =
                    versionIni[VersionSectionName][
                        underscoreSetupIniContainsWrongAndRightKrcVersions
                            ? ExtractCorrectCasingFromContent("WrongKRCVersions", underscoreSetupIniContent)
                            : ExtractCorrectCasingFromContent("NotSupportedKrcVersions", underscoreSetupIniContent)],
                SupportedKssVersions =
                    versionIni[VersionSectionName][
                        ExtractCorrectCasingFromContent("SupportedKssVersions", underscoreSetupIniContent)],
                NotSupportedKssVersions =
                    versionIni[VersionSectionName][
                        ExtractCorrectCasingFromContent("NotSupportedKssVersions", underscoreSetupIniContent)],
                SupportedVssVersions =
                    versionIni[VersionSectionName][
                        ExtractCorrectCasingFromContent("SupportedVssVersions", underscoreSetupIniContent)],
                NotSupportedVssVersions =
                    versionIni[VersionSectionName][
                        ExtractCorrectCasingFromContent("NotSupportedVssVersions", underscoreSetupIniContent)],
                Build = versionIni[VersionSectionName]["Build"],
                Date = versionIni[VersionSectionName]["Date"],
                Option = versionIni[VersionSectionName]["Option"],
                OptionHmi = versionIni[VersionSectionName]["OptionHMI"],
                Version = versionIni[VersionSectionName][VersionSectionName],
                Dependency1 = versionIni[VersionSectionName]["Dependency1"],
                Dependency2 = versionIni[VersionSectionName]["Dependency2"],
                Dependency3 = versionIni[VersionSectionName]["Dependency3"],
                Dependency4 = versionIni[VersionSectionName]["Dependency4"],
                Dependency5 = versionIni[VersionSectionName]["Dependency5"]
            };
            return property;
        }

        private static bool ContentContainsLegacyKrcVersionParameter(string underscoreSetupIniContent)
        {
            // Matches the placeholders including their percent signs, ignoring case through
            // lower-casing, so %RightKrcVersions% counts as well.
            return underscoreSetupIniContent.ToLower().Contains("%wrongkrcversions%")
                   || underscoreSetupIniContent.ToLower().Contains("%rightkrcversions%");
        }

        private static string GetPathToUnderscoreSetupIniRelativeToVersionIni(string versionIniPath)
        {
            // For example, C:\Opt\Version.ini gives C:\Opt\_Setup.ini; the file does not have to
            // exist.
            return Path.Combine(new FileInfo(versionIniPath).DirectoryName, "_Setup.ini");
        }

        private static bool CheckOptionHmiCaseSensitivityCore(IniFile versionIni)
        {
            if (versionIni == null)
            {
                throw new ArgumentNullException("versionIni", "Version ini was not set");
            }

            // True only when the key is spelled exactly OptionHMI and no OptionHmi key exists,
            // which relies on the case-sensitive parse set up by the callers.
            return versionIni[VersionSectionName].ContainsKey("OptionHMI")
                   && !versionIni[VersionSectionName].ContainsKey("OptionHmi");
        }

        private static IniFile GetVersionIniFromFile(string path, bool isCaseSensitive)
        {
            if (!File.Exists(path))
            {
                throw new ArgumentException(string.Format("Version.ini at '{0}' does not exist.", path), "path");
            }

            IniFileSettings.CaseSensitive = isCaseSensitive;
            return IniFile.FromFile(path);
        }

        private static IniFile GetVersionIniFromStream(Stream stream, bool isCaseSensitive)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            IniFileSettings.CaseSensitive = isCaseSensitive;
            using (var streamReader = new IniFileReader(stream))
            {
                return IniFile.FromStream(streamReader);
            }
        }

        /// <summary>
        ///   Tries to determine the reference case for a specific term within the <see cref="VersionIni" />-class. If no match can be found, the term will be returned as reference.
        /// </summary>
        /// <param name="term">The property name to search within the provided content.</param>
        /// <param name="content">
        ///   The content (most likely version.ini or underscore_setup.ini) that is used to find the property name match. If nothing is set, the term will be returned as reference.
        /// </param>
        /// <returns>The reference to the property name, i.e. the tag name.</returns>
        private static string ExtractCorrectCasingFromContent(string term, string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return term;
            }

            // Looks for the term between percent signs as a whole word, ignoring case, and returns
            // the inner text as written; for example, term SupportedKssVersions with content
            // %supportedKSSVersions% returns supportedKSSVersions.
            var regex = new Regex("%(\\b" + term + "\\b)%", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            var match = regex.Match(content);

            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return term;
        }
    }
}
