/*
 * Builds and checks the pieces of a file manipulation parsed from a setup ini line. Target paths
 * lose trailing '#', whitespace and quotes. A robot-folder prefix under %SourceDir% becomes a
 * 'KRC:' or 'Config:' form, and the setup ini parser resolves the rest. The Validate methods
 * record errors in the shared FileManipulationParseResult and return false rather than throwing,
 * so one parse can collect every problem.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using System.Collections.Generic;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.FileManipulationUpdate
{
    /// <summary>
    /// Provides extensions methods for the FileManipulationAction.
    /// </summary>
    public static class FileManipulationActionUpdateExtensions
    {
        /// <summary>
        /// Loads the whole control file as the action's Content and uses its file name without
        /// folders as Name; File.ReadAllText throws if the file is missing, which is the condition
        /// ValidateControlFile checks.
        /// </summary>
        internal static FileManipulationAction CreateFileManipulationAction(FileManipulation fileManipulation, string controlFile, FileManipulationActionType fileManipulationActionType, FileManipulationTool fileManipulationTool)
        {
            var action = new FileManipulationAction(fileManipulation)
            {
                Content = File.ReadAllText(controlFile),
                Name = Path.GetFileName(controlFile),
                ActionType = fileManipulationActionType,
                Tool = fileManipulationTool
            };

            return action;
        }

        internal static FileManipulation CreateFileManipulation(string targetFile)
        {
            var fileManipulation = new FileManipulation()
            {
                TargetFile = targetFile,
                Name = targetFile
            };

            return fileManipulation;
        }

        internal static string TrimManipulationCharactersAndWhiteSpaces(this string value, bool trimQuotationMark = false)
        {
            // All trailing '#' characters are removed, and the second Trim drops spaces left
            // before them; for example '  C:\a.txt # ' becomes 'C:\a.txt #', then 'C:\a.txt ',
            // then 'C:\a.txt'.
            value = value.Trim().TrimEnd('#').Trim();

            if (trimQuotationMark)
            {
                // Quotes are removed only at the ends, after the '#' trim, so '"C:\a.txt" #'
                // yields 'C:\a.txt'; quotes inside the value stay.
                value = value.TrimStart('"').TrimEnd('"').Trim();
            }

            return value;
        }

        /// <summary>
        /// Replaces the placeholder '%SourceDir%', removes '#' and leading and trailing whitespaces.
        /// </summary>
        /// <param name="targetFile">The target file.</param>
        /// <param name="setupIniFileParser">The setup ini file parser that replaces the remaining placeholders.</param>
        /// <returns>The realistic target file path.</returns>
        internal static string ReplacePlaceHolderAndTrimTargetFile(this string targetFile, SetupIniFileParser setupIniFileParser)
        {
            // Quotes are removed first so that a quoted path can still match the %SourceDir%
            // prefixes below.
            targetFile = targetFile.TrimManipulationCharactersAndWhiteSpaces(true);

            var replacements = new Dictionary<string, string>();
            // Keys are built with Path.Combine, so they use the platform separator; the target
            // '%SourceDir%\<robot folder>\KRC\R1\a.src' becomes 'KRC:\R1\a.src', with the
            // separator after the replaced prefix kept.
            replacements.Add(Path.Combine("%SourceDir%", Path.Combine(Constants.RelativeRoboterFolderPath, "KRC")), "KRC:");
            replacements.Add(Path.Combine("%SourceDir%", Path.Combine(Constants.RelativeRoboterFolderPath, "Config")), "Config:");

            foreach (KeyValuePair<string, string> replacement in replacements)
            {
                // Only a matching prefix, compared case-insensitively, triggers the replacement;
                // the matched prefix is replaced whatever its letter case.
                if (targetFile.StartsWith(replacement.Key, StringComparison.InvariantCultureIgnoreCase))
                {
                    // After a replacement the value starts with 'KRC:' or 'Config:' instead of
                    // %SourceDir%, so the other key can no longer match and at most one
                    // replacement applies.
                    targetFile = replacement.Value + targetFile.Substring(replacement.Key.Length);
                }
            }

            targetFile = setupIniFileParser.ReplacePlaceholder(targetFile);

            return targetFile;
        }

        internal static bool ValidateTargetFile(string targetFile, string originalTargetFile, FileManipulationParseResult fileManipulationParseResult, string line, string iniFilePath, SetupIniFileParser setupIniFileParser)
        {
            // A resolved target inside the KRC setup folder is rejected. The message shows the
            // target as written in the line, trimmed but with quotes kept. This StartsWith
            // overload is culture-sensitive and case-sensitive.
            if (targetFile.StartsWith(setupIniFileParser.KrcSetupFolderPath))
            {
                fileManipulationParseResult.ErrorMessages.Add(
                        Resources.ParseTargetFileError.FormatInvariant(
                            line,
                            iniFilePath,
                            originalTargetFile.TrimManipulationCharactersAndWhiteSpaces()));
                return false;
            }

            // A target that still starts with '{ProgramDir}' after placeholder replacement is
            // rejected with the same message as above.
            if (targetFile.StartsWith("{ProgramDir}"))
            {
                fileManipulationParseResult.ErrorMessages.Add(
                    Resources.ParseTargetFileError.FormatInvariant(
                        line,
                        iniFilePath,
                        originalTargetFile.TrimManipulationCharactersAndWhiteSpaces()));
                return false;
            }

            return true;
        }

        internal static bool ValidateControlFile(string controlFile, FileManipulationParseResult fileManipulationParseResult, string line, string iniFilePath)
        {
            if (!File.Exists(controlFile))
            {
                fileManipulationParseResult.ErrorMessages.Add(Resources.ParseControlFileError.FormatInvariant(line, iniFilePath, controlFile));
                return false;
            }

            return true;
        }
    }
}
