/*
 * Behaviour of the CP spline block. The generated fold holds a header line, the parameter folds
 * and a hidden fold. Then come the block statement, carrying its motion assignments and segment
 * entries, and two FoldEnds. Subclasses change the keyword, the statement built and the motion
 * assignments through the virtual members. The unit in the header and log-book text follows
 * IsCartesian.
 */
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    /// <summary>
    /// The CP spline block: SPLINE ... ENDSPLINE. The SPLINE and ENDSPLINE lines sit in hidden
    /// folds of the block's fold, and the segments kept from the block's last content stay between them.
    /// </summary>
    public class MovementBehaviourSplineBlock : MovementBehaviourDefault
    {
        internal override bool HasPosition => false;
        public override bool IsCartesian => true;
        public override Movements Movement => Movements.SplineBlock;

        protected internal override void AddElementsBefore()
        {
            // A block cannot be switched to another motion type.
        }

        protected internal override FrameData CreateFrameData()
        {
            return new FrameDataSplBlock(moveBase, moveBase.Position);
        }

        protected internal override MovementData CreateMovementData()
        {
            return new MovementDataSplineBlock(moveBase);
        }

        protected virtual string BlockName => "SPLINE";

        protected virtual InstructionMove CreateBlock(List<SplineEntry> entries, List<Assignment> assignments)
        {
            return new Spline
            {
                Entries = entries,
                Assignments = assignments,
                BlendingParameter = moveBase.IsBlendingEnabled ? BlendingParameters.C_Spl : BlendingParameters.None
            };
        }

        protected virtual IEnumerable<Assignment> CreateMotionAssignments()
        {
            // The order is velocity, the four frame assignments, then acceleration, orientation
            // type and jerk, all read from the movement data variable.
            string ldat = moveBase.MovementData.VariableName;
            yield return BehaviourKrl.Set("$VEL", "SVEL_CP", moveBase.Velocity, string.Empty, ldat);
            foreach (var assignment in CreateFrameAssignments())
            {
                yield return assignment;
            }

            yield return BehaviourKrl.Set("$ACC", "SACC_CP", ldat);
            yield return BehaviourKrl.Set("$ORI_TYPE", "SORI_TYP", ldat);
            yield return BehaviourKrl.Set("$JERK", "SJERK", ldat);
        }

        protected IEnumerable<Assignment> CreateFrameAssignments()
        {
            string frameData = moveBase.NameGeneratorVariable["FrameData"];
            yield return BehaviourKrl.Set("$TOOL", "STOOL2", frameData);
            // The frame data variable name and its field form one identifier, e.g. "FDAT1" gives
            // the argument "FDAT1.BASE_NO".
            yield return BehaviourKrl.Set("$BASE", "SBASE", frameData + ".BASE_NO");
            yield return BehaviourKrl.Set("$IPO_MODE", "SIPO_MODE", frameData + ".IPO_FRAME");
            yield return BehaviourKrl.Set("$LOAD", "SLOAD", frameData + ".TOOL_NO");
        }

        [System.Obsolete("Please use CodeGenerationProperty for specifying a custom generator.")]
        protected internal override StatementList OnGenerateKrlModel(StatementList statements)
        {
            var opening = new Fold();
            // E.g. name "SPLINE", point "S1", blending on, velocity 2 and cartesian give "SPLINE
            // S1 CONT Vel=2 m/s", followed by the data, tool/base and collision set.
            opening.Value = string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}{2} Vel={3} {4} {5}{6}{7} ;%{{PE}}",
                BlockName,
                moveBase.NameGeneratorDisplay.GetCurrentDisplayName("Point"),
                moveBase.IsBlendingEnabled ? " CONT" : string.Empty,
                moveBase.Velocity.ToString(CultureInfo.InvariantCulture),
                IsCartesian ? "m/s" : "%",
                moveBase.MovementData.DisplayName,
                BehaviourKrl.ToolAndBase(moveBase),
                BehaviourKrl.ColDetect(moveBase));
            statements.Add(opening);
            statements.Add(moveBase.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            var assignments = new List<Assignment>(CreateMotionAssignments());
            assignments.Add(BehaviourKrl.Set("$COLLMON_TOL_PRO[1]", "USE_CM_PRO_VALUES", moveBase.CurrentCDSetIndex));

            // Segments kept from the block as it was (change, paste, convert) include the hidden fold
            // markers around them; a new block gets just the markers.
            var memorized = (moveBase as BlockBase)?.MemorizedSplineContent;
            // Memorized entries are copied into a new list, so the block does not share it; a new
            // block gets a FoldEnd and then a hidden Fold, in that order.
            var entries = memorized != null && memorized.Count > 0
                ? new List<SplineEntry>(memorized)
                : new List<SplineEntry> { new SplEntryFoldEnd(), new SplEntryFold { Value = ";%{H}" } };

            // This hidden fold holds the SPLINE line; the entries' leading FoldEnd closes it, and
            // their trailing hidden Fold opens the fold around ENDSPLINE.
            statements.Add(new Fold { Value = ";%{H}" });
            statements.Add("Point", CreateBlock(entries, assignments));
            // The first FoldEnd closes the hidden fold opened by the entries, and the second
            // closes the header fold.
            statements.Add(new FoldEnd());
            statements.Add(new FoldEnd());
            return statements;
        }

        protected internal override string GetLineChangedEntryForLogBook()
        {
            return $"SN {moveBase.Module.LineCursorWasOnOpening}: {BlockName} {moveBase.Velocity} {(IsCartesian ? "m/s" : "%")}";
        }
    }
}
