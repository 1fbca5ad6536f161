/*
 * For undo merges of ini-file InsertSection actions, recovers the fold block the manipulation
 * removed and pairs it with a rebuilt copy of the originally inserted section. Execute finds the
 * removed block by line-diffing the context's original and manipulated content. It reads the
 * original text from the additional file named by the action and wraps it with the same fold id.
 * Each pair is appended to the target file's changed values; other merge modes add nothing.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.Logging;
    using OptionHandling.Contracts;
    using XchgFileInputActionData;

    internal class InsertSectionActionExecutor
    {
        private readonly ILogger logger;

        public InsertSectionActionExecutor([NotNull] ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            this.logger = logger;
        }

        public void Execute(MergeContext mergeContext, List<AdditionalFile> additionalFiles)
        {
            // Returns early, with a log entry, when no action of any kind has type InsertSection.
            if (mergeContext.XchgFileInputActions.All(info => info.Type != XchgInputActionType.InsertSection))
            {
                this.logger.WriteInfo("No InsertSection in action.");
                return;
            }

            // Analysed only the inifile actions because no need to handle InsertSection FSD action.
            IEnumerable<IniFileXchgFileInputAction> iniActionInfos =
                mergeContext.XchgFileInputActions.OfType<IniFileXchgFileInputAction>().Where(actionInfo => actionInfo.Type == XchgInputActionType.InsertSection);

            foreach (IniFileXchgFileInputAction actionInfo in iniActionInfos)
            {
                if (mergeContext.HistoryMergeMode == HistoryMergeMode.Undo)
                {
                    // The removed section depends only on the context contents, so every action in
                    // the loop gets the same value.
                    string removedSection = this.GetRemovedSection(mergeContext.OriginalFileContent, mergeContext.ManipulatedFileContent);

                    string originalInsertedSection = GetOriginalInsertedSection(additionalFiles, actionInfo, removedSection);

                    mergeContext.TargetFileChanges.ChangedValues.Add(
                        new ChangedValuePair
                        {
                            FileManipulationValue = originalInsertedSection,
                            ReplacedValue = removedSection
                        });
                }
            }
        }

        private static string GetOriginalInsertedSection(List<AdditionalFile> additionalFiles, IniFileXchgFileInputAction actionInfo, string replacedValue)
        {
            // SingleOrDefault throws if two additional files share the action's name; when none
            // matches, the null result becomes empty text below.
            string originalInsertedSection = additionalFiles.Where(x => x.Name.Equals(actionInfo.What)).Select(x => x.Content).SingleOrDefault();

            if (originalInsertedSection == null)
            {
                originalInsertedSection = string.Empty;
            }

            // Takes the fold id from the first ';FOLD ' in the removed section, so ';FOLD Init'
            // gives 'Init'; with no match the id is empty.
            string foldId = Regex.Match(replacedValue, @";FOLD (?<foldId>[\w\s*]*)\b").Groups["foldId"].Value;

            // Blank lines in the original section are dropped before it is rewrapped.
            string[] lines = originalInsertedSection.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            // With id 'Init' this yields ';FOLD Init', the content lines, then ';ENDFOLD (Init)'.
            return string.Format(";FOLD {0}{1}{2}{1};ENDFOLD ({0})", foldId, Environment.NewLine, string.Join(Environment.NewLine, lines));
        }

        private string GetRemovedSection(List<string> originalFileContent, List<string> manipulatedFileContent)
        {
            List<string> leftLines = originalFileContent.ToList();

            // Multiset difference: each manipulated line removes one matching occurrence, so
            // repeated lines are counted separately.
            foreach (string line in manipulatedFileContent)
            {
                if (leftLines.Contains(line))
                {
                    leftLines.Remove(line);
                }
            }

            // Drops dummy section markers and placeholder lines, strips ' ;Indicator', and
            // discards everything before the first ';FOLD' line.
            List<string> removedLines =
                leftLines.Where(x => !Regex.IsMatch(x, @"^\s*\[DummySectionMarker\d+\]\s*$"))
                    .Where(x => !x.StartsWith("EmptyLinePlaceHolder"))
                    .Select(x => x.Replace(" ;Indicator", string.Empty))
                    .SkipWhile(x => !x.StartsWith(";FOLD"))
                    .ToList();

            // First throws if no ';ENDFOLD' line remains after filtering.
            string endFold = removedLines.First(x => x.StartsWith(";ENDFOLD"));

            int indexofEndFold = removedLines.IndexOf(endFold);

            // Keeps the block from the opening ';FOLD' through the first ';ENDFOLD', inclusive.
            IEnumerable<string> trimLines = removedLines.Take(indexofEndFold + 1);

            string removedSection = string.Join(Environment.NewLine, trimLines.ToArray());

            return removedSection;
        }
    }
}
