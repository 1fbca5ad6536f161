/*
 * Provides text helpers for IniFileXchgFileInputAction data and target file content. Section
 * lookups work on the whole content as one string, through regular expressions or an IniFile
 * parsed from a memory stream. Fold blocks and marker sequences are found in a list of lines.
 * ActionMarker fold and endfold lines are taken from the action's content, wrapped around that
 * content when it lacks them, searched for in the target and written into a found block. Change
 * detection compares key=value lines while ignoring comments and spacing, and the logging helpers
 * route messages by severity and can also record them as FileManipulationError entries.
 */
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper.WildcardManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IniParser;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Components;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper
{
    public class ActionUtilities : IActionUtilities
    {
        /// <summary>
        /// Holds a line's text before and after its first '=', with any ';' comment removed; built
        /// only by GetSplitLine.
        /// </summary>
        private class SplitLine
        {
            public string Left { get; set; }
            public string Right { get; set; }
        }

        /// <summary>
        /// Parses the content as an IniFile and drops empty section names, so text standing before
        /// the first header does not yield a nameless section.
        /// </summary>
        public IEnumerable<string> GetIniSectionNames(string content)
        {
            return GetIniFileFromString(content).GetSectionNames().Where(section => !string.IsNullOrEmpty(section));
        }

        /// <summary>
        /// Returns false for any action that is not an IniFileXchgFileInputAction. An explicit
        /// Section is looked up as given. Otherwise the first section name parsed from
        /// WhatFileContent is wrapped in brackets; if that content has no named section, the name
        /// is null and "[]" is searched for. Both lookups ignore case.
        /// </summary>
        public bool IniFileContainsSection(IActionExecutionDataContext context)
        {
            var action = context.Action as IniFileXchgFileInputAction;

            if (action == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(action.Section))
            {
                return context.TargetFileContent.Contains(action.Section, new FlexStringComparer(StringComparison.CurrentCultureIgnoreCase, true));
            }

            var sectionToCheck = GetIniSectionNames(action.WhatFileContent).FirstOrDefault();
            return context.TargetFileContent.Contains(string.Format("[{0}]", sectionToCheck), new FlexStringComparer(StringComparison.CurrentCultureIgnoreCase, true));
        }

        /// <summary>
        /// Only the first regex match counts, and the value is not anchored to the end of its line.
        /// If nothing matches, the title group is empty and the lookup falls through to a section
        /// headed "[]".
        /// </summary>
        public string GetIniSectionByValue(string content, string property, string value)
        {
            // Property and value are escaped, so they match literally. The [^\]]* gap stops the
            // match from crossing into a later header.
            var expression = "\\[(?<title>[^\\]]*)\\][^\\]]*" + Regex.Escape(property.Trim()) + "[ \\t]*=[ \\t]*" + Regex.Escape(value.Trim());
            var sectionHeader = Regex.Match(content, expression, RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["title"].Value;

            return GetIniSectionByHeader(content, sectionHeader);
        }

        /// <summary>
        /// Captures the header line and every following line that does not start with '['. Blank
        /// lines are included, and MatchRegex returns null unless the header occurs exactly once.
        /// Example: for "[A]\r\nx=1\r\n\r\n[B]" and header "A", the match is "[A]\r\nx=1\r\n\r\n",
        /// and the TrimEnd below cuts it to "[A]\r\nx=1".
        /// </summary>
        public string GetIniSectionByHeader(string content, string sectionHeader)
        {
            var expression = "(" + @"\[" + Regex.Escape(sectionHeader) + @"](?:\r?\n(?:[^[\r\n].*)?)*)";
            var section = MatchRegex(content, expression);

            if (section != null)
            {
                section = section.TrimEnd(Environment.NewLine.ToCharArray());
            }

            return section;
        }

        /// <summary>
        /// Joins the lines into one string, so a block found here comes back as multi-line text, or
        /// null when the start and end sequences do not both appear in order.
        /// </summary>
        public string GetSpecificBlock(List<string> targetFileContent, IEnumerable<string> starts, IEnumerable<string> ends)
        {
            var targetFileContentString = string.Join(Environment.NewLine, targetFileContent.ToArray());

            // Each marker becomes a line-anchored pattern that allows leading whitespace. Several
            // markers are joined by a newline, so they must appear on consecutive lines. With no
            // markers the pattern is empty and matches anywhere.
            var startExpressions = string.Join(Environment.NewLine, starts.Select(x => string.Format("^\\s*{0}\\s*?", Regex.Escape(x))).ToArray());
            var endsExpressions = string.Join(Environment.NewLine, ends.Select(x => string.Format("^\\s*{0}\\s*?", Regex.Escape(x))).ToArray());

            // (.|\n)*? is lazy, so the block runs to the nearest end marker, not the last one in
            // the file.
            var expression = "(?<block>(?!\\r\\n){0}(.|\\n)*?{1})".FormatInvariant(startExpressions, endsExpressions);

            var match = Regex.Match(targetFileContentString, expression, RegexOptions.IgnoreCase | RegexOptions.Multiline);

            if (match.Success)
            {
                return match.Groups["block"].Value;
            }

            return null;
        }

        /// <summary>
        /// Leaves content alone when its first and last lines already carry the markers. Otherwise
        /// it wraps the content in Fold and Endfold and adds a newline only where the content lacks
        /// one. Example: "a=1" becomes Fold, NewLine, "a=1", NewLine, Endfold.
        /// </summary>
        public string AddMarkerToWhatFileContent(ActionMarker actionMarker, string whatFileContent)
        {
            if (WhatFileContainsFolds(actionMarker, whatFileContent))
            {
                return whatFileContent;
            }

            var fold = whatFileContent.StartsWith(Environment.NewLine) ? string.Empty : Environment.NewLine;
            var endFold = whatFileContent.EndsWith(Environment.NewLine) ? string.Empty : Environment.NewLine;

            var temp = string.Join(fold, new[] { actionMarker.Fold, whatFileContent });
            temp = string.Join(endFold, new[] { temp, actionMarker.Endfold });

            return temp;
        }

        /// <summary>
        /// Returns null for non-ini actions or empty content. The first line starting with ";FOLD"
        /// and the last starting with ";ENDFOLD" become the markers, compared without case after
        /// trimming. If either is missing, the content's first and last lines are used instead; for
        /// single-line content both markers are that same line.
        /// </summary>
        public ActionMarker CreateActionMarkerFromWhatFileContent(IActionExecutionDataContext dataContext)
        {
            var iniAction = dataContext.Action as IniFileXchgFileInputAction;
            if (string.IsNullOrEmpty(iniAction?.WhatFileContent))
            {
                return null;
            }

            var split = iniAction.WhatFileContent.Trim().Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None);
            var foldLine = split.FirstOrDefault(x => x.Trim().StartsWith(";FOLD", StringComparison.InvariantCultureIgnoreCase));
            var endFoldLine = split.LastOrDefault(x => x.Trim().StartsWith(";ENDFOLD", StringComparison.InvariantCultureIgnoreCase));

            if (string.IsNullOrEmpty(foldLine) || string.IsNullOrEmpty(endFoldLine))
            {
                return new ActionMarker(split.FirstOrDefault(), split.LastOrDefault(), string.Empty);
            }

            return new ActionMarker(foldLine, endFoldLine, string.Empty);
        }

        /// <summary>
        /// Changes the given list in place and returns the same instance. The outer lines are
        /// removed by value and then the marker lines are added. Example: a one-line list loses
        /// that line, the second Remove finds nothing, and the result is just [Fold, Endfold].
        /// </summary>
        public List<string> ReplaceFolds(List<string> targetCollection, ActionMarker actionMarker)
        {
            if (!targetCollection.Any())
            {
                return targetCollection;
            }

            targetCollection.Remove(targetCollection.LastOrDefault());
            targetCollection.Remove(targetCollection.FirstOrDefault());
            targetCollection.Insert(0, actionMarker.Fold);
            targetCollection.Add(actionMarker.Endfold);
            return targetCollection;
        }

        /// <summary>
        /// Line matching ignores case and ordinary spaces, but not tabs. With reverse set, the
        /// search starts at Endfold and ends at Fold. Example: for ["a", ";FOLD X", "b",
        /// ";ENDFOLD"], startIndex is 1 and endIndex in the sub-list is 2, so the result has three
        /// lines, from ";FOLD X" through ";ENDFOLD". The result is read from a copied sub-list.
        /// </summary>
        public IEnumerable<string> GetTargetFileBlock(ActionMarker actionMarker, List<string> targetFileContent, bool reverse = false)
        {
            var startBlock = reverse ? actionMarker.Endfold : actionMarker.Fold;
            var endBlock = reverse ? actionMarker.Fold : actionMarker.Endfold;

            var start = targetFileContent.FirstOrDefault(x => x.Replace(" ", string.Empty).Equals(startBlock.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase));
            var startIndex = targetFileContent.IndexOf(start);

            if (start == null)
            {
                return Enumerable.Empty<string>();
            }

            var targetFileContentWithoutStart = targetFileContent.Skip(startIndex).ToList();

            var end = targetFileContentWithoutStart.FirstOrDefault(x => x.Replace(" ", string.Empty).Equals(endBlock.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase));
            var endIndex = targetFileContentWithoutStart.IndexOf(end);

            if (end == null)
            {
                return Enumerable.Empty<string>();
            }

            // Compares against the first occurrence of the end text at or after the start. If that
            // lies before the start, no block is returned.
            if (startIndex > targetFileContent.IndexOf(end, startIndex))
            {
                return Enumerable.Empty<string>();
            }

            return targetFileContentWithoutStart.Take(endIndex + 1);
        }

        /// <summary>
        /// Content is trimmed before splitting, so outer blank lines do not count. Spaces are
        /// removed and case is ignored. The first line only has to begin with Fold, and the last
        /// line only has to end with Endfold.
        /// </summary>
        public bool WhatFileContainsFolds(ActionMarker actionMarker, string whatFileContent)
        {
            var whatFileContentLines = whatFileContent.Trim().Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None).ToArray();

            var firstLine = whatFileContentLines.FirstOrDefault();
            var lastLine = whatFileContentLines.LastOrDefault();

            if (firstLine == null || lastLine == null)
            {
                return false;
            }

            var beginnsWithFold = firstLine.Replace(" ", string.Empty).StartsWith(actionMarker.Fold.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase);
            var endsWithEndFold = lastLine.Replace(" ", string.Empty).EndsWith(actionMarker.Endfold.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase);
            return beginnsWithFold && endsWithEndFold;
        }

        /// <summary>
        /// Markers and lines are compared after removing all whitespace and lowercasing, but the
        /// results are built from the original lines. Each result is one block joined with NewLine.
        /// With no begin and no end markers the list stays empty.
        /// </summary>
        public List<string> GetMultipleMatches(List<string> targetFileContent, ICollection<string> begin, ICollection<string> end)
        {
            var resultList = new List<string>();

            var trimmedTargetFileContentLower = new List<string>(targetFileContent).Select(RemoveWhiteSpaces).Select(x => x.ToLowerInvariant()).ToList();
            var beginLower = begin.Select(RemoveWhiteSpaces).Select(x => x.ToLowerInvariant()).ToList();
            var endLower = end.Select(RemoveWhiteSpaces).Select(x => x.ToLowerInvariant()).ToList();

            var beginMatches = GetMatchingBlockIndexes(trimmedTargetFileContentLower, beginLower).ToList();
            var endmatches = GetMatchingBlockIndexes(trimmedTargetFileContentLower, endLower).ToList();

            // End markers only: each block runs from the top of the file through the whole end
            // sequence at that match.
            if (!begin.Any() && end.Any())
            {
                foreach (var index in endmatches)
                {
                    var value = targetFileContent.Take(index + end.Count);
                    resultList.Add(string.Join(Environment.NewLine, value.ToArray()));
                }
            }
            else if (begin.Any() && !end.Any())
            {
                // Begin markers only: each block runs from the match to the end of the file.
                foreach (var index in beginMatches)
                {
                    var value = targetFileContent.Skip(index);
                    resultList.Add(string.Join(Environment.NewLine, value.ToArray()));
                }
            }
            else if (begin.Any() && end.Any())
            {
                foreach (var connectedBlock in GetConnectedBlocks(beginMatches, endmatches))
                {
                    var value = targetFileContent.Skip(connectedBlock.Item1).Take((connectedBlock.Item2 - connectedBlock.Item1) + end.Count);
                    resultList.Add(string.Join(Environment.NewLine, value.ToArray()));
                }
            }
            return resultList;
        }

        /// <summary>
        /// Logs first, then stores the formatted message as an error entry of type None carrying
        /// the given level. An entry is added even for info-level messages.
        /// </summary>
        public void TryLog(ILogger logger, MessageSeverity level, ICollection<FileManipulationError> errors, string targetFilePath, string fileManipulationIdentifier, string message, params object[] arguments)
        {
            TryLog(logger, level, message, arguments);

            message = message.FormatInvariant(arguments);

            errors.Add(new FileManipulationError(FileManipulationErrorType.None, targetFilePath, fileManipulationIdentifier, message, level));
        }

        /// <summary>
        /// Without a logger, every message goes to DebugLogger as a warning under "General",
        /// whatever its level. Fatal, Critical and Error map to WriteError, Warning and Hint map to
        /// WriteWarning, and any other level is logged as info.
        /// </summary>
        public void TryLog(ILogger logger, MessageSeverity level, string message, params object[] arguments)
        {
            message = message.FormatInvariant(arguments);

            if (logger == null)
            {
                DebugLogger.WriteWarning("General", message);
                return;
            }

            switch (level)
            {
                case MessageSeverity.Fatal:
                case MessageSeverity.Critical:
                case MessageSeverity.Error:
                    logger.WriteError(message); break;
                case MessageSeverity.Warning:
                case MessageSeverity.Hint:
                    logger.WriteWarning(message); break;
                default:
                    logger.WriteInfo(message); break;
            }
        }

        /// <summary>
        /// Returns an empty list when no value is stored or when deserialization yields null.
        /// </summary>
        public List<T> GetHistoryValues<T>(ChangedValuePair history)
        {
            return string.IsNullOrEmpty(history.FileManipulationValue) ? new List<T>() : DataContractSerializerHelper.DeserializeFromString<List<T>>(history.FileManipulationValue) ?? new List<T>();
        }

        /// <summary>
        /// Check if current file value and old file value are different. Ignore comments and spaces
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="oldValue"></param>
        /// <returns></returns>
        public bool HasValueChanged(string currentValue, string oldValue)
        {
            // Wraps the single old value so that both overloads follow the same matching rules.
            return HasValueChanged(currentValue, new List<string> { oldValue });
        }

        /// <summary>
        /// Check if current file value and old file value are different. Ignore comments and spaces
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="oldValues"></param>
        /// <returns></returns>
        public bool HasValueChanged(string currentValue, List<string> oldValues)
        {
            // An exact text match with any old line means the value is unchanged, before any
            // parsing is done.
            if (oldValues.Contains(currentValue))
            {
                return false;
            }

            // Keys are compared with case-sensitive Equals, and only the first old line with the
            // same key is used. Example: current "Speed = 10 ;fast" splits to "Speed" and "10".
            // Old "Speed=10" also gives "Speed" and "10", so the value counts as unchanged.
            var analyzedLine = GetSplitLine(currentValue);

            var matchingOriginalLine = oldValues.Select(GetSplitLine).FirstOrDefault(analyzedOriginalLine => analyzedOriginalLine.Left.Equals(analyzedLine.Left));

            if (matchingOriginalLine == null)
            {
                return true;
            }

            return HasValueChangedInternal(analyzedLine.Right, matchingOriginalLine.Right);
        }

        /// <summary>
        /// The begin indexes arrive in ascending order. Each one is paired with the first end index
        /// at or after it, and every begin up to that end is then dropped, so nested begins
        /// collapse into one block. Example: begins [2,3,5] with ends [4,8] give (2,4) and (5,8).
        /// The loop always ends because each pass removes at least beginIndex. It stops early when
        /// a begin has no later end.
        /// </summary>
        private static IEnumerable<BelneVel.CoreUtil.Misc.Tuple<int, int>> GetConnectedBlocks(IList<int> begin, IList<int> end)
        {
            var result = new List<BelneVel.CoreUtil.Misc.Tuple<int, int>>();
            while (begin.Any())
            {
                var beginIndex = begin.First();
                var matchingEnd = GetFirstOrDefault(end, x => x >= beginIndex);

                if (matchingEnd == -1)
                {
                    break;
                }

                result.Add(new BelneVel.CoreUtil.Misc.Tuple<int, int>(beginIndex, matchingEnd));

                foreach (var remove in begin.Where(x => x <= matchingEnd).ToList())
                {
                    begin.Remove(remove);
                }
            }

            return result;
        }

        /// <summary>
        /// -1 can serve as the no-match result because line indexes are never negative.
        /// </summary>
        private static int GetFirstOrDefault(ICollection<int> collection, Func<int, bool> predicate = null)
        {
            predicate = predicate ?? (x => true);

            if (!collection.Any(predicate))
            {
                return -1;
            }
            return collection.First(predicate);
        }

        private static IniFile GetIniFileFromString(string content)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new StreamWriter(stream))
                {
                    writer.Write(content);
                    writer.Flush();
                    // The stream is rewound after writing so the ini reader starts at the
                    // beginning of the content rather than its end.
                    writer.BaseStream.Position = 0;

                    using (var iniReader = new IniFileReader(stream))
                    {
                        return IniFile.FromStream(iniReader);
                    }
                }
            }
        }

        /// <summary>
        /// Tests a window starting at each line against the marker sequence, so overlapping matches
        /// are all reported. An empty marker list matches at every index.
        /// </summary>
        private static IEnumerable<int> GetMatchingBlockIndexes(ICollection<string> content, IList<string> matches)
        {
            for (var i = 0; i < content.Count; i++)
            {
                if (IsMatch(content.Skip(i).Take(matches.Count).ToList(), matches))
                {
                    yield return i;
                }
            }
        }

        private static SplitLine GetSplitLine(string line)
        {
            // Everything from the first ';' onward counts as the comment. It is then cut out of
            // both halves, and a line with no '=' gets an empty Right.
            var comment = string.Join(string.Empty, line.ToCharArray().ToList().SkipWhile(c => c != ';')).Trim();

            var left = string.Join(string.Empty, line.ToCharArray().ToList().TakeWhile(c => c != '=')).Trim();
            var right = string.Join(string.Empty, line.ToCharArray().ToList().SkipWhile(c => c != '=').Skip(1)).Trim();

            if (!string.IsNullOrEmpty(comment))
            {
                left = left.Replace(comment, string.Empty).Trim();
                right = right.Replace(comment, string.Empty).Trim();
            }

            return new SplitLine { Left = left, Right = right };
        }

        /// <summary>
        /// Check if current file value (with eventuell trim) and old file value are different.
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="oldValue"></param>
        /// <returns></returns>
        private static bool HasValueChangedInternal(string currentValue, string oldValue)
        {
            // Trims the pieces around ',', '{' and '}' in place, so spacing inside lists is
            // ignored and the final comparison is exact and case-sensitive. Example: "{1, 2}"
            // becomes "{1,2}".
            var separateCurrentValue = currentValue.Split(",{}".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            var separateOldValue = oldValue.Split(",{}".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            foreach (var value in separateCurrentValue)
            {
                currentValue = currentValue.Replace(value, value.Trim());
            }

            foreach (var value in separateOldValue)
            {
                oldValue = oldValue.Replace(value, value.Trim());
            }

            return !oldValue.Equals(currentValue);
        }

        /// <summary>
        /// Each line only has to start with its marker. A window cut short by the end of the
        /// content is compared only over the lines it has.
        /// </summary>
        private static bool IsMatch(IList<string> current, IList<string> matches)
        {
            for (var i = 0; i < current.Count; i++)
            {
                if (!current[i].StartsWith(matches[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private static string MatchRegex(string content, string expression)
        {
            var match = Regex.Matches(content, expression, RegexOptions.IgnoreCase);

            // Zero matches or several matches both yield null, so a duplicated section header is
            // not returned.
            if (match.Count != 1)
            {
                return null;
            }

            if (match[0].Groups.Count <= 1)
            {
                return null;
            }

            return match[0].Groups[1].Value;
        }

        private static string RemoveWhiteSpaces(string line)
        {
            // Removes every whitespace character, including spaces inside the text, not only at
            // the ends.
            return Regex.Replace(line, @"\s", string.Empty);
        }
    }
}
