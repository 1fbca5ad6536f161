/*
 * Holds folded source text as a tree in which a fold's children are text lines and nested folds in
 * document order, with the FOLD line first. Every text line is also linked to its neighbours in a
 * doubly linked list that carries line numbers. Edits go through InsertLine, Insert, DeleteLines,
 * Replace and ReplaceFolds. Most of them check that the edited text has balanced markers, relink
 * the list, place entries in the tree, shift following line numbers and clear the per-fold caches
 * used by GetFoldByLineNumber.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.Common.Technology.TechHandler2.FileWork
{
    public class FoldModelFold : FoldModelEntryBase
    {
        /// <summary>
        /// Ordered entries of this fold; for the root they are the file's top-level lines and
        /// folds.
        /// </summary>
        protected readonly List<FoldModelEntryBase> children;
        /// <summary>
        /// Matches a line whose first non-blank text is one or two semicolons, optionally spaced,
        /// followed by the word ENDFOLD in any case, e.g. "  ;;endfold"; the word boundary keeps
        /// ";ENDFOLDX" from matching.
        /// </summary>
        private static readonly Regex RegexEndfold = new Regex(@"^\s*;\s*;?\s*ENDFOLD\b", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Same shape for FOLD; ";ENDFOLD" does not match here because FOLD must follow the
        /// semicolons after optional blanks only.
        /// </summary>
        private static readonly Regex RegexFoldModelFold = new Regex(@"^\s*;\s*;?\s*FOLD\b", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Remembers each answer of GetFoldByLineNumber, null results included; entries go stale
        /// whenever line numbers shift, so every edit must clear it.
        /// </summary>
        private Dictionary<int, FoldModelFold> getLineNumberCache = new Dictionary<int, FoldModelFold>();

        internal FoldModelFold()
        {
            this.children = new List<FoldModelEntryBase>();
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<FoldModelEntryBase> Children
        {
            get
            {
                // Wraps the live list, so later edits show through the returned collection.
                return new System.Collections.ObjectModel.ReadOnlyCollection<FoldModelEntryBase>(this.children);
            }
        }

        public IEnumerable<FoldModelFold> DirectChildFolds
        {
            get
            {
                // Only immediate child folds are yielded; text lines are skipped and nested folds
                // are not descended into.
                foreach (var child in this.children)
                {
                    var childAsFoldModelFold = child as FoldModelFold;

                    if (childAsFoldModelFold != null)
                    {
                        yield return childAsFoldModelFold;
                    }
                }
            }
        }

        public FoldModelTextLine EndLine
        {
            get
            {
                // Null when the last child is a nested fold rather than a line.
                return this.children[this.children.Count - 1] as FoldModelTextLine;
            }
        }

        public IEnumerable<FoldModelFold> Folds
        {
            get
            {
                // Pre-order walk: each child fold is yielded before the folds nested in it.
                foreach (var child in this.children)
                {
                    var childAsFoldModelFold = child as FoldModelFold;

                    if (childAsFoldModelFold != null)
                    {
                        yield return childAsFoldModelFold;

                        foreach (var foldModelFold in childAsFoldModelFold.Folds)
                        {
                            yield return foldModelFold;
                        }
                    }
                }
            }
        }

        public string InnerText
        {
            get
            {
                var sb = new StringBuilder();

                // Skips the first and last child and joins the rest with line breaks, a nested
                // fold contributing its whole text; children [FOLD, a, b, ENDFOLD] give "a", a
                // newline, then "b".
                for (int i = 1; i < this.children.Count - 1; i++)
                {
                    sb.Append(this.children[i].Text);

                    if (i != this.children.Count - 2)
                    {
                        sb.AppendLine();
                    }
                }

                return sb.ToString();
            }
        }

        [Obsolete("Use extension method IsSplineFold() instead")]
        public bool IsSplineFold 
        {
            get
            {
                return this.IsSplineFold();
            }
        }

        [Obsolete("Use extension method IsPtpSplineFold() instead")]
        public bool IsSplineFoldPtp
        {
            get
            {
                // For temporary purpose redirect to the extension method
                return this.IsPtpSplineFold();
            }
        }

        public bool IsHiddenFold
        {
            // The start line is trimmed and lower-cased first, so trailing blanks and letter case
            // do not affect the match.
            get { return this.StartLine.Text.Trim().ToLower().EndsWith(";%{h}"); }
        }

        public IEnumerable<FoldModelTextLine> Lines
        {
            get
            {
                // Depth-first flattening of every text line under this fold in document order; any
                // child that is not a line is treated as a fold and descended into.
                foreach (var child in this.children)
                {
                    var childAsFoldModelTextLine = child as FoldModelTextLine;

                    if (childAsFoldModelTextLine != null)
                    {
                        yield return childAsFoldModelTextLine;
                    }
                    else
                    {
                        foreach (var foldModelTextLine in ((FoldModelFold)child).Lines)
                        {
                            yield return foldModelTextLine;
                        }
                    }
                }
            }
        }

        public FoldModelTextLine NextLine
        {
            get
            {
                // Null when the fold has no end line of its own, i.e. its last child is a nested
                // fold.
                if (this.EndLine == null)
                {
                    return null;
                }

                return this.EndLine.NextLine;
            }
        }

        public FoldModelTextLine PreviousLine
        {
            get
            {
                if (this.StartLine == null)
                {
                    return null;
                }

                return this.StartLine.PreviousLine;
            }
        }

        public FoldModelTextLine StartLine
        {
            get
            {
                return this.children[0] as FoldModelTextLine;
            }
        }

        public override string Text
        {
            get
            {
                var sb = new StringBuilder();

                // Joins all children, start and end lines included, with a break between entries
                // but none after the last.
                for (int i = 0; i < this.children.Count; i++)
                {
                    sb.Append(this.children[i].Text);

                    if (i != this.children.Count - 1)
                    {
                        sb.AppendLine();
                    }
                }

                return sb.ToString();
            }
        }

        public FoldModelFold GetFoldByLineNumber(int lineNumber)
        {
            if (lineNumber < 0)
            {
                throw new ArgumentException("lineNumber must not be less than 0", "lineNumber");
            }
            using (new MiniProfiler("GetFoldByLineNumber"))
            {
                // Each fold on the path caches its own answer, so a repeated lookup stops at the
                // first fold that has seen the number.
                if (getLineNumberCache.ContainsKey(lineNumber))
                {
                    return getLineNumberCache[lineNumber];
                }

                // Linear scan of direct child folds; start and end numbers are read from the
                // linked lines, which may derive them lazily.
                foreach (var directChildFold in this.DirectChildFolds)
                {
                    if (directChildFold.StartLine.LineNumber <= lineNumber && directChildFold.EndLine.LineNumber >= lineNumber)
                    {
                        var returnFold = directChildFold.GetFoldByLineNumber(lineNumber);

                        if (returnFold != null)
                        {
                            getLineNumberCache.Add(lineNumber, returnFold);
                            return returnFold;
                        }

                        getLineNumberCache.Add(lineNumber, directChildFold);
                        return directChildFold;
                    }
                }

                // Misses are cached too, so an uncontained number is not searched again until the
                // next edit clears the cache.
                getLineNumberCache.Add(lineNumber, null);
                return null;
            }
        }

        public override string ToString()
        {
            return this.StartLine.Text;
        }

        internal void DeleteLines(int startLine, int numberOfLines)
        {
            // Non-block form: lines after the removed block are renumbered.
            this.DeleteLines(startLine, numberOfLines, false);

        }

        internal void DeleteLines(int startLine, int numberOfLines, bool blockMode)
        {
            if (startLine < 0)
            {
                throw new ArgumentException("Must be greater than -1.", "startLine");
            }

            // A zero or negative count deletes nothing and leaves the caches untouched.
            if (numberOfLines < 1)
            {
                return;
            }

            FoldModelTextLine line = this.GetLine(startLine);
            List<FoldModelTextLine> linesToDelete = new List<FoldModelTextLine>();

            while (line != null && line.LineNumber < startLine + numberOfLines)
            {
                linesToDelete.Add(line);
                line = line.NextLine;
            }

            // Runs before any change: the removed block must have balanced markers, so a whole
            // fold can be removed but half of one cannot, and an imbalance throws with the model
            // untouched.
            this.CheckAndThrow(linesToDelete.Select(l => l.Text));

            FoldModelTextLine firstLineToDelete = linesToDelete.First();
            FoldModelTextLine lastLineToDelete = linesToDelete.Last();

            // Joins the block's outer neighbours to each other; the removed lines keep their own
            // links.
            firstLineToDelete.PreviousLine.NextLine = lastLineToDelete.NextLine;
            lastLineToDelete.NextLine.PreviousLine = firstLineToDelete.PreviousLine;

            foreach (var t in linesToDelete)
            {
                FoldModelFold parent = t.Parent;

                // Removing a fold's start line also detaches that fold from its parent; its other
                // lines are removed from it one by one in this same loop.
                if (IsLineStartOfFold(t.Text) && parent.Parent.children.Contains(parent))
                {
                    parent.Parent.children.Remove(parent);
                }

                parent.children.Remove(t);
            }

            // Block mode leaves numbering to the caller, as Replace does; otherwise the first line
            // after the block and all later lines drop by numberOfLines.
            if (!blockMode && firstLineToDelete.PreviousLine.NextLine != null)
            {
                firstLineToDelete.PreviousLine.NextLine.UpdateLineNumbersOnDelete(numberOfLines);
            }

            this.ClearLineNumberCaches();
        }

        internal FoldModelTextLine GetLine(int lineNumber)
        {
            // Linear search through every line under this fold; throws rather than returning null,
            // so callers can use the result directly.
            var line = this.Lines.FirstOrDefault(l => l.LineNumber == lineNumber);

            if (line == null)
            {
                throw new InvalidOperationException("Could not fine FoldModelFold line with number " + lineNumber + ".");
            }

            return line;
        }

        internal void Insert(int afterLine, string lines)
        {
            // The text is split and checked for balanced markers before the model is touched.
            List<string> linesList = lines.SplitLines().ToList();

            this.CheckAndThrow(linesList);

            // New lines go directly after line afterLine, each one after the line just inserted.
            FoldModelTextLine line = this.GetLine(afterLine);

            foreach (var l in linesList)
            {
                // Block mode defers renumbering, so the following lines are shifted once below
                // rather than once per new line.
                line = this.InsertLine(line, l, true);
            }

            if (linesList.Count > 0 && line.NextLine != null)
            {
                line.NextLine.UpdateLineNumbersOnInsert(linesList.Count);
            }

            this.ClearLineNumberCaches();
        }

        internal FoldModelTextLine InsertLine(FoldModelTextLine lineToInsertAfter, string line)
        {
            return this.InsertLine(lineToInsertAfter, line, false);
        }

        /// <summary>
        /// Creates the line after lineToInsertAfter, or without a predecessor when it is null,
        /// splices it into the linked list, then picks its place in the tree from its own text and
        /// the previous line.
        /// </summary>
        internal FoldModelTextLine InsertLine(FoldModelTextLine lineToInsertAfter, string line, bool blockMode)
        {
            var foldModelTextLine = new FoldModelTextLine(line);

            foldModelTextLine.PreviousLine = lineToInsertAfter;

            if (lineToInsertAfter != null)
            {
                foldModelTextLine.NextLine = lineToInsertAfter.NextLine;
                lineToInsertAfter.NextLine = foldModelTextLine;
            }

            if (foldModelTextLine.NextLine != null)
            {
                foldModelTextLine.NextLine.PreviousLine = foldModelTextLine;
            }

            FoldModelFold appendToFoldModelFold;
            int index;

            // A FOLD line opens a new fold, which is placed where a plain line would go; the FOLD
            // line then becomes that fold's first child.
            if (IsLineStartOfFold(line))
            {
                appendToFoldModelFold = new FoldModelFold();
                int parentIndex;

                if (lineToInsertAfter != null)
                {
                    // After an ENDFOLD the new fold becomes a sibling of the fold just closed,
                    // directly after it in the grandparent; otherwise it follows the previous line
                    // inside that line's parent.
                    if (IsLineEndOfFold(lineToInsertAfter.Text))
                    {
                        appendToFoldModelFold.Parent = lineToInsertAfter.Parent.Parent;
                        // The new fold has no children yet, so IndexOf yields -1 and index becomes
                        // 0, putting the start line first.
                        index = appendToFoldModelFold.children.IndexOf(lineToInsertAfter.Parent) + 1;
                        parentIndex = appendToFoldModelFold.Parent.children.IndexOf(lineToInsertAfter.Parent) + 1;
                    }
                    else
                    {
                        appendToFoldModelFold.Parent = lineToInsertAfter.Parent;
                        index = appendToFoldModelFold.children.IndexOf(lineToInsertAfter) + 1;
                        parentIndex = appendToFoldModelFold.Parent.children.IndexOf(lineToInsertAfter) + 1;
                    }
                }
                else
                {
                    // With no previous line, the new fold becomes the first child of this fold.
                    appendToFoldModelFold.Parent = this;
                    index = 0;
                    parentIndex = 0;
                }

                AddEntryToFold(appendToFoldModelFold.Parent, parentIndex, appendToFoldModelFold);
            }
            else if (lineToInsertAfter != null && IsLineEndOfFold(lineToInsertAfter.Text))
            {
                // A plain line after an ENDFOLD leaves the closed fold and goes directly after it
                // in the enclosing fold.
                appendToFoldModelFold = lineToInsertAfter.Parent.Parent;
                index = appendToFoldModelFold != null ? appendToFoldModelFold.children.IndexOf(lineToInsertAfter.Parent) + 1 : 0;
            }
            else if (lineToInsertAfter != null && lineToInsertAfter.Parent != null)
            {
                // Any other line, an ENDFOLD included, joins the previous line's fold right after
                // it; lines following an ENDFOLD then go to the enclosing fold through the branch
                // above.
                appendToFoldModelFold = lineToInsertAfter.Parent;
                index = appendToFoldModelFold.children.IndexOf(lineToInsertAfter) + 1;
            }
            else
            {
                appendToFoldModelFold = this;
                index = 0;
            }

            AddEntryToFold(appendToFoldModelFold, index, foldModelTextLine);

            // The parent recorded here is what later inserts use to decide which fold the next
            // line belongs to.
            foldModelTextLine.Parent = appendToFoldModelFold;

            // Only the lines after the new one are shifted by one; the new line derives its own
            // number from its predecessor when first read.
            if (!blockMode && foldModelTextLine.NextLine != null)
            {
                foldModelTextLine.NextLine.UpdateLineNumbersOnInsert(1);
            }

            // In block mode the caller clears the nested folds' caches once, after the last line.
            if (blockMode)
            {
                getLineNumberCache.Clear();
            }
            else
            {
                this.ClearLineNumberCaches();
            }

            return foldModelTextLine;
        }

        /// <summary>
        /// Rewrites this fold's whole text while keeping the same fold object: the start and end
        /// lines are updated in place, and everything between them is deleted and inserted again.
        /// </summary>
        public void Replace(string lines)
        {
            List<string> linesList = lines.SplitLines().ToList();
            string foldModelFoldStartLine = linesList.First();
            string foldModelFoldEndLine = linesList.Last();

            // The text must begin with a FOLD line and end with an ENDFOLD line, or this throws
            // before any change.
            if (!IsLineStartOfFold(foldModelFoldStartLine))
            {
                throw new InvalidOperationException("First line has to be a FoldModelFold start.");
            }

            if (!IsLineEndOfFold(foldModelFoldEndLine))
            {
                throw new InvalidOperationException("Last line has to be a FoldModelFold end.");
            }

            this.StartLine.UpdateText(foldModelFoldStartLine);
            linesList.RemoveAt(0);

            this.EndLine.UpdateText(foldModelFoldEndLine);
            linesList.RemoveAt(linesList.Count - 1);

            // Counts every line between start and end, lines of nested folds included.
            int count = this.Lines.Count() - 2;

            // Block mode keeps the end line and everything after it at their old numbers until the
            // single shift below.
            this.DeleteLines(this.StartLine.NextLine.LineNumber, count, true);

            // The new inner lines are checked here, after the old inner lines are deleted; an
            // imbalance throws at this point.
            this.CheckAndThrow(linesList);

            FoldModelTextLine lineToInsertAfter = this.StartLine;

            foreach (var line in linesList)
            {
                lineToInsertAfter = this.InsertLine(lineToInsertAfter, line, true);
            }

            if (lineToInsertAfter.NextLine != null)
            {
                // Net shift for the end line and every later line: 3 old inner lines replaced by 2
                // new ones move them by -1.
                lineToInsertAfter.NextLine.UpdateLineNumbersOnInsert(linesList.Count - count);
            }

            this.ClearLineNumberCaches();
        }

        public void ReplaceFolds(int startLine, int numberOfLines, string lines)
        {
            this.DeleteLines(startLine, numberOfLines);
            this.Insert(startLine - 1, lines);
        }

        /// <summary>
        /// Counts nesting top to bottom and returns as soon as the depth goes negative, so order
        /// matters: ENDFOLD then FOLD reports too many closings although the counts match. Depth
        /// left over at the end means too many openings, and empty input is Valid.
        /// </summary>
        protected static FoldModelValidationState Check(IEnumerable<string> lines)
        {
            int level = 0;

            foreach (var line in lines)
            {
                if (IsLineStartOfFold(line))
                {
                    level++;
                }
                else if (IsLineEndOfFold(line))
                {
                    level--;
                }

                if (level < 0)
                {
                    return FoldModelValidationState.ToManyFoldCloseStatements;
                }
            }

            if (level > 0)
            {
                return FoldModelValidationState.ToManyFoldOpenStatements;
            }

            return FoldModelValidationState.Valid;
        }

        private static void AddEntryToFold(FoldModelFold foldModelFoldToAdd, int index, FoldModelEntryBase newLine)
        {
            // An index equal to the count appends, a smaller one inserts before that entry, and a
            // larger one throws.
            if (foldModelFoldToAdd.children.Count == index)
            {
                foldModelFoldToAdd.children.Add(newLine);
            }
            else if (foldModelFoldToAdd.children.Count > index)
            {
                foldModelFoldToAdd.children.Insert(index, newLine);
            }
            else
            {
                throw new InvalidOperationException("Cannot add line at index " + index + ".");
            }
        }

        private static bool IsLineEndOfFold(string lineText)
        {
            return RegexEndfold.IsMatch(lineText);
        }

        private static bool IsLineStartOfFold(string lineText)
        {
            return RegexFoldModelFold.IsMatch(lineText);
        }

        private static void Throw(string message, IEnumerable<string> lines)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var line in lines)
            {
                sb.AppendLine(line);
            }

            // The message is followed by every offending line, one per line.
            throw new InvalidOperationException(message + ":\n" + sb);
        }

        private void ClearLineNumberCaches()
        {
            // Clears this fold's cache and those of all nested folds, since a shift in line
            // numbers can invalidate answers at any depth.
            this.getLineNumberCache.Clear();

            foreach (var fold in this.Folds)
            {
                fold.getLineNumberCache.Clear();
            }
        }

        private void CheckAndThrow(IEnumerable<string> lines)
        {
            switch (Check(lines))
            {
                case FoldModelValidationState.ToManyFoldOpenStatements:
                    Throw("To many opening folds in string", lines);
                    break;

                case FoldModelValidationState.ToManyFoldCloseStatements:
                    Throw("To many closing folds in string", lines);
                    break;

                default:
                    // Any other enum value throws instead of passing silently.
                    throw new NotSupportedException();

                case FoldModelValidationState.Valid:
                    break;
            }
        }
    }

    /// <summary>
    /// Common base for tree entries; Parent is the fold holding the entry and stays null for the
    /// root, which nothing adds to a fold.
    /// </summary>
    public abstract class FoldModelEntryBase
    {
        public abstract string Text
        {
            get;
        }

        public FoldModelFold Parent
        {
            get;
            internal set;
        }
    }

    /// <summary>
    /// One source line, acting both as a leaf of the fold tree and as a node of the doubly linked
    /// list that holds the document's line order.
    /// </summary>
    public class FoldModelTextLine : FoldModelEntryBase
    {
        /// <summary>
        ///     Values below 0 indicate that no line number has been explicitly set. In that case the line number of the
        ///     preceeding line plus 1 is used.
        /// </summary>
        private int lineNumber = -1;
        private string lineText;

        internal FoldModelTextLine(string lineText)
        {
            this.lineText = lineText;
        }

        public int LineNumber
        {
            get
            {
                if (lineNumber < 0)
                {
                    if (PreviousLine == null)
                    {
                        lineNumber = 0;
                    }
                    else
                    {
                        lineNumber = PreviousLine.LineNumber + 1;
                    }
                }

                return lineNumber;
            }

            internal set
            {
                lineNumber = value;
            }
        }

        public FoldModelTextLine NextLine
        {
            get;
            internal set;
        }

        public FoldModelTextLine PreviousLine
        {
            get;
            internal set;
        }

        public override string Text
        {
            get
            {
                return this.lineText;
            }
        }

        public override string ToString()
        {
            return this.Text;
        }

        internal void UpdateText(string line)
        {
            // Only the text changes and tree placement is not recomputed, which is why Replace
            // confirms the new start and end lines are still fold markers first.
            this.lineText = line;
        }

        internal void UpdateLineNumbersOnInsert(int count)
        {
            // Adds count to this line's stored number and recurses down the rest of the list, one
            // call per following line; Replace passes a negative count to lower the numbers.
            this.lineNumber += count;

            if (this.NextLine != null)
            {
                this.NextLine.UpdateLineNumbersOnInsert(count);
            }
        }

        internal void UpdateLineNumbersOnDelete(int count)
        {
            // Subtracts count from this line and from every later line in the list.
            this.lineNumber -= count;

            if (this.NextLine != null)
            {
                this.NextLine.UpdateLineNumbersOnDelete(count);
            }
        }
    }
}
