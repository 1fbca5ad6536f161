namespace BelneVel.Diff.ContextMerge.Files.Comparer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using JetBrains.Annotations;

    /// <summary>
    /// Text diff builder. Lines are first normalised according to the comparer options, then
    /// matched block by block.
    /// </summary>
    internal class FileDiffBuilder : DiffBuilder
    {
        private readonly CancellationToken cancellationToken;

        private readonly FileMergeComparerOptions options;
 
        internal FileDiffBuilder([NotNull] FileMergeComparerOptions options, FileMergeComparerOptions.ComparerFileType comparerFileType, CancellationToken cancellationToken)
        {
            this.options = options;
            this.cancellationToken = cancellationToken;
            this.ComparerFileType = comparerFileType;
        }

        internal FileDiffBuilder([NotNull] FileMergeComparerOptions options, FileMergeComparerOptions.ComparerFileType comparerFileType) : this (options, comparerFileType, CancellationToken.None)
        {
        }

        /// <summary>
        /// The project merge editor's form: a text builder that compares the lines as they are
        /// (false), or with blanks, comments, empty lines and case all ignored (true).
        /// </summary>
        internal FileDiffBuilder(bool ignoreAll) : this(new FileMergeComparerOptions(ignoreAll, ignoreAll, ignoreAll, ignoreAll), FileMergeComparerOptions.ComparerFileType.Text)
        {
        }

        public event EventHandler OptionsChanged;

        public FileMergeComparerOptions.ComparerFileType ComparerFileType { get; }

        /// <summary>
        /// Both sides are normalised first. A different line count alone already counts as a
        /// difference.
        /// </summary>
        public override bool HasDifferences(IList<string> leftLines, IList<string> rightLines)
        {
            leftLines = this.SetupLines(leftLines);
            rightLines = this.SetupLines(rightLines);

            if (leftLines.Count != rightLines.Count)
            {
                return true;
            }

            // small cache several lines to keep them in memory without getting the whole string again and again implicitly
            IList<string> leftCache = null;
            IList<string> rightCache = null;

            // Lines are compared index by index with no realignment. This works because the counts
            // are already known to be equal.
            return leftLines.Where((t, i) => !this.LinesAreEqual(original => this.GetString(leftLines, ref leftCache, i, original), original => this.GetString(rightLines, ref rightCache, i, original))).Any();
        }

        public void OnOptionsChanged()
        {
            var handler = this.OptionsChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The raw lines are tried first. The blank-stripped forms are built only if the raw lines
        /// differ, and only strip anything when IgnoreBlanks is set.
        /// </summary>
        protected virtual bool LinesAreEqual(Func<bool, string> leftLine, Func<bool, string> rightLine)
        {
            if (string.Equals(leftLine(true), rightLine(true), this.options.IgnoreUpperLowerCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
            {
                return true;
            }

            return string.Equals(leftLine(false), rightLine(false), this.options.IgnoreUpperLowerCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        /// <summary>
        /// Builds all differences between two files.
        /// </summary>
        /// <param name="leftLines">The lines of the original file.</param>
        /// <param name="rightLines">The lines of the modified file.</param>
        /// <remarks>
        /// This is the heart of the diff algorithm.
        /// </remarks>
        protected override void OnBuildDifferences(IList<string> leftLines, IList<string> rightLines)
        {
            var interrupt = false;

            int nOriginalLine;
            int nNewLine;

            nOriginalLine = 0;
            nNewLine = 0;
            int currentLineNo = 0;

            // adjusts the filenamelines to fit options
            leftLines = this.SetupLines(leftLines);
            rightLines = this.SetupLines(rightLines);

            // small cache several lines to keep them in memory without getting the whole string again and again implicitly
            IList<string> leftCache = null;
            IList<string> rightCache = null;

            // Each pass emits any changed, deleted or inserted lines before the next matching
            // block, then the matching block itself. It then advances both cursors past that
            // block.
            while (!interrupt)
            {
                // When the left side is used up, everything left on the right is one inserted
                // block.
                if (nOriginalLine == leftLines.Count)
                {
                    if (nNewLine < rightLines.Count)
                    {
                        // new lines found in diff file
                        this.AddDifference(TextLineDiffType.Inserted, currentLineNo, null, nOriginalLine, -1, rightLines, nNewLine, -1);
                    }

                    interrupt = true;
                }
                else if (nNewLine == rightLines.Count)
                {
                    if (nOriginalLine < leftLines.Count)
                    {
                        // too many lines in the original file than expected
                        this.AddDifference(TextLineDiffType.Deleted, currentLineNo, leftLines, nOriginalLine, -1, null, 0, -1);
                    }

                    interrupt = true;
                }
                else
                {
                    // loop through both files to compare the lines
                    int nTmpNewLine = nNewLine;
                    int nTmpOriginalLine = nOriginalLine;

                    // find the next matching block with left file as original
                    int numSurroundingLinesLeft = this.FindNextMatchingBlock(leftLines, nOriginalLine, rightLines, nNewLine, ref nOriginalLine, ref nNewLine, (x, y) => this.LinesAreEqual(original => this.GetString(leftLines, ref leftCache, x, original), original => this.GetString(rightLines, ref rightCache, y, original)));

                    // find the next matching block with right file as original
                    int nTmpTmpNewLine = nTmpNewLine;
                    int nTmpTmpOriginalLine = nTmpOriginalLine;
                    int numSurroundingLinesRight = this.FindNextMatchingBlock(rightLines, nTmpNewLine, leftLines, nTmpOriginalLine, ref nTmpTmpNewLine, ref nTmpTmpOriginalLine, (x, y) => this.LinesAreEqual(original => this.GetString(rightLines, ref rightCache, x, original), original => this.GetString(leftLines, ref leftCache, y, original)));

                    if (numSurroundingLinesRight > numSurroundingLinesLeft)
                    {
                        // choose the solution with more surrounding lines
                        nNewLine = nTmpTmpNewLine;
                        nOriginalLine = nTmpTmpOriginalLine;

                        numSurroundingLinesLeft = numSurroundingLinesRight;
                    }

                    // Lines skipped on both sides are paired up as changed. For example, 3 skipped
                    // on the left and 5 on the right give 3 changed lines and 2 inserted.
                    int linesChanged = Math.Min(nOriginalLine - nTmpOriginalLine, nNewLine - nTmpNewLine);
                    if (linesChanged > 0)
                    {
                        // lines that are changed but appear at different parts of the file
                        this.AddDifference(TextLineDiffType.Changed, currentLineNo, leftLines, nTmpOriginalLine, linesChanged, rightLines, nTmpNewLine, linesChanged);

                        // increase linenumbers
                        currentLineNo += linesChanged;
                        nTmpOriginalLine += linesChanged;
                        nTmpNewLine += linesChanged;
                    }

                    // Whatever is left over on only one side becomes a deleted or an inserted
                    // block.
                    if (nTmpOriginalLine < nOriginalLine)
                    {
                        // lines that do not belong to the same block in right and left
                        this.AddDifference(TextLineDiffType.Deleted, currentLineNo, leftLines, nTmpOriginalLine, nOriginalLine - nTmpOriginalLine, null, 0, -1);
                    }
                    else if (nTmpNewLine < nNewLine)
                    {
                        // lines that do not belong to the same block in left and right
                        this.AddDifference(TextLineDiffType.Inserted, currentLineNo, null, 0, -1, rightLines, nTmpNewLine, nNewLine - nTmpNewLine);
                    }

                    // When no match is found, the count is 0 and both cursors were left at the end
                    // of their lists. The next pass then ends the loop.
                    if (numSurroundingLinesLeft > 0)
                    {
                        // identical lines
                        this.AddDifference(TextLineDiffType.Identical, currentLineNo, leftLines, nOriginalLine, numSurroundingLinesLeft, rightLines, nNewLine, numSurroundingLinesLeft);
                    }

                    // Both cursors jump past the matched block, so the next pass searches after
                    // it.
                    currentLineNo = (currentLineNo + nNewLine) - nTmpNewLine + numSurroundingLinesLeft;
                    nTmpNewLine = nNewLine + numSurroundingLinesLeft;
                    nTmpOriginalLine = nOriginalLine + numSurroundingLinesLeft;
                    nNewLine = nTmpNewLine;
                    nOriginalLine = nTmpOriginalLine;
                }
            }
        }

        /// <summary>
        /// Removes lines in place. A null line is always removed. A line that is empty after taking
        /// out the ignore characters is removed if IgnoreEmptyLines is set. It is also removed if
        /// IgnoreBlanks or IgnoreComments is set and the stripping changed the line.
        /// </summary>
        protected IList<string> RemoveEmptyLines(IList<string> textLines)
        {
            for (var i = 0; i < textLines.Count; i++)
            {
                if (this.cancellationToken.IsCancellationRequested)
                {
                    this.cancellationToken.ThrowIfCancellationRequested();
                }

                var line = textLines[i];
                line = FileMergeComparerOptions.IgnoreChars.Aggregate(line, (current, ignoreChar) => current.Replace(ignoreChar, string.Empty));
                if (string.IsNullOrEmpty(line) && (line == null || (!line.Equals(textLines[i]) && (this.options.IgnoreBlanks || this.options.IgnoreComments) || this.options.IgnoreEmptyLines)))
                {
                    textLines.RemoveAt(i);
                    // The index is stepped back so the line that moved into this slot is checked
                    // too.
                    i--;
                }
            }

            return textLines;
        }

        /// <summary>
        /// Finds the next matching block left to right.
        /// </summary>
        /// <param name="astrOriginalLines">The ast original lines.</param>
        /// <param name="indexOriginalBlock">The next index of the matching block within the astrOriginalLines Array.</param>
        /// <param name="astrNewLines">The ast new lines.</param>
        /// <param name="indexNewBlock">The next index of the matching block within the astrNewLines Array.</param>
        /// <param name="tempOrigIndex">Returned Index of the changed block in the old file.</param>
        /// <param name="tempNewIndex">Returned Index of the changed block in the new file.</param>
        /// <param name="equality"> indicator whether both lines are equal</param>
        /// <returns>
        /// Amount of matching found.
        /// </returns>
        private int FindNextMatchingBlock(IList<string> astrOriginalLines, int indexOriginalBlock, IList<string> astrNewLines, int indexNewBlock, ref int tempOrigIndex, ref int tempNewIndex, Func<int, int, bool> equality)
        {
            var lngOrgiginalDiffPosition = -1;
            var lngNewDiffPosition = -1;
            var matchingLinesCount = 0;
            var numOriginalFileLines = astrOriginalLines.Count;
            var numModifiedFileLines = astrNewLines.Count;

            tempNewIndex = indexNewBlock;

            // newtempindex is the current line of the new file we are working with
            while (tempNewIndex < numModifiedFileLines)
            {
                // There still have to be enough lines to possibly match
                // there has to be enough lines to find at least one matching line
                if (numModifiedFileLines - tempNewIndex < matchingLinesCount)
                {
                    break;
                }

                if (this.cancellationToken.IsCancellationRequested)
                {
                    this.cancellationToken.ThrowIfCancellationRequested();
                }

                tempOrigIndex = indexOriginalBlock;

                // tempindex refers to the actual line of the original file we are working with
                while (tempOrigIndex < numOriginalFileLines)
                {
                    // There still have to be enough lines to possibly match
                    if (numOriginalFileLines - tempOrigIndex < matchingLinesCount)
                    {
                        break;
                    }

                    // Check that both arrays contain enough lines to compare
                    if ((tempOrigIndex < astrOriginalLines.Count) && (tempNewIndex < astrNewLines.Count))
                    {
                        // no progress at all, nothing was found
                        var lngCurrentMatch = 0;
                        var lngSearch = 0;

                        // search from the current tempindex up to the end of one of the arrays
                        while ((lngSearch + tempNewIndex < numModifiedFileLines) && ((lngSearch + tempOrigIndex) < numOriginalFileLines))
                        {
                            // counters for current position in the array
                            var lngNewPos = tempNewIndex + lngSearch;
                            var lngOrigPos = tempOrigIndex + lngSearch;

                            // compare the current array elements
                            var areEqual = equality(lngOrigPos, lngNewPos);
                            if (areEqual)
                            {
                                // for matches, increase number of matching lines
                                lngCurrentMatch++;
                            }
                            else
                            {
                                // an empty line after an already found block ends the search with that block
                                if ((!string.IsNullOrEmpty(astrNewLines[tempNewIndex + lngSearch])
                                    && !string.IsNullOrEmpty(astrOriginalLines[tempOrigIndex + lngSearch]))
                                    || (matchingLinesCount <= 0))
                                {
                                    break;
                                }

                                tempNewIndex = lngNewDiffPosition;
                                tempOrigIndex = lngOrgiginalDiffPosition;

                                return matchingLinesCount;
                            }

                            lngSearch++;
                        }

                        // if this is the first run, get out of here
                        if ((matchingLinesCount > 0)

                              // if before there were more matching lines, get out of here
                              && ((lngOrgiginalDiffPosition + matchingLinesCount <= tempOrigIndex)

                                     // if progress in both texts, it's not the same part of the text and we have to go on
                                     && !((lngNewDiffPosition + matchingLinesCount) > tempNewIndex)))
                        {
                            tempNewIndex = lngNewDiffPosition;
                            tempOrigIndex = lngOrgiginalDiffPosition;

                            return matchingLinesCount;
                        }

                        // set today's results to default for the next check
                        if (lngCurrentMatch > matchingLinesCount)
                        {
                            // if we got better results, set the final array items
                            matchingLinesCount = lngCurrentMatch;
                            lngOrgiginalDiffPosition = tempOrigIndex;
                            lngNewDiffPosition = tempNewIndex;
                        }
                    }

                    tempOrigIndex++;
                }

                tempNewIndex++;
            }

            if (matchingLinesCount != 0)
            {
                // change temp variables to best solution from their default value
                tempNewIndex = lngNewDiffPosition;
                tempOrigIndex = lngOrgiginalDiffPosition;
            }

            // return the number of lines that have been found
            return matchingLinesCount;
        }

        /// <summary>
        /// With getOriginal true, this returns the raw line. Otherwise it returns the line with the
        /// ignore characters removed, but only when IgnoreBlanks is set. The stripped forms are
        /// cached per index in a list of the same length, where null means not yet computed.
        /// </summary>
        private string GetString(IList<string> originalLines, ref IList<string> modifiedLines, int idx, bool getOriginal)
        {
            var line = originalLines[idx];
            if (getOriginal)
            {
                return line;
            }

            if (this.options.IgnoreBlanks)
            {
                if (modifiedLines == null)
                {
                    modifiedLines = new List<string>(originalLines.Count);
                    for (int i = 0; i < originalLines.Count; i++)
                    {
                        modifiedLines.Add(null);
                    }
                }

                if (modifiedLines[idx] == null)
                {
                    line = originalLines[idx];
                    foreach (var ignoreChar in FileMergeComparerOptions.IgnoreChars)
                    {
                        line = line.Replace(ignoreChar, string.Empty);
                    }

                    modifiedLines[idx] = line;
                }

                line = modifiedLines[idx];
            }

            return line;
        }

        /// <summary>
        /// Removes the comments from the lists of strings.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <returns>
        /// the list without comments.
        /// </returns>
        private IList<string> RemoveBlockComments(IList<string> lines, string startBlockDelimiter, string endBlockDelimiter)
        {
            if (!this.options.IgnoreComments || (startBlockDelimiter == null) || (endBlockDelimiter == null))
            {
                return lines;
            }

            return BlockCommentRemover.RemoveBlockComments(lines, startBlockDelimiter, endBlockDelimiter);
        }

        /// <summary>
        /// Cuts each line at the first line-comment marker. Lines that become empty this way are
        /// dropped, and the list is changed in place.
        /// </summary>
        private IList<string> RemoveCommentLines(IList<string> textLines, string commentModifier)
        {
            if (!this.options.IgnoreComments || commentModifier == null)
            {
                return textLines;
            }

            // loop through all strings for comments
            for (var i = 0; i < textLines.Count; i++)
            {
                if (this.cancellationToken.IsCancellationRequested)
                {
                    this.cancellationToken.ThrowIfCancellationRequested();
                }

                // remove comments starting with a certain char
                var commentIndex = textLines[i].IndexOf(commentModifier, StringComparison.Ordinal);
                if (commentIndex > -1)
                {
                    textLines[i] = textLines[i].Substring(0, commentIndex);
                    if (string.IsNullOrEmpty(textLines[i]))
                    {
                        // remove lines that are empty but only because of comments
                        textLines.RemoveAt(i);
                        i--;
                    }
                }
            }

            return textLines;
        }

        /// <summary>
        /// The order is line comments, then block comments, then empty lines. Stripping the
        /// comments first lets lines that become empty get removed.
        /// </summary>
        private IList<string> SetupLines(IList<string> lines)
        {
            var linesResult = RemoveCommentLines(lines, this.options.StandardCommentModifier(this.ComparerFileType, FileMergeComparerOptions.CommentDelimiterType.Line));

            linesResult = RemoveBlockComments(
                linesResult,
                this.options.StandardCommentModifier(
                    this.ComparerFileType,
                    FileMergeComparerOptions.CommentDelimiterType.StartBlock), 
                this.options.StandardCommentModifier(
                    this.ComparerFileType,
                    FileMergeComparerOptions.CommentDelimiterType.EndBlock));

            linesResult = this.RemoveEmptyLines(linesResult);
            return linesResult;
        }
    }
}
