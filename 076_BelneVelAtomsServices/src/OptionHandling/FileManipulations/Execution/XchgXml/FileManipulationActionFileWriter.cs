/*
 * Writes file manipulation actions to disk as control files in an action directory, together with
 * their additional files, and post-processes target files afterwards. Before writing,
 * ExtractControlFileAndAdditionalFiles can rewrite the action content so that directly consecutive
 * numbered lines of the keywords Before, After, Start or End get a placeholder line between them,
 * with the following line renumbered. That rewrite is stored back on the action object itself. The
 * other methods strip regex matches from a target file and, through XmlHelper, move a dummy insert
 * node in front of marker comments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    public class FileManipulationActionFileWriter : IFileManipulationActionFileWriter
    {
        private readonly ILogger logger;

        public FileManipulationActionFileWriter([NotNull] ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            this.logger = logger;
        }

        public void WriteActionContentToControlFile(FileManipulationAction action, string actionDirectory)
        {
            LogInfo(this.logger, "Changing content of file manipulation action '{0}'", action.Name);

            // Writes the content as it stands, without the placeholder rewrite done during
            // extraction.
            CreateFile(actionDirectory, action.Name, action.Content);
        }


        public void ExtractControlFileAndAdditionalFiles(FileManipulationAction fileManipulationAction, string actionDirectory, bool insertEmptyLinePlaceHolders = true, string emptyLinePlaceholder = null)
        {
            LogInfo(this.logger, "Prepare content of file manipulation action '{0}'", fileManipulationAction.Name);

            // Both conditions are needed: a null placeholder skips the rewrite even when insertion
            // is requested.
            if (insertEmptyLinePlaceHolders && emptyLinePlaceholder != null)
            {
                // Placeholders are inserted between directly following lines of the numbered keywords
                // "BeforeX", "AfterX", "StartX" and "EndX".
                ChangeActionContentToSupportMultiLineKeywords(fileManipulationAction, emptyLinePlaceholder);
            }

            // Writes the possibly rewritten content, because the rewrite has already replaced
            // action.Content.
            CreateFile(actionDirectory, fileManipulationAction.Name, fileManipulationAction.Content);

            // A null or empty list leaves only the control file written.
            if (fileManipulationAction.AdditionalFiles == null || fileManipulationAction.AdditionalFiles.Count <= 0)
            {
                return;
            }

            foreach (var additionalFile in fileManipulationAction.AdditionalFiles)
            {
                // Additional files go to the same directory as the control file; one with the same
                // name as the control file overwrites it.
                CreateFile(actionDirectory, additionalFile.Name, additionalFile.Content);
            }
        }

        public void RemoveContentFromManipulatedFile(string targetFile, string regexPattern)
        {
            // The whole file is read into memory, every regex match is removed, and the result is
            // written back in place.
            var resultFileContents = File.ReadAllText(targetFile);
            resultFileContents = Regex.Replace(resultFileContents, regexPattern, string.Empty);
            File.WriteAllText(targetFile, resultFileContents);
        }

        public void MoveDummyInsertNodeInFrontOfMarkerComments(string targetFile)
        {
            var document = new System.Xml.XmlDocument();
            document.Load(targetFile);
            var startCommentNode = XmlHelper.GetCommentNodeBeforeDummyOrDefault(document);

            // With no comment node before the dummy, the file is not rewritten at all.
            if (startCommentNode == null)
            {
                return;
            }

            var newDocument = XmlHelper.MoveDummyNodeInFrontOfMarkers(document, startCommentNode);
            // Overwrites the original target file with the moved-node document.
            newDocument.Save(targetFile);
        }

        private static IEnumerable<string> AdjustKeywords
        {
            get
            {
                // The keywords are processed in this order, each pass working on the output of the
                // previous one.
                yield return "Before";
                yield return "After";
                yield return "Start";
                yield return "End";
            }
        }

        private static void ChangeActionContentToSupportMultiLineKeywords(FileManipulationAction fileManipulationAction, string emptyLinePlaceholder)
        {
            // Null content is left as it is; CreateFile later writes it as an empty file.
            if (fileManipulationAction.Content == null)
            {
                return;
            }

            var newActionContent = fileManipulationAction.Content;

            foreach (var keyword in AdjustKeywords)
            {
                newActionContent = GetActionContentWithEmptyLinePlaceholderBetweenNumberedKeyword(newActionContent, keyword, emptyLinePlaceholder);
            }

            fileManipulationAction.Content = newActionContent;
        }

        private static void CreateFile(string directory, string fileName, string content)
        {
            if (content == null)
            {
                content = string.Empty;
            }

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            File.WriteAllText(Path.Combine(directory, fileName), content);
        }

        private static string GetActionContentWithEmptyLinePlaceholderBetweenNumberedKeyword(string actionContent, string keyword, string emptyLinePlaceholder)
        {
            // Only Environment.NewLine is treated as a line break, so content separated otherwise
            // stays one line and gets no placeholders.
            var actionContentLines = actionContent.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList();

            if (!HasInsertedEmptyLinePlaceholderBetweenKeyword(keyword, emptyLinePlaceholder, actionContentLines))
            {
                // When nothing was inserted, the original string is returned untouched rather than
                // a re-joined copy.
                return actionContent;
            }

            var newNactionContent = new StringBuilder();
            for (var lineIndex = 0; lineIndex < actionContentLines.Count; lineIndex++)
            {
                // The lines are joined again with AppendLine, without a line break after the last
                // one.
                newNactionContent.Append(actionContentLines[lineIndex]);
                if (lineIndex < actionContentLines.Count - 1)
                {
                    newNactionContent.AppendLine();
                }
            }

            return newNactionContent.ToString();
        }

        private static string GetChangedKeywordIndexLine(int index, string keyword, string line)
        {
            var pattern = GetRegexPattern(keyword);
            var matcher = Regex.Match(line, pattern);

            // Keeps the value group and replaces the number, e.g. index 3 with "Before1=b" gives
            // "Before3=b".
            return string.Format("{0}{1}={2}", keyword, index, matcher.Groups[2].Value);
        }

        private static int GetNextKeywordIndex(string keyword, string line)
        {
            var pattern = GetRegexPattern(keyword);
            var matcher = Regex.Match(line, pattern);

            // "Before5=x" gives 6; "Before=x", which has no digits, gives 2.
            return !string.IsNullOrEmpty(matcher.Groups[1].Value) ? int.Parse(matcher.Groups[1].Value) + 1 : 2;
        }

        private static string GetRegexPattern(string keyword)
        {
            // The keyword must start the line and be followed only by optional digits and "=", so
            // "Before 1=x" or " Before1=x" never match.
            var pattern = string.Format("^{0}(\\d*)=(.*)$", keyword);
            return pattern;
        }

        /// <summary>
        /// Mutates the list passed in. Example: "Before1=a","Before1=b" becomes
        /// "Before1=a","Before2=&lt;ph&gt;","Before3=b". The loop bound of Count - 1, recomputed
        /// after each insert, also pairs the last line with the one before it.
        /// </summary>
        private static bool HasInsertedEmptyLinePlaceholderBetweenKeyword(string keyword, string emptyLinePlaceholder, IList<string> actionContentLines)
        {
            var changed = false;
            for (var i = 0; i < actionContentLines.Count - 1; i++)
            {
                var currentLine = actionContentLines[i];
                var nextLine = actionContentLines[i + 1];

                if (!HaveLinesKeyword(keyword, currentLine, nextLine))
                {
                    continue;
                }

                // w/o placeholder: 
                // Before{a}="<node/>" 
                // Before{b}="<node/>"

                // with placeholder: 
                // Before{a}="<node/>" 
                // Before{a+1} = <empty line placeholder>
                // Before{b}="<node/>"
                var nextIndex = GetNextKeywordIndex(keyword, currentLine);

                // Inserting at i + 1 pushes the old next line to i + 2, which is renumbered below.
                actionContentLines.Insert(i + 1, string.Format("{0}{1}={2}", keyword, nextIndex, emptyLinePlaceholder));
                // Only this one following line is renumbered. A longer run still works because the
                // renumbered line is compared with its successor next:
                // "Before1=a","Before2=b","Before3=c" becomes a, ph2, b3, ph4, c5.
                actionContentLines[i + 2] = GetChangedKeywordIndexLine(nextIndex + 1, keyword, nextLine);

                // Steps over the inserted placeholder so it is not paired with the renumbered
                // line.
                i++;
                changed = true;
            }

            return changed;
        }

        private static bool HaveLinesKeyword(string keyword, string firstLine, string nextLine)
        {
            var pattern = GetRegexPattern(keyword);
            // Both lines must use the same keyword; a Before line followed by an After line gets
            // no placeholder.
            return Regex.IsMatch(firstLine, pattern) && Regex.IsMatch(nextLine, pattern);
        }

        private static void LogInfo(ILogger logger, string message, params object[] arguments)
        {
            // The arguments are formatted into the message before it is passed to the logger.
            message = message.FormatInvariant(arguments);
            logger.WriteInfo(message);
        }
    }
}
