/*
 * Decides whether a fold is a spline or PTP spline fold. It looks through the fold's direct child
 * folds for a hidden one, whose text starts with ";FOLD ;%{H}", that holds a line beginning with
 * the keyword. Both comparisons trim the text first and ignore case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.MovementBasics
{
    public static class SplineFoldModelFoldExtension
    {
        public static bool IsSplineFold(this FoldModelFold fold)
        {
            return SearchHiddenStatementBeginningWith(fold.DirectChildFolds, "SPLINE ");
        }

        public static bool IsPtpSplineFold(this FoldModelFold fold)
        {
            // The trailing spaces matter: "PTP_SPLINE ..." does not start with "SPLINE ", so the
            // two tests cannot both match the same line.
            return SearchHiddenStatementBeginningWith(fold.DirectChildFolds, "PTP_SPLINE ");
        }

        private static bool SearchHiddenStatementBeginningWith(IEnumerable<FoldModelFold> childFolds, string startingString)
        {
            foreach (var childFold in childFolds)
            {
                if (childFold.Text.Trim().StartsWith(";FOLD ;%{H}", true, CultureInfo.InvariantCulture))
                {
                    foreach (var line in childFold.Children)
                    {
                        if (line.Text.Trim().StartsWith(startingString, true, CultureInfo.InvariantCulture))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
