/*
 * Reads setup ini files for the file-manipulation import: it returns the lines of a named section,
 * picks out name=value option lines and expands %name% placeholders. The placeholder table starts
 * with fixed defaults for controller paths. The constructor then adds definitions from Version.ini
 * and _Setup.ini in the setup folder. UpdatePlaceholders adds definitions from any further file,
 * and a later definition with the same name replaces an earlier one. ReplacePlaceholder expands
 * nested placeholders and maps paths under C:\KRC\Roboter\Config and C:\KRC\Roboter\Krc to the
 * Config: and KRC: prefixes.
 */
namespace BelneVel.Common.OptionPackage.SchemaUpdate.FileManipulationUpdate
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    internal class SetupIniFileParser
    {
        private const string MasterSetupIniFileName = "_Setup.ini";
        private const string VersionIniFileName = "Version.ini";
        /// <summary>
        /// Sections whose option lines are read as placeholder definitions; names are matched by
        /// prefix, like every section lookup here.
        /// </summary>
        private static readonly List<string> SectionToParsePlaceHolders = new List<string> { "Substitute", "Version", "Information" };
        /// <summary>
        /// Name is word characters only, with at most one whitespace character on each side of '=',
        /// and the value must not be empty; "A = b" matches, "A  = b" does not.
        /// </summary>
        private static readonly Regex IniOptionRegex = new Regex(@"^(?<option>\w+)\s?=\s?(?<value>.+)$");
        /// <summary>
        /// Greedy first group, so a match covers the whole line and takes the last %name% pair;
        /// each Replace call thus expands one placeholder per line.
        /// </summary>
        private static readonly Regex PlaceholderReplacementRegex = new Regex("(.*)%([^%]+)%(.*)");
        private static readonly Regex IniTopicRegex = new Regex(@"^\[(?<topic>.+)\]$");
        private readonly string krcSetupFolderPath;
        /// <summary>
        /// Keys are lower-case placeholder names; each function gets the setup folder path and
        /// returns the raw value, which may itself contain placeholders.
        /// </summary>
        private readonly IDictionary<string, Func<string, string>> placeholderReplacement = new Dictionary<string, Func<string, string>>();

        /// <summary>
        /// Version.ini is read before _Setup.ini, so a name defined in both takes the _Setup.ini
        /// value. A null or empty folder leaves only the defaults.
        /// </summary>
        public SetupIniFileParser(string krcSetupFolderPath)
        {
            this.krcSetupFolderPath = krcSetupFolderPath;
            this.placeholderReplacement = GetDefaultPlaceholderDictionary();
            if (string.IsNullOrEmpty(krcSetupFolderPath))
            {
                return;
            }

            var versionIniFilePath = Path.Combine(krcSetupFolderPath, VersionIniFileName);
            if (File.Exists(versionIniFilePath))
            {
                this.UpdatePlaceholders(versionIniFilePath);
            }

            var masterIniFilePath = Path.Combine(krcSetupFolderPath, MasterSetupIniFileName);
            if (File.Exists(masterIniFilePath))
            {
                this.UpdatePlaceholders(masterIniFilePath);
            }
        }

        internal string KrcSetupFolderPath => this.krcSetupFolderPath;

        /// <summary>
        /// Lazy; lines that are not name=value, such as section headers and comments, are skipped.
        /// </summary>
        internal static IEnumerable<IniOption> GetIniOptionLines(IEnumerable<string> topicLines)
        {
            foreach (var topicLine in topicLines)
            {
                var match = IniOptionRegex.Match(topicLine);
                if (match.Success)
                {
                    yield return new IniOption
                    {
                        Name = match.Groups["option"].Value,
                        Value = match.Groups["value"].Value,
                        Line = topicLine
                    };
                }
            }
        }

        /// <summary>
        /// Gets lines of ini for given section name if they are not comments.
        /// </summary>
        /// <param name="iniFilePath">IniFile path.</param>
        /// <param name="topicName">Name of section.</param>
        /// <param name="ignoreComments">If true, lines which starts with ';' will be ignored.</param>
        /// <returns>Lines of ini for given section name if they are not comments.</returns>
        internal IEnumerable<string> GetTopicLines(string iniFilePath, string topicName, bool ignoreComments)
        {
            var allLines = File.ReadAllLines(iniFilePath);
            return GetTopicLines(allLines, topicName, ignoreComments);
        }

        /// <summary>
        /// Gets lines of ini for given section name if they are not comments.
        /// </summary>
        /// <param name="allLines">Lines of ini file.</param>
        /// <param name="topicName">Name of section.</param>
        /// <param name="ignoreComments">If true, lines which starts with ';' will be ignored.</param>
        /// <returns>Lines of ini for given section name if they are not comments.</returns>
        internal IEnumerable<string> GetTopicLines(string[] allLines, string topicName, bool ignoreComments)
        {
            // The section header line itself is also yielded, since it switches inTopic on before
            // the check below. Blank lines are always skipped.
            bool inTopic = false;
            foreach (string line in allLines)
            {
                if (IgnoreLine(line, ignoreComments))
                {
                    continue;
                }

                Match match = IniTopicRegex.Match(line);
                if (match.Success)
                {
                    // Every header decides anew, so lines after a non-matching header are dropped
                    // until the next matching one.
                    inTopic = match.Groups["topic"].Value.StartsWith(topicName);
                }

                if (inTopic)
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Null or empty input gives an empty string, never null.
        /// </summary>
        internal string ReplacePlaceholder(string source)
        {
            return string.IsNullOrEmpty(source) ? string.Empty : this.ReplaceMultiplePlaceholders(source);
        }

        /// <summary>
        /// Collects the option lines of the Substitute, Version and Information sections, comments
        /// ignored, and stores each under its lower-case name.
        /// </summary>
        internal void UpdatePlaceholders(string filePath)
        {
            var keyValueDefinitions = new List<IniOption>();
            foreach (var sectionToParsePlaceHolder in SectionToParsePlaceHolders)
            {
                var sectionLines = this.GetTopicLines(filePath, sectionToParsePlaceHolder, true);
                var iniOptionLines = GetIniOptionLines(sectionLines);
                keyValueDefinitions.AddRange(iniOptionLines);
            }

            // A definition whose value is just its own name, with % trimmed and case ignored, e.g.
            // "Foo=%FOO%", is skipped so it cannot refer to itself.
            var iniOptionToUpdate = keyValueDefinitions.Where(v => !string.Equals(v.Value.Trim(new[] { '%' }), v.Name, StringComparison.OrdinalIgnoreCase)).ToList();
            iniOptionToUpdate.ForEach(nR =>
            {
                // The closure captures this entry, so the stored function always returns this
                // value unexpanded; expansion happens when it is used.
                this.placeholderReplacement[nR.Name.ToLower()] = s => nR.Value;
            });
        }

        private static bool IgnoreLine(string line, bool ignoreComments)
        {
            if (string.IsNullOrEmpty(line))
            {
                return true;
            }

            // Only here are leading blanks ignored before the ';' check.
            return ignoreComments && line.TrimStart(Array.Empty<char>()).StartsWith(";");
        }

        private static Dictionary<string, Func<string, string>> GetDefaultPlaceholderDictionary()
        {
            return new Dictionary<string, Func<string, string>>
            {
                { "sourcedir", krcSetupFolderPath => krcSetupFolderPath ?? @"{SourceDir}" },
                { "windir", s => @"C:\Windows" },
                { "winsysdir", s => @"C:\Windows\System" },
                { "installationdir", s => @"C:\KRC" },
                { "krcroboterdir", s => @"C:\KRC\Roboter" },
                { "krclogdir", s => @"C:\KRC\Roboter\Log" },
                { "krctemplatedir", s => @"C:\KRC\Roboter\Template" },
                { "krcinitdir", s => @"C:\KRC\Roboter\Ir_spec" },
                { "krcsteumadadir", s => @"KRC:\STEU\MADA" },
                { "krcr1powerondir", s => @"KRC:\R1\Program" },
                { "krcsteupowerondir", s => @"KRC:\STEU\Program" },
                { "krcr1madadir", s => @"KRC:\R1\Mada" },
                { "krcr1systemdir", s => @"KRC:\R1\System" },
                { "krcr1tpdir", krcSetupFolderPath => @"KRC:\R1\TP" }
            };
        }

        /// <summary>
        /// Expands placeholders one at a time and repeats until no %name% pair is left. An unknown
        /// name becomes {name}, e.g. "%foo%\a" gives "{foo}\a", so no % remains and the repetition
        /// ends. Example: "%krcroboterdir%\Config\x" becomes "C:\KRC\Roboter\Config\x", which the
        /// check below turns into "Config:\x".
        /// </summary>
        private string ReplaceMultiplePlaceholders(string source)
        {
            var sourceCopy = PlaceholderReplacementRegex.Replace(
                source,
                m =>
                {
                    var value = m.Groups[2].Value.ToLower();
                    var replacement = $"{{{m.Groups[2].Value}}}";
                    if (this.placeholderReplacement.ContainsKey(value))
                    {
                        replacement = this.ExpandPlaceholderValue(value, new HashSet<string>());
                    }

                    return $"{m.Groups[1].Value}{replacement}{m.Groups[3].Value}";
                });

            if (PlaceholderReplacementRegex.Match(sourceCopy).Success)
            {
                sourceCopy = this.ReplaceMultiplePlaceholders(sourceCopy);
            }

            // Only a path that starts with this folder is rewritten; the prefix check ignores
            // case, and the replacement ignores case too.
            if (sourceCopy.StartsWith(@"C:\KRC\Roboter\Config", StringComparison.InvariantCultureIgnoreCase))
            {
                return Regex.Replace(sourceCopy, @"C:\\KRC\\Roboter\\Config", "Config:", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }

            if (sourceCopy.StartsWith(@"C:\KRC\Roboter\Krc", StringComparison.InvariantCultureIgnoreCase))
            {
                return Regex.Replace(sourceCopy, @"C:\\KRC\\Roboter\\Krc", "KRC:", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }

            return sourceCopy;
        }

        /// <summary>
        /// Expands a known placeholder's value, replacing nested placeholders recursively. The
        /// chain holds the names already being expanded, so a cycle such as a=%b%, b=%a% ends as
        /// the text {a} instead of recursing forever.
        /// </summary>
        private string ExpandPlaceholderValue(string name, ISet<string> chain)
        {
            var expanded = this.placeholderReplacement[name].Invoke(this.krcSetupFolderPath);
            // A copy per call, so sibling placeholders do not see each other's names as part of
            // the chain.
            var innerChain = new HashSet<string>(chain) { name };
            while (expanded != null && PlaceholderReplacementRegex.IsMatch(expanded))
            {
                expanded = PlaceholderReplacementRegex.Replace(
                    expanded,
                    m =>
                    {
                        var inner = m.Groups[2].Value.ToLower();
                        // Unknown or already-chained names become {name}; this removes the % pair,
                        // so the while loop keeps shrinking the text and ends.
                        var replacement = this.placeholderReplacement.ContainsKey(inner) && !innerChain.Contains(inner)
                            ? this.ExpandPlaceholderValue(inner, innerChain)
                            : $"{{{m.Groups[2].Value}}}";
                        return $"{m.Groups[1].Value}{replacement}{m.Groups[3].Value}";
                    });
            }

            return expanded;
        }
    }
}
