using BRAVIDOR.KRC.VW.Parser;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using System.Globalization;
using BRAVIDOR.KRC.VW.Design.Interfaces;

namespace BRAVIDOR.KRC.VW.Design.Spline
{
    /// <summary>
    /// includes common used functions for spline generation (used by different interpreters)
    /// </summary>
    public class SplineFunctions
    {

        #region methods

        /// <summary>
        /// look for paramters in fold text
        /// </summary>
        /// <param name="matches">arguments of current command</param>
        /// <param name="parentStatements">reference to parent node</param>
        /// <param name="currentLine">current line of program code</param>
        /// <param name="oriType">type of orientation</param>
        /// <param name="oriTypeVisible">type of fold text</param>
        public static void SetOrientationWithFoldParms(Match matches, List<TreeNode> parentStatements, string currentLine, 
            ref string oriType, out bool oriTypeVisible)
        {
            // The fold text is matched against the whole line. Groups that did not match report
            // Success as false, and those are tested before any value is read.
            Match foldMatches = Parser.Parser.SplineMovementCommandRegex.Match(currentLine);
            oriTypeVisible = false;
            // An orientation type given explicitly in the command wins over the fold text and
            // makes the type visible.
            if (matches.Groups["OriType"].Success)
            {
                oriType = matches.Groups["OriType"].Value;
                oriTypeVisible = true;
            }
            else
            {
                if (foldMatches.Groups["OriType"].Success)
                {
                    // The fold text codes "1" and "2" are mapped to names. Any other value is
                    // taken over unchanged.
                    if (foldMatches.Groups["OriType"].Value.Equals("1"))
                    {
                        oriType = "Ignore";
                    }
                    else
                    {
                        if (foldMatches.Groups["OriType"].Value.Equals("2"))
                        {
                            oriType = "Standard";
                        }
                        else
                        {
                            oriType = foldMatches.Groups["OriType"].Value;
                        }
                    }
                }
                else
                {
                    // Without an orientation type from either source, the default is "Ignore".
                    oriType = "Ignore";
                }
            }
            // Inside a spline block, the block's orientation constant alone decides visibility and
            // overrides the result from above.
            if (parentStatements != null && parentStatements.Count > 0)
            {
                SplineBlock splTreNode = (parentStatements.First() as SplineBlock);
                if (splTreNode != null)
                {
                    oriTypeVisible = false;
                    // This cast relies on the SplineBlock constructor, which rejects any OriConst
                    // that is not a BooleanLiteral. Visibility is set only when the literal's
                    // value is 0.
                    if (((BooleanLiteral)splTreNode.OriConst.RootToken).Value == 0)
                    { 
                    oriTypeVisible = true; 
                    }
                }
            }
        }

        /// <summary>
        /// read parameter from standard code line or from fold and return in ref-parameter
        /// </summary>
        /// <param name="parentStatements">reference to parent node</param>
        /// <param name="currentLine">current line of program code</param>
        /// <param name="point">target point</param>
        /// <param name="helpPoint">help point</param>
        /// <param name="trigger">trigger index</param>
        public static void SetPoitAndTriggerWithFoldParms(List<TreeNode> parentStatements, string currentLine, ref int point, ref int helpPoint, ref int trigger)
        {
            int newPoint = point;
            int newHelpPoint = helpPoint;
            Match foldMatches = Parser.Parser.SplineMovementCommandRegex.Match(currentLine);
            // The fold values are used only when the first parent is a SplineBlock. Otherwise all
            // ref parameters keep their incoming values.
            if (parentStatements != null && parentStatements.Count > 0 &&
                (parentStatements.First() is SplineBlock))
            {
                if (foldMatches.Groups["FirstPointNo"].Success) 
                {
                    // This parse can only throw if the regex group admits non-digits. The
                    // invariant culture keeps it independent of the locale.
                    newPoint = int.Parse(foldMatches.Groups["FirstPointNo"].Value, CultureInfo.InvariantCulture);
                }
                if (foldMatches.Groups["SecondPointNo"].Success) 
                {
                    newHelpPoint = int.Parse(foldMatches.Groups["SecondPointNo"].Value, CultureInfo.InvariantCulture);
                }

                // For SCIR the first fold number is the help point and the second is the target,
                // so the two are swapped. For example, 5 and 6 give point 6 and helpPoint 5.
                if (foldMatches.Groups["Variant"].Success && foldMatches.Groups["Variant"].Value.ToUpper() == "SCIR")
                {
                    helpPoint = newPoint;
                    point = newHelpPoint;
                }
                else
                {
                    point = newPoint;
                    helpPoint = newHelpPoint;
                }

                if (foldMatches.Groups["TriggerNo"].Success)
                {
                    trigger = int.Parse(foldMatches.Groups["TriggerNo"].Value, CultureInfo.InvariantCulture);
                    // Only the last five digits are kept, so 1200042 becomes 42. A negative value
                    // keeps its sign.
                    trigger = trigger % 100000;
                }
            }
        }

        /// <summary>
        /// get the index of the store position in surrounding spline block
        /// </summary>
        /// <param name="parentStatements">reference to parent node</param>
        /// <returns>the index of the store point</returns>
        public static int GetParentBlockPointNumber(List<TreeNode> parentStatements)
        {
            // The method returns -1 when there is no parent list, the list is empty, or the first
            // parent is not a block.
            if (parentStatements != null && parentStatements.Count > 0 && 
                (parentStatements.First() is SplineBlock))
            {
                // The 'is' test above ensures the cast succeeds, so the null check that follows
                // cannot fail here.
                SplineBlock splTreNode = (parentStatements.First() as SplineBlock);
                if (splTreNode != null)
                    return splTreNode.ParentPoint;
            }
            return -1;
        }

        #endregion
    }
}
