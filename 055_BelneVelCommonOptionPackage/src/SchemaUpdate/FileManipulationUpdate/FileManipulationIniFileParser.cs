/*
 * Turns the Exec sections of a setup ini file into file-manipulation parse results, one for each
 * option line that one of the two change-file parsers accepts. The shared SetupIniFileParser first
 * loads the ini file's own placeholder definitions, then returns the section lines with comments
 * kept. Each accepted line is parsed together with the comment block directly above it. Each
 * result is then given the extra files named by "What=" lines in its actions' content.
 */
namespace BelneVel.Common.OptionPackage.SchemaUpdate.FileManipulationUpdate
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using AtomsServices.Interfaces.FileManipulation;
    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using Properties;

    internal class FileManipulationIniFileParser
    {
        /// <summary>
        /// The section is matched by prefix in GetTopicLines, so "Exec", "Exec1", "Exec2" and so on
        /// are all read.
        /// </summary>
        private const string ExecTopic = "Exec";
        private readonly SetupIniFileParser setupIniFileParser;

        public FileManipulationIniFileParser(SetupIniFileParser setupIniFileParser)
        {
            this.setupIniFileParser = setupIniFileParser;
        }

        public IEnumerable<FileManipulationParseResult> ParseIniFile(string iniFilePath, FileManipulationActionType fileManipulationActionType)
        {
            // Placeholders defined in this ini file's Substitute, Version or Information sections
            // are added first, so later parsing sees them.
            this.setupIniFileParser.UpdatePlaceholders(iniFilePath);
            // Comments are not ignored here, because GetCommentsForLine needs the ';' lines that
            // stay in this list.
            var topicLines = this.setupIniFileParser.GetTopicLines(iniFilePath, ExecTopic, false).ToList();
            return ParseIniFile(topicLines, iniFilePath, fileManipulationActionType);
        }

        /// <summary>
        /// Returns the same result instance, filled in place; a result without a FileManipulation
        /// comes back unchanged.
        /// </summary>
        internal static FileManipulationParseResult ParseAdditionalFiles([NotNull] FileManipulationParseResult fileManipulationParseResult)
        {
            if (fileManipulationParseResult == null)
            {
                throw new System.ArgumentNullException(nameof(fileManipulationParseResult));
            }

            if (fileManipulationParseResult.FileManipulation == null)
            {
                return fileManipulationParseResult;
            }

            foreach (var action in fileManipulationParseResult.FileManipulation.Actions)
            {
                // Content is split on the platform newline, so each "What=" entry must sit on its
                // own line.
                var contentLines = action.Content.Split(new[] { System.Environment.NewLine }, System.StringSplitOptions.None);

                foreach (var contentLine in contentLines)
                {
                    if (contentLine.StartsWith("What="))
                    {
                        var additionalFileName = contentLine.Substring("What=".Length);
                        // The name after "What=" is taken relative to the action file's directory,
                        // e.g. "What=a.xml" with directory "D:\Setup" gives "D:\Setup\a.xml".
                        var additionalFilePath = Path.Combine(fileManipulationParseResult.ActionFileDirectory, additionalFileName);

                        var additionalFile = GetAdditionalFile(additionalFilePath);
                        if (additionalFile == null)
                        {
                            // A missing file adds an error but the remaining lines are still
                            // processed, so one result can hold several errors.
                            fileManipulationParseResult.ErrorMessages.Add(Resources.ParseAdditionalFileError.FormatInvariant(additionalFilePath, action.Name));
                            continue;
                        }

                        action.AdditionalFiles.Add(additionalFile);
                        // Found files are recorded so the updater can delete them once their
                        // content is stored in the action.
                        fileManipulationParseResult.FilesToDelete.Add(additionalFilePath);
                    }
                }
            }

            return fileManipulationParseResult;
        }

        /// <summary>
        /// Collects the contiguous block of ';' lines directly above the given line, in file order;
        /// a blank or option line ends the block.
        /// </summary>
        internal static IEnumerable<string> GetCommentsForLine(string line, IList<string> topicLines)
        {
            var comments = new List<string>();
            if (topicLines == null)
            {
                return comments;
            }

            // IndexOf finds the first equal line only; if the line is missing the index is -1 and
            // the loop starts at -2, giving no comments.
            var indexOfActionLine = topicLines.IndexOf(line);
            for (var index = indexOfActionLine - 1; index >= 0; index--)
            {
                if (!topicLines[index].StartsWith(";"))
                {
                    break;
                }

                comments.Insert(0, topicLines[index]);
            }

            return comments;
        }

        /// <summary>
        /// Lazy iterator: nothing is parsed until the caller enumerates it. The two CanParse checks
        /// are independent, so a line accepted by both parsers yields two results.
        /// </summary>
        internal IEnumerable<FileManipulationParseResult> ParseIniFile(IList<string> topicLines, string iniFilePath, FileManipulationActionType fileManipulationActionType)
        {
            var iniOptionLines = SetupIniFileParser.GetIniOptionLines(topicLines);
            var changeFileParser = new XChgFileParser(this.setupIniFileParser);
            var changeXmlFileParser = new XChgFileXmlParser(this.setupIniFileParser);

            this.setupIniFileParser.UpdatePlaceholders(iniFilePath);
            foreach (var iniOption in iniOptionLines)
            {
                if (XChgFileXmlParser.CanParse(iniOption.Line))
                {
                    var lns = GetCommentsForLine(iniOption.Line, topicLines);
                    var fileManipulationParseResult = changeXmlFileParser.Parse(iniOption.Line, lns, iniFilePath, fileManipulationActionType);
                    yield return ParseAdditionalFiles(fileManipulationParseResult);
                }

                if (XChgFileParser.CanParse(iniOption.Line))
                {
                    var lns = GetCommentsForLine(iniOption.Line, topicLines);
                    var fileManipulationParseResult = changeFileParser.Parse(iniOption.Line, lns, iniFilePath, fileManipulationActionType);
                    yield return ParseAdditionalFiles(fileManipulationParseResult);
                }
            }
        }

        /// <summary>
        /// Returns null when the file does not exist; otherwise the file name without directory
        /// plus its whole text.
        /// </summary>
        private static AdditionalFile GetAdditionalFile(string additionalFilePath)
        {
            if (!File.Exists(additionalFilePath))
            {
                return null;
            }

            var additionalFile = Path.GetFileName(additionalFilePath);
            var additionalFileContent = File.ReadAllText(additionalFilePath);
            return new AdditionalFile(additionalFile, additionalFileContent);
        }
    }
}
