/*
 * Moves the XchgFile/XchgXml calls found in a package's setup and uninstall ini files into the
 * package's file-manipulation containers. ShouldUpdate looks for such calls in the setup ini file.
 * Update parses both ini files through FileManipulationIniFileParser and stamps each action with a
 * comment built from its source lines. It then merges successful results per target file, makes
 * names unique and adds the merged manipulations to the package. Last, it deletes the consumed
 * extra files, strips the parsed lines and their comments from the ini files, and logs the errors
 * of failed results as warnings.
 */
namespace BelneVel.Common.OptionPackage.SchemaUpdate.FileManipulationUpdate
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Syritia.Components;
    using AtomsServices.Interfaces.FileManipulation;
    using AtomsServices.OptionHandling.DependencyNode.Data;
    using AtomsServices.OptionHandling.FileManipulations;
    using Contracts;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.IO;
    using CoreUtil.IniParser;
    using CoreUtil.Logging;
    using Properties;

    internal class FileManipulationUpdater : IOptionPackageStoreUpdater
    {
        private readonly IOptionPackage optionPackage;

        public FileManipulationUpdater(IOptionPackage optionPackage)
        {
            this.optionPackage = optionPackage;
        }

        public string Message => Resources.UpdateOptionPackageDialogMoveableFilesToFileManipulationsExists;

        public string IconResourceName => "UpdaterFileManipulations.png";

        public int GetProgressSteps() => 4;

        /// <summary>
        /// True only when the setup directory holds some ini file and an Exec1 to Exec4 section of
        /// the setup ini mentions XchgFile.exe or XchgXml.exe; any exception is logged and gives
        /// false.
        /// </summary>
        public bool ShouldUpdate()
        {
            try
            {
                if (!Directory.GetFiles(this.optionPackage.KrcSetupDirectory.PathOnDisk, "*.ini", SearchOption.AllDirectories).Any())
                {
                    return false;
                }

                var setupIniPath = this.optionPackage.GetSetupIniPath();
                if (string.IsNullOrEmpty(setupIniPath))
                {
                    return false;
                }

                var buildSetupIni = IniFile.FromFile(setupIniPath, null);
                // Only the numbered sections 1 through 4 are checked here, while parsing later
                // reads every section whose name starts with "Exec".
                for (var i = 1; i <= 4; i++)
                {
                    var execXSection = $"Exec{i}";
                    if (buildSetupIni.ContainsSection(execXSection))
                    {
                        foreach (var execXElement in buildSetupIni.GetElementsOfSection(execXSection))
                        {
                            var xchgFileIndex = execXElement.Line.IndexOf("XchgFile.exe", StringComparison.OrdinalIgnoreCase);
                            var xchgXmlIndex = execXElement.Line.IndexOf("XchgXml.exe", StringComparison.OrdinalIgnoreCase);
                            // IndexOf returns -1 when absent, and a match at position 0 does not
                            // count, so the tool name must follow some other text such as a path.
                            if (xchgFileIndex > 0 || xchgXmlIndex > 0)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError("General", "ErrorUpdaterException", "BelneVel.Common.OptionPackage.Properties.Resources", string.Format(Resources.UpdateMessage, Resources.FileManipulations), ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Steps run in a fixed order: parse, comment, filter, merge into the package, clean the
        /// ini files, log. Any exception stops the remaining steps and is logged instead of thrown.
        /// </summary>
        public void Update(IProgress progress)
        {
            try
            {
                var files = Directory.GetFiles(this.optionPackage.KrcSetupDirectory.PathOnDisk, "*.ini", SearchOption.AllDirectories);
                if (!files.Any())
                {
                    return;
                }

                var krcSetup = this.optionPackage.KrcSetupDirectory.PathOnDisk;
                var setupIniFileParser = new SetupIniFileParser(krcSetup);
                var fileManipulationIniFileParser = new FileManipulationIniFileParser(setupIniFileParser);
                // Install and uninstall ini files are parsed with the same placeholder parser, so
                // placeholders loaded from one file stay defined for the other.
                var fileManipulationParseResults = ParseIniFile(this.optionPackage.GetSetupIniPath(), setupIniFileParser, fileManipulationIniFileParser, FileManipulationActionType.Install);
                var fileManipulationParseResultsUninstall = ParseIniFile(this.optionPackage.GetUninstallSetupIniPath(), setupIniFileParser, fileManipulationIniFileParser, FileManipulationActionType.Uninstall);

                // ToList forces the lazy parse iterators to run here, once, before the results are
                // changed further below.
                var parseResults = fileManipulationParseResults.Union(fileManipulationParseResultsUninstall).ToList();
                progress.Progress(1);

                // Parent directory with a trailing backslash; it is cut out of comments and
                // warnings so they show paths relative to it, e.g. "D:\Pkg\KRC\Setup\a.ini" with
                // parent "D:\Pkg\" becomes "KRC\Setup\a.ini" for a setup directory "D:\Pkg\KRC".
                var parentDir = Directory.GetParent(krcSetup).FullName + @"\";
                // Runs before the error filter, so results with errors also get comments, although
                // only successful ones are used afterwards.
                AddFileManipulationActionComment(parseResults, parentDir);

                var successfullParseResults = parseResults.Where(r => !r.HasErrors).ToList();
                progress.Progress(1);

                foreach (var fileManipulation in GroupFileManipulationsByTargetFileAndName(successfullParseResults))
                {
                    UniqueActionNamesAndAdditionalFileNames(fileManipulation);
                    this.optionPackage.FileManipulationContainers.Add(new DependencyFileInfoContainer<FileManipulation>(new DependencyFileInfo(), fileManipulation));
                }

                progress.Progress(1);

                // Only successful results are removed from the ini files, so lines that failed to
                // parse stay in place and are reported by the warnings below.
                RemoveFilesAndParsedLines(successfullParseResults, this.optionPackage.KrcSetupDirectory);
                progress.Progress(1);

                LogErrorMessages(parseResults.Where(r => r.HasErrors), parentDir);

                progress.Progress(1);
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError("General", "ErrorUpdaterException", "BelneVel.Common.OptionPackage.Properties.Resources", string.Format(Resources.ExecuteMessage, Resources.FileManipulations), ex.Message);
            }
        }

        /// <summary>
        /// Action names become unique within the manipulation, and extra-file names within each
        /// action, using the position suffix from Uniquify.
        /// </summary>
        internal static void UniqueActionNamesAndAdditionalFileNames(FileManipulation fileManipulation)
        {
            Uniquify(fileManipulation.Actions, action => action.Name, (action, newName) => action.Name = newName);
            fileManipulation.Actions.ForEach(action => Uniquify(action.AdditionalFiles, @file => @file.Name, (@file, newName) => @file.Name = newName));
        }

        /// <summary>
        /// Lazy: results are grouped by target file ignoring case, and each group becomes one new
        /// FileManipulation holding all of the group's actions.
        /// </summary>
        internal static IEnumerable<FileManipulation> GroupFileManipulationsByTargetFileAndName(IEnumerable<FileManipulationParseResult> fileManipulationParseResult)
        {
            var groupedFileManipulations = fileManipulationParseResult.Select(pr => pr.FileManipulation)
                .ToList()
                .GroupBy(fm => fm.TargetFile, StringComparer.InvariantCultureIgnoreCase);

            foreach (var fileManipulation in groupedFileManipulations)
            {
                var allActions = fileManipulation.SelectMany(g => g.Actions);
                yield return GetNewFileManipulation(fileManipulation.Key, allActions);
            }
        }

        /// <summary>
        /// For each result, deletes its extra files, then reads its ini file, removes the parsed
        /// line's comments before the line itself, and writes the file back.
        /// </summary>
        internal static void RemoveFilesAndParsedLines(IEnumerable<FileManipulationParseResult> fileManipulationParseResults, IOptionPackageDirectory krcSetup)
        {
            foreach (var fileManipulationParseResult in fileManipulationParseResults)
            {
                RemoveFiles(krcSetup, fileManipulationParseResult.FilesToDelete);

                var iniFileLines = File.ReadAllLines(fileManipulationParseResult.IniFilePath).ToList();
                // Comments are located relative to the parsed line's position, so the parsed line
                // must still be in the list at this point.
                RemoveParsedLineComments(iniFileLines, fileManipulationParseResult.ParsedLineComments, fileManipulationParseResult.ParsedLine);
                RemoveParsedLine(iniFileLines, fileManipulationParseResult.ParsedLine);

                WriteLinesToFile(fileManipulationParseResult.IniFilePath, iniFileLines);
            }
        }

        /// <summary>
        /// Walks upward from the parsed line and removes each line equal to a still-unmatched
        /// comment, one copy per comment, stopping when all are removed. If the parsed line is
        /// missing the index is -1 and nothing is removed.
        /// </summary>
        internal static void RemoveParsedLineComments(List<string> iniFileLines, IList<string> parsedLineComments, string parsedLine)
        {
            if (!parsedLineComments.Any())
            {
                return;
            }

            var linesBackup = parsedLineComments.ToList();
            var indexOfParsedLine = iniFileLines.IndexOf(parsedLine);

            // Removing at or below the current index never shifts lines that have not been visited
            // yet, so counting down stays valid.
            for (var indexCounter = indexOfParsedLine; indexCounter >= 0; indexCounter--)
            {
                if (linesBackup.Contains(iniFileLines[indexCounter]))
                {
                    linesBackup.Remove(iniFileLines[indexCounter]);
                    iniFileLines.RemoveAt(indexCounter);

                    if (!linesBackup.Any())
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// List.Remove drops only the first equal line; later duplicates stay.
        /// </summary>
        internal static void RemoveParsedLine(IList<string> iniFileLines, string parsedLine)
        {
            iniFileLines.Remove(parsedLine);
        }

        /// <summary>
        /// Attributes such as read-only are cleared for the write and then restored to their
        /// earlier value.
        /// </summary>
        private static void WriteLinesToFile(string filePath, List<string> lines)
        {
            var attributesBackup = File.GetAttributes(filePath);
            File.SetAttributes(filePath, FileAttributes.Normal);
            File.WriteAllLines(filePath, lines.ToArray());
            File.SetAttributes(filePath, attributesBackup);
        }

        /// <summary>
        /// The path may contain placeholders; a null or empty path gives an empty sequence instead
        /// of a file read.
        /// </summary>
        private static IEnumerable<FileManipulationParseResult> ParseIniFile(string iniFile, SetupIniFileParser setupIniFileParser, FileManipulationIniFileParser fileManipulationIniFileParser, FileManipulationActionType fileManipulationActionType)
        {
            iniFile = setupIniFileParser.ReplacePlaceholder(iniFile);
            return string.IsNullOrEmpty(iniFile) ? Enumerable.Empty<FileManipulationParseResult>() : fileManipulationIniFileParser.ParseIniFile(iniFile, fileManipulationActionType);
        }

        /// <summary>
        /// Builds one text from the comment lines and the parsed line, formats it with the ini
        /// path, strips tempPath and sets it on every action of the result.
        /// </summary>
        private static void AddFileManipulationActionComment(IEnumerable<FileManipulationParseResult> fileManipulationParseResults, string tempPath)
        {
            foreach (var fileManipulationParseResult in fileManipulationParseResults)
            {
                if (fileManipulationParseResult.FileManipulation == null)
                {
                    continue;
                }

                var sb = new StringBuilder();
                foreach (var parsedLineComment in fileManipulationParseResult.ParsedLineComments)
                {
                    sb.AppendLine(parsedLineComment);
                }

                sb.AppendLine(fileManipulationParseResult.ParsedLine);

                foreach (var fileManipulationAction in fileManipulationParseResult.FileManipulation.Actions)
                {
                    var message = RemoveTempPath(Resources.ImportFileManipulationActionComment.FormatInvariant(fileManipulationParseResult.IniFilePath, sb), tempPath);
                    fileManipulationAction.SetComment(message);
                }
            }
        }

        /// <summary>
        /// Builds a new manipulation named after the target file and adds a new action, owned by
        /// it, for each source action, taking over name, type, content, tool, extra files and
        /// parameters.
        /// </summary>
        private static FileManipulation GetNewFileManipulation(string targetFile, IEnumerable<FileManipulationAction> fileManipulationActions)
        {
            var fileManipulation = new FileManipulation
            {
                Name = targetFile,
                TargetFile = targetFile
            };

            foreach (var fileManipulationAction in fileManipulationActions)
            {
                var newFileManipulationAction = new FileManipulationAction(fileManipulation)
                {
                    Name = fileManipulationAction.Name,
                    ActionType = fileManipulationAction.ActionType,
                    Content = fileManipulationAction.Content,
                    Tool = fileManipulationAction.Tool
                };

                newFileManipulationAction.AdditionalFiles.AddRange(fileManipulationAction.AdditionalFiles);
                // Cleared first so the new action holds exactly the source action's parameters and
                // nothing else.
                newFileManipulationAction.Parameters.Clear();
                newFileManipulationAction.Parameters.AddRange(fileManipulationAction.Parameters);

                fileManipulation.Actions.Add(newFileManipulationAction);
            }

            return fileManipulation;
        }

        private static void LogErrorMessages(IEnumerable<FileManipulationParseResult> fileManipulationParseResults, string tempPath)
        {
            foreach (var fileManipulationParseResult in fileManipulationParseResults)
            {
                var errorMessages = fileManipulationParseResult.ErrorMessages;
                foreach (var errorMessage in errorMessages)
                {
                    var formattedMessage = RemoveTempPath(errorMessage, tempPath);
                    MessageLogger.WriteWarning("General", "MessageOutput.ErrorImportFileManipulation", null, formattedMessage);
                }
            }
        }

        /// <summary>
        /// Plain text replacement of every occurrence of tempPath, not only a leading one.
        /// </summary>
        private static string RemoveTempPath(string message, string tempPath)
        {
            return message.Replace(tempPath, string.Empty);
        }

        /// <summary>
        /// Files already gone are skipped; others are deleted through the package directory object,
        /// found by their path relative to its root.
        /// </summary>
        private static void RemoveFiles(IOptionPackageDirectory krcSetup, IEnumerable<string> filesToRemove)
        {
            foreach (var fileToRemove in filesToRemove)
            {
                if (File.Exists(fileToRemove))
                {
                    krcSetup.GetFileByPathOnDisk(PathExtended.GetRelativePath(krcSetup.PathOnDisk, fileToRemove)).Delete();
                }
            }
        }

        /// <summary>
        /// Renames duplicates by appending the item's position in the sequence. Example: names A,
        /// A, A keep A, then become "A 1" and "A 2". If a new name is also taken, the same number
        /// is appended again, e.g. "A 1 1".
        /// </summary>
        private static void Uniquify<T>(IEnumerable<T> values, Func<T, string> getValue, Action<T, string> setValue)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }

            var usedValues = new HashSet<string>();
            int counter = 0;
            foreach (var value in values)
            {
                var valueName = getValue(value);
                while (usedValues.Contains(valueName))
                {
                    valueName = "{0} {1}".FormatInvariant(valueName, counter);
                    setValue(value, valueName);
                }

                // The counter grows for every item, renamed or not, so the suffix is always the
                // item's index.
                counter++;
                usedValues.Add(valueName);
            }
        }
    }
}
