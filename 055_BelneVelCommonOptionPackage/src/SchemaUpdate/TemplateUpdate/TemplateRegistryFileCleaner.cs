using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.TemplateUpdate
{
    /// <summary>
    /// This class takes a TemplateRegistrySplitter and a list a registry files and removes the found Registry entries from the files.
    /// </summary>
    internal static class TemplateRegistryFileCleaner
    {
        /// <summary>
        /// Removes all Template and TemplateList and DisabledUserLevel entries from all registry files.
        /// Removes duplicate line breaks.
        /// Returns the registry files that no longer contain any key.
        /// </summary>
        /// <param name="splitter">The template registry splitter that defines, which registry entries where found in the registry files.</param>
        /// <param name="registryFiles">The list of registry files that will be cleared.</param>
        /// <returns>A list of empty registry files.</returns>
        internal static IEnumerable<string> CleanFiles(TemplateRegistrySplitter splitter, IEnumerable<string> registryFiles)
        {
            // The method is an iterator, so nothing is read, cleaned or written until the caller
            // enumerates the result, and each file is handled only as far as enumeration reaches.
            foreach (string registryFile in registryFiles)
            {
                List<string> resultLines = File.ReadAllLines(registryFile).ToList();
                foreach (List<string> templateEntry in splitter.GetTemplateEntries())
                {
                    // Each line is removed by exact text match and only once per occurrence in the
                    // entry, so an entry's lines that differ in whitespace or case stay in the
                    // file.
                    resultLines = RemoveLines(resultLines, templateEntry);
                }

                foreach (List<string> templateListEntry in splitter.GetTemplateListEntries())
                {
                    resultLines = RemoveLines(resultLines, templateListEntry);
                }

                foreach (List<string> disabledUserLevel in splitter.GetDisabledUserLevelEntries())
                {
                    resultLines = RemoveLines(resultLines, disabledUserLevel);
                }

                // A file without any line starting with '[' has no registry key left; it is
                // returned and left unwritten so the caller can delete it.
                if (!resultLines.Any(line => line.TrimStart().StartsWith("[")))
                {
                    // the file seems to be empty
                    yield return registryFile;
                    continue;
                }
               
                // This runs after the removal so the blank lines left between removed sections
                // collapse to one.
                resultLines = RemoveDuplicateEmptyLines(resultLines);

                string content = string.Join(Environment.NewLine, resultLines.ToArray());
                // The content is joined without a trailing line break, so a file that ended with
                // one loses it.
                File.WriteAllText(registryFile, content);
            }
        }

        private static List<string> RemoveDuplicateEmptyLines(IEnumerable<string> lines)
        {
            string previousLine = null;
            var result = new List<string>();
            foreach (string line in lines)
            {
                // A line is kept unless it and the previous line are both empty, for example "a",
                // "", "", "b" becomes "a", "", "b"; a leading empty line is dropped because
                // previousLine starts as null.
                if (!string.IsNullOrEmpty(previousLine) || !string.IsNullOrEmpty(line))
                {
                    result.Add(line);
                }

                previousLine = line;
            }

            return result;
        }

        private static List<string> RemoveLines(List<string> lines, IEnumerable<string> textToRemove)
        {
            foreach (string text in textToRemove)
            {
                // List.Remove deletes only the first matching line, so a line repeated in the file
                // is removed once per occurrence in the entry.
                lines.Remove(text);
            }

            return lines;
        }
    }
}
