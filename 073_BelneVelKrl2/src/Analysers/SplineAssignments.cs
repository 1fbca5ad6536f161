/*
 * Decides whether an assignment target, given by its identifier name, is allowed inside a spline
 * segment or spline block. The overloads taking an assignment reduce it to its identifier name and
 * pass it on, so all decisions happen in the two name-based methods. Those methods check three
 * fixed name sets and a special `$CIRC_MODE` rule for circular segments. All sets compare with
 * ordinal ignore-case, so "$vel" matches "$VEL".
 */
namespace BelneVel.Krl2.Analysers
{
    using System;
    using System.Collections.Generic;
    using Contracts;

    internal static class SplineAssignments
    {
        /// <summary>
        /// Looks upward from the assignment: an enclosing segment takes precedence over an
        /// enclosing block, so an assignment inside a segment inside a block follows segment rules.
        /// </summary>
        internal static bool IsValid(IKrlAssignment assignment)
        {
            // first try contained spline segment
            var splineSegment = assignment.GetParentNode<IKrlSplineSegment>();
            if (splineSegment != null)
            {
                return IsValid(splineSegment, assignment.IdReference.Name);
            }

            // ok, try the containing spline block if any
            // PTP spline-segments are not 'ElementKinds'
            var splineBlock = assignment.GetParentNode<IKrlSplineBlock>();
            // With neither a segment nor a block above it, the result is true.
            return splineBlock == null || IsValid(splineBlock, assignment.IdReference.Name); // OK for "normal" assignments
        }

        internal static bool IsValid(IKrlSplineSegment splineSegment, IKrlAssignment assignment)
        {
            return IsValid(splineSegment, assignment.IdReference.Name);
        }

        /// <summary>
        /// For a segment, a variable is allowed if it is allowed everywhere, or if it is $CIRC_MODE
        /// on a circular segment. Otherwise a standalone segment accepts names from
        /// AllowedInBlock or AllowedForSegmentOnly, and a segment inside a block accepts only names from
        /// AllowedForSegmentOnly.
        /// </summary>
        internal static bool IsValid(IKrlSplineSegment splineSegment, string variableName)
        {
            // Both arguments are required; null throws instead of returning false.
            if (splineSegment == null)
            {
                throw new ArgumentNullException(nameof(splineSegment));
            }

            if (variableName == null)
            {
                throw new ArgumentNullException(nameof(variableName));
            }

            if (AllowedEverywhere.Contains(variableName))
            {
                return true;
            }

            // `$CIRC_MODE` is accepted only on SCIRC and SCIRC_REL segments. On any other segment
            // kind it must appear in one of the sets or it is rejected.
            if (IsValidCircMode(splineSegment, variableName))
            {
                return true;
            }

            // Example: "$TOOL" is not in AllowedEverywhere and is not `$CIRC_MODE`. On a segment
            // without a block it passes here through AllowedInBlock. On a segment inside a block
            // it falls through and fails, because AllowedForSegmentOnly lacks it.
            if (IsSingleSplineStatement(splineSegment))
            {
                if (AllowedInBlock.Contains(variableName))
                {
                    return true;
                }

                return AllowedForSegmentOnly.Contains(variableName);
            }

            if (AllowedForSegmentOnly.Contains(variableName))
            {
                return true;
            }

            return false;
        }

        internal static bool IsValid(IKrlSplineBlock splineBlock, IKrlAssignment assignment)
        {
            return IsValid(splineBlock, assignment.IdReference.Name);
        }

        internal static bool IsValid(IKrlSplineBlock splineBlock, string variableName)
        {
            if (splineBlock == null)
            {
                throw new ArgumentNullException(nameof(splineBlock));
            }

            if (variableName == null)
            {
                throw new ArgumentNullException(nameof(variableName));
            }

            // A block never consults AllowedForSegmentOnly, so "$EX_AX_IGNORE" is rejected on a
            // block but accepted on a segment.
            if (AllowedEverywhere.Contains(variableName) || AllowedInBlock.Contains(variableName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Names accepted on both segments and blocks, wherever the segment sits.
        /// </summary>
        private static readonly HashSet<string> AllowedEverywhere = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "$VEL",
            "$ACC",
            "$VEL_AXIS",
            "$ACC_AXIS",
            "$GEAR_JERK",
            "$VEL_EXTAX",
            "$ACC_EXTAX",
            "$ORI_TYPE",
            "$CIRC_TYPE",
            "$JERK",
            "$DERI",
            "$TENSION",
            "$SYNC_ID",
            "$ROTSYS",
            "$COLLMON_TOL_PRO",
            "$COLLMON_IDX",
        };

        /// <summary>
        /// Names accepted only on segments, never on a block.
        /// </summary>
        private static readonly HashSet<string> AllowedForSegmentOnly = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "$EX_AX_IGNORE",
        };

        /// <summary>
        /// Names accepted on a block and on a segment that has no block, but not on a segment
        /// inside a block.
        /// </summary>
        private static readonly HashSet<string> AllowedInBlock = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "$TOOL",
            "$BASE",
            "$IPO_MODE",
            "$LOAD",
            "$LOAD_A1",
            "$LOAD_A2",
            "$LOAD_A3",
            "$APO",
            "$LASER_MODE",
            "$EXT_IPO_MODE",
            "$SPL_VEL_MODE",
            "$SPL_VEL_RESTR",
            "$SYNC_LIST",
            "$ECO_LEVEL",
            "$SPL_ORI_JOINT_AUTO",
            "$JOINT_OFFSET",
            "$MOTION_MODE",
        };

        private static bool IsSingleSplineStatement(IKrlSplineSegment splineSegment)
        {
            // A null Block marks a standalone spline statement.
            return splineSegment.Block == null;
        }

        private static bool IsValidCircMode(IKrlSplineSegment splineSegment, string variableName)
        {
            return (splineSegment is IKrlSCircStatement || splineSegment is IKrlSCircRelStatement) &&
                string.Equals("$CIRC_MODE", variableName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
