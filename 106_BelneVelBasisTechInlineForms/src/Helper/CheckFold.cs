/*
 * Decides whether the line the cursor was on when the form opened lies inside a spline block fold.
 * IsOnSplineFold takes the fold at that line and hands it to
 * GetParentWhichIsDirectChildOfSplineBlock, which climbs the fold tree to a fold whose parent is a
 * ';FOLD' spline or PTP spline fold. When such a fold is found, its parent, the block itself, is
 * tested instead of the innermost fold.
 */
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.BasisTech.InlineForms.Helper
{
    public static class CheckFold
    {
        public static bool IsOnSplineFold(Module module)
        {
            var fold = module.FoldModel.GetFoldByLineNumber(module.LineCursorWasOnOpening);

            if (fold == null)
            {
                return false;
            }

            var splineBlockChild = GetParentWhichIsDirectChildOfSplineBlock(fold);

            if (splineBlockChild != null)
            {
                // splineBlockChild is the direct child, so its parent is the spline block itself.
                fold = splineBlockChild.Parent;
            }

            // Example: with the cursor on the block's start line and that fold closed, this is
            // true and the method returns false.
            var isCursorOnClosedFoldAtTheBeginningOfFold =
                module.LineCursorWasOnOpening == fold.StartLine.LineNumber && module.CursorWasOnClosedFoldOnOpening;
            // Only lines inside the block qualify: the fold's end line is excluded, and so is a
            // closed start line.
            if (fold.IsSplineFold() && fold.EndLine.LineNumber != module.LineCursorWasOnOpening &&
                !isCursorOnClosedFoldAtTheBeginningOfFold)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first fold whose parent is a spline or PTP spline fold with ';FOLD' text,
        /// trimmed and compared case-insensitively. The search starts with the argument itself. It
        /// returns null once the walk passes the root.
        /// </summary>
        private static FoldModelFold GetParentWhichIsDirectChildOfSplineBlock(FoldModelFold childFoldModelFold)
        {
            while (childFoldModelFold != null)
            {
                if (childFoldModelFold.Parent != null &&
                    (childFoldModelFold.Parent.Text.Trim()
                         .StartsWith(";FOLD", true, global::System.Globalization.CultureInfo.InvariantCulture) &&
                     childFoldModelFold.Parent.IsSplineFold() ||
                     (childFoldModelFold.Parent != null &&
                      childFoldModelFold.Parent.Text.Trim().StartsWith(";FOLD", true,
                          global::System.Globalization.CultureInfo.InvariantCulture) &&
                      childFoldModelFold.Parent.IsPtpSplineFold())))
                {
                    break;
                }

                childFoldModelFold = childFoldModelFold.Parent;
            }

            return childFoldModelFold;
        }
    }
}
