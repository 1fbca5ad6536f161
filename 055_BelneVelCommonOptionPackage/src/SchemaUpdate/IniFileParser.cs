/*
 * Reads an INI file through IniFile and returns the lines of one section. It can return every
 * line, only the lines not starting with ';', or one '='-separated piece of each line.
 * GetIniFileElements resolves the section name and yields at most one element list, which every
 * public method reads. GetPartOfLine cuts out the piece and, unless told to keep it, drops any
 * '///' condition suffix. All methods are iterators, so the file is opened only when the caller
 * enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.IniParser;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal class IniFileParser
    {
        private const string ConditionIdentifier = "///";

        /// <summary>
        /// Lines beginning with ';' are left out; GetSectionEntriesWithComments keeps them. A
        /// missing file or section yields an empty sequence.
        /// </summary>
        internal static IEnumerable<string> GetSectionEntries(string iniFile, string sectionName)
        {
            var iniFileContentOfSection = GetIniFileElements(iniFile, sectionName).ToList();
            if (iniFileContentOfSection == null || !iniFileContentOfSection.Any())
            {
                yield break;
            }

            var sectionEntries = iniFileContentOfSection.FirstOrDefault();

            foreach (var iniFileElement in sectionEntries.Where(iniFileElement => !iniFileElement.Line.StartsWith(";")))
            {
                yield return iniFileElement.Line;
            }
        }

        internal static IEnumerable<string> GetSectionEntriesParts(string iniFile, string sectionName, LinePart part, bool keepConditions = false)
        {
            return GetSectionEntries(iniFile, sectionName).Select(sectionEntry => GetPartOfLine(sectionEntry, part, keepConditions));
        }

        internal static IEnumerable<string> GetSectionEntriesPartsFiltered(string iniFile, string sectionName, LinePart part, Predicate<string> filter, bool keepConditions)
        {
            // The filter sees the whole raw line before it is split, so a predicate such as
            // StartsWith tests the start of the key side, not the selected part.
            return GetSectionEntries(iniFile, sectionName).Where(s => filter(s)).Select(sectionEntry => GetPartOfLine(sectionEntry, part, keepConditions));
        }

        internal static IEnumerable<string> GetSectionEntriesWithComments(string iniFile, string sectionName)
        {
            var iniFileContentOfSection = GetIniFileElements(iniFile, sectionName).ToList();
            if (iniFileContentOfSection == null || !iniFileContentOfSection.Any())
            {
                yield break;
            }

            foreach (var iniFileElement in iniFileContentOfSection.FirstOrDefault())
            {
                yield return iniFileElement.Line;
            }
        }

        private static IEnumerable<IEnumerable<IniFileElement>> GetIniFileElements(string iniFile, string sectionName)
        {
            var file = IniFile.FromFile(iniFile);
            if (file == null)
            {
                yield break;
            }

            var sectionNames = file.GetSectionNames();
            // An exact case-insensitive name wins; otherwise the first section whose name starts
            // with the request is used, so asking for "Setup" in a file with only "Setup2" returns
            // "Setup2".
            sectionName = ResultOfFirstOrDefault(
                () => sectionNames.FirstOrDefault(s => s.Equals(sectionName, StringComparison.OrdinalIgnoreCase)),
                () => sectionNames.FirstOrDefault(s => s.StartsWith(sectionName, StringComparison.OrdinalIgnoreCase)));

            if (string.IsNullOrEmpty(sectionName))
            {
                yield break;
            }

            yield return file.GetElementsOfSection(sectionName);
        }

        private static string GetPartOfLine(string line, LinePart part, bool keepConditions)
        {
            // The numeric value of part indexes the pieces of the line split at every '='. Trim
            // runs before the condition is cut, so "x.ini /// c" becomes "x.ini " with its
            // trailing space, and callers trim again.
            string resultString = line.Split('=')[(int)part].Trim();

            if (!keepConditions && resultString.Contains(ConditionIdentifier))
            {
                resultString = resultString.Remove(resultString.IndexOf(ConditionIdentifier, StringComparison.InvariantCultureIgnoreCase));
            }

            return resultString;
        }

        /// <summary>
        /// Calls each function in order and returns the first non-null result, so later lookups run
        /// only when earlier ones find nothing; null when all fail.
        /// </summary>
        private static T ResultOfFirstOrDefault<T>(params Func<T>[] par) where T : class
        {
            foreach (var func in par)
            {
                var result = func();
                if (result != null && !result.Equals(null))
                {
                    return result;
                }
            }

            return default(T);
        }
    }
}
