namespace BelneVel.DraraNor.InlineForms.Helper
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;
    using Ilf = BelneVel.DraraNor.InlineForms.Helper.IlfFunctions;

    /// <summary>
    /// Helper class to make decisions.
    /// </summary>
    public static class DecisionHelper
    {
        /// <summary>
        /// Determines whether an Endspline is allowed befor an insert position.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="messages">The message handler.</param>
        /// <returns>
        /// Returns <c>true</c> if an Endspline is allowed; otherwise, <c>false</c>.
        /// </returns>
        public static bool InsertEndSplAtPositionAllowed(Module module, Messages messages)
        {
            // Check first if the cursor is inside the spline block
            var lineCursor = module.LineCursorWasOnOpening;
            // The list holds the spline block folds that enclose the cursor line; by index, the
            // last is compared with the end marker and the one before it with the cursor range.
            var splineBlockFolds = Ilf.GetSplineBlockFolds(module, lineCursor);

            // With two folds, the insert is allowed only when the last is the end-spline fold and
            // the cursor lies within the first.
            if (splineBlockFolds.Count == 2 && Regex.IsMatch(splineBlockFolds.Last().StartLine.Text, @"%CENDSPLINE\s*,\s*%VEND", RegexOptions.IgnoreCase) &&
                splineBlockFolds.First().EndLine.LineNumber >= module.LineCursorWasOnOpening && splineBlockFolds.First().StartLine.LineNumber <= module.LineCursorWasOnOpening)
            {
                return true;
            }

            // check alternative second spline block
            if (splineBlockFolds.Count > 2 && Regex.IsMatch(splineBlockFolds.Last().StartLine.Text, @"%CENDSPLINE\s*,\s*%VEND", RegexOptions.IgnoreCase) && splineBlockFolds[splineBlockFolds.Count - 2].EndLine.LineNumber >= module.LineCursorWasOnOpening && splineBlockFolds[splineBlockFolds.Count - 2].StartLine.LineNumber <= module.LineCursorWasOnOpening)
            {
                return true;
            }

            // show error message
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#EndMovementCanOnlyBeAddedToTheEnd");
            return false;
        }

        /// <summary>
        /// Determines whether the cursor is on a global fold line and move at least one line to the bottom.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="messages">The message handler.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is on a global fold; otherwise, <c>false</c>.
        /// </returns>
        [System.Obsolete("Wird nur noch vom Splinewizard benutzt")]
        public static bool IsCursorBeforeFolgeStart(Module module, Messages messages)
        {
            // Check first if the cursor is inside the spline block
            var lineCursor = module.LineCursorWasOnOpening;
            FoldModelFold fold = module.FoldModel.GetFoldByLineNumber(lineCursor);
            if (fold != null)
            {
                // For file names containing "folge", a fold that ends before the third top-level
                // fold is refused; the module must have at least three top-level folds, or the
                // index throws.
                if (Regex.IsMatch(Path.GetFileNameWithoutExtension(module.FileName), @"folge", RegexOptions.IgnoreCase) && fold.EndLine.LineNumber < module.FoldModel.TopLevelFolds[2].StartLine.LineNumber)
                {
                    messages.ShowMessageFromModule("TPVW", "VwInlineForms#InstructionOnThisPositionNotAllowed");
                    messages.ShowMessageFromModule("TPVW", "VwInlineForms#DoNotInsertBeforeFirstLine");
                    return true;
                }

                // The cursor outside any fold is never treated as before the start.
                return false;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the cursor is on a global fold.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="messages">The message handler.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is on a global fold; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCursorOnGlobalComment(Module module, Messages messages)
        {
            return Ilf.IsCursorOnGlobalFold(module);
        }

        /// <summary>
        /// Determines whether the cursor is on the spline block opening line.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="lineCursor">The actual line number of the cursor.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is on the spline block opening line; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCursorOnSplineBlock(Module module, int lineCursor)
        {
            var foundFold = Ilf.GetSplineBlockFold(module, lineCursor);
            // The found fold must also contain the cursor line; the lookup may return a fold that
            // does not.
            if (foundFold != null && foundFold.StartLine.LineNumber <= lineCursor && foundFold.EndLine.LineNumber >= lineCursor)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the cursor is inside the spline block.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="lineCursor">The actual line number of the cursor.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is inside the spline block; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCursorOnSplineBlockOrEnd(Module module, int lineCursor)
        {
            var onSplineBlock = IsCursorOnSplineBlock(module, lineCursor);
            var onSplineEnd = IsCursorOnSplineEnd(module, lineCursor);

            if (onSplineBlock || onSplineEnd)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the cursor is on the spline end fold.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is on the spline end fold; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCursorOnSplineEnd(Module module)
        {
            return IsCursorOnSplineEnd(module, module.LineCursorIsOn);
        }

        /// <summary>
        /// Determines whether the cursor is on the spline end fold.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="lineCursor">The actual line number of the cursor.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is inside the spline block; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCursorOnSplineEnd(Module module, int lineCursor)
        {
            var foundFold = Ilf.GetSplineEndFold(module, lineCursor);
            if (foundFold != null && foundFold.StartLine.LineNumber <= lineCursor && foundFold.EndLine.LineNumber >= lineCursor)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the cursor is on a spline movement inlineform or not.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is on a spline movement inlineform; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCursorOnSplineMovementInlineform(Module module)
        {
            return IsCursorOnSplineMovementInlineform(module, module.LineCursorIsOn);
        }

        /// <summary>
        /// Determines whether the cursor is on a spline movement inlineform or not.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="lineCursor">The actual line number of the cursor.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is on a spline movement inlineform; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCursorOnSplineMovementInlineform(Module module, int lineCursor)
        {
            // A movement line is inside a block but on neither its opening fold nor its end fold.
            return IsInsideSplineBlock(module, lineCursor) && !IsCursorOnSplineBlockOrEnd(module, lineCursor);
        }

        /// <summary>
        /// Determines whether an Endspline is available or not.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="messages">The message handler.</param>
        /// <returns>
        /// Returns <c>true</c> if an Endspline is available; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEndSplAvailable(Module module, Messages messages)
        {
            var lineCursor = module.LineCursorWasOnOpening;
            var foundEndFold = Ilf.GetSplineEndFold(module, lineCursor);

            // The end fold lookup result is not null-checked here, so this needs a spline end fold
            // for the cursor line.
            if (foundEndFold.StartLine.LineNumber > lineCursor && !Regex.IsMatch(foundEndFold.StartLine.Text, @"%CENDSPLINE\s*,\s*%VEND", RegexOptions.IgnoreCase))
            {
                messages.ShowMessageFromModule("TPVW", "VwInlineForms#EndMovementExistsAlreadyInSplineBlock");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the file name is an Folge or Up.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        /// Returns <c>true</c> if it is an Folge or Up; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsFolgeOrUp(string fileName)
        {
            // This is a substring test, so any name containing "up", such as a longer word, also
            // counts.
            return Functions.StringContains(fileName, "up") || Functions.StringContains(fileName, "folge");
        }

        /// <summary>
        /// Determines whether [the cursor is inside a spline block] [the specified module].
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="linePosition">The line position.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is inside a spline block; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInsideSplineBlock(Module module, int linePosition)
        {
            return IsInsideSplineBlock(module.FoldModel, linePosition);
        }

        /// <summary>
        /// Determines whether the line position in the [fold model] is inside a spline block.
        /// </summary>
        /// <param name="foldModel">The fold model.</param>
        /// <param name="linePosition">The line position.</param>
        /// <returns>
        /// Returns <c>true</c> if the cursor is inside a spline block; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInsideSplineBlock(FoldModel foldModel, int linePosition)
        {
            FoldModelFold splineBlock = Ilf.GetSplineBlockFold(foldModel, linePosition);
            FoldModelFold splineEnd = Ilf.GetSplineEndFold(foldModel, linePosition);
            // A line counts as inside a block only when both a block fold and an end fold are
            // found for it.
            if (splineBlock != null && splineEnd != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the line position is inside a spline block (additional existing childs).
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="line">The line.</param>
        /// <returns>
        /// Returns true if a childs found; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInsideSplineBlockWithChilds(Module module, int line)
        {
            return IsInsideSplineBlockWithChilds(module.FoldModel, line);
        }

        /// <summary>
        /// Determines whether the line position is inside a spline block (additional existing childs).
        /// </summary>
        /// <param name="foldModel">The fold model.</param>
        /// <param name="line">The line.</param>
        /// <returns>
        /// Returns true if a childs found; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInsideSplineBlockWithChilds(FoldModel foldModel, int line)
        {
            List<FoldModelFold> splineBlockFolds = Ilf.GetSplineBlockFolds(foldModel, line);
            // More than two enclosing folds means the block holds nested children.
            if (splineBlockFolds.Count > 2)
            {
                return true;
            }

            // check alternative second spline block
            if (splineBlockFolds.Count == 2 && !Regex.IsMatch(splineBlockFolds.Last().StartLine.Text, @"%CENDSPLINE\s*,\s*%VEND", RegexOptions.IgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [is old motion allowed] [the specified module] at [the specified line cursor].
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="lineCursor">The line cursor.</param>
        /// <returns>
        /// Returns <c>true</c> if a old motion is allowed; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsOldMotionAllowed(Module module, int lineCursor)
        {
            FoldModelFold fold = module.FoldModel.GetFoldByLineNumber(lineCursor);
            // A fold whose first line matches the spline marker refuses old motions, as does a
            // line outside any fold.
            if (fold == null || Regex.IsMatch(fold.StartLine.Text, @"%CSPLINE\s*,\s*%V", RegexOptions.IgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the insert position is outside of a spline block.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="messages">The message handler.</param>
        /// <returns>
        /// Returns <c>true</c> if it is inside a spline block; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsOutsideSplineBlock(Module module, Messages messages)
        {
            // Check first if the cursor is inside the spline block
            var lineCursor = module.LineCursorWasOnOpening;
            var foundSplineFold = Ilf.GetSplineBlockFold(module, lineCursor);

            if (foundSplineFold == null)
            {
                messages.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedOutsideSplineFold");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether [the cursor position is inside a spline block] [the specified module].
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="messages">The message handler.</param>
        /// <returns>
        /// Returns <c>true</c> if the spline block is available for insert a spline block; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSplineBlockAllowed(Module module, Messages messages)
        {
            // Check first if the cursor is inside the spline block
            int lineCursor = module.LineCursorWasOnOpening;
            // Outside any top-level fold a spline block may always be inserted.
            FoldModelFold fold = Ilf.GetTopLevelFold(module, lineCursor);
            if (fold == null)
            {
                return true;
            }

            // IsCursorBeforeFolgeStart shows its own messages; when it returns true, the method
            // falls through to false.
            if (!IsCursorBeforeFolgeStart(module, messages))
            {
                // These substring tests run in order, so "endspline" must be tested before
                // "splineblock", and both before plain "spline", which matches them too.
                if (Regex.IsMatch(fold.StartLine.Text, "endspline", RegexOptions.IgnoreCase))
                {
                    return true;
                }

                if (Regex.IsMatch(fold.StartLine.Text, "vw_com", RegexOptions.IgnoreCase))
                {
                    return true;
                }

                if (Regex.IsMatch(fold.StartLine.Text, "move8", RegexOptions.IgnoreCase))
                {
                    return true;
                }

                if (Regex.IsMatch(fold.StartLine.Text, "suchen8", RegexOptions.IgnoreCase))
                {
                    return true;
                }

                if (Regex.IsMatch(fold.StartLine.Text, "control", RegexOptions.IgnoreCase))
                {
                    return true;
                }

                if (Regex.IsMatch(fold.StartLine.Text, "splineblock", RegexOptions.IgnoreCase))
                {
                    // Inside a spline block fold, inserting is allowed on its opening or end line,
                    // or while the block has no children yet.
                    if (IsCursorOnSplineBlockOrEnd(module, lineCursor))
                    {
                        return true;
                    }

                    if (!Ilf.HasSplineBlockChildren(module, lineCursor))
                    {
                        return true;
                    }

                    messages.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedInsideAnSplineFold");
                    return false;
                }

                if (Regex.IsMatch(fold.StartLine.Text, "spline", RegexOptions.IgnoreCase))
                {
                    if (Ilf.GetSplineBlockFold(module, lineCursor) != null)
                    {
                        messages.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedInsideAnSplineFold");
                        return false;
                    }
                }
            }

            // Any other fold, including a spline fold outside a spline block, refuses the insert
            // without a message.
            return false;
        }

        /// <summary>
        /// Determines whether an endspl before an insert position is allowed.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="messages">The message handler.</param>
        /// <returns>
        /// Returns <c>true</c> if an endspl before an insert position is allowed; otherwise, <c>false</c>.
        /// </returns>
        public static bool NoEndSplBeforeInsertPosition(Module module, Messages messages)
        {
            // Check first if the cursor is inside the spline block
            var foundEndFold = Ilf.GetSplineEndFold(module, module.LineCursorWasOnOpening);

            // A cursor on or after the start line of the end fold is after the end spline.
            if (foundEndFold != null && module.LineCursorWasOnOpening >= foundEndFold.StartLine.LineNumber)
            {
                messages.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedAfterEndSpline");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the fold which is set on the cursor position is a single spline movement.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="lineCursor">The line on which the cursor is placed.</param>
        /// <returns>
        ///   <c>true</c> if the cursor is on a single spline movement line ; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCursorOnSingleSplineMovement(Module module, int lineCursor)
        {
            var fold = module.FoldModel.GetFoldByLineNumber(lineCursor);
            return fold != null && Functions.IsCurrentFoldSingleSplineFold(fold.Text);
        }
    }
}
