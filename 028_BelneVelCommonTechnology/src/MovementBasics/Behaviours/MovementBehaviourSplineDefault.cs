using System.Collections.Generic;
using System.Globalization;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    /// <summary>
    /// Base of the spline segment behaviours (SPL, SLIN, SCIRC, SPTP). Outside a spline block a
    /// segment carries all its settings in its WITH clause; inside a block only the settings whose
    /// parameter field is switched on, the block supplies the rest.
    /// </summary>
    public abstract class MovementBehaviourSplineDefault : MovementBehaviourDefault
    {
        public abstract bool IsAllowedOutsideSplineBlock { get; }
        public abstract bool IsAllowedInSplineBlock { get; }
        public abstract bool IsAllowedInPtpSplineBlock { get; }

        protected SplineBase Spline => (SplineBase)moveBase;
        protected bool IsInBlock => Spline.IsOnSplineFold || Spline.IsOnPtpSplineFold;

        protected internal override void AddElementsBefore()
        {
            // The motion type list switches between single motions, so a segment inside a block has none.
            if (!IsInBlock && IsAllowedOutsideSplineBlock)
            {
                base.AddElementsBefore();
            }
        }

        protected internal override FrameData CreateFrameData()
        {
            return new FrameDataSpline(moveBase, moveBase.Position) { IsInSplineFold = IsInBlock };
        }

        /// <summary>The segment statement with its point(s) set.</summary>
        protected abstract SplineSegment CreateSegment();

        /// <summary>The points part of the fold line.</summary>
        protected virtual string GetPointsText() => BehaviourKrl.PointName(moveBase, moveBase.Position);

        /// <summary>The velocity assignment and the assignments taken from the movement data.</summary>
        protected abstract Assignment CreateVelocityAssignment();

        protected abstract IEnumerable<Assignment> CreateMovementDataAssignments();

        [System.Obsolete("Please use CodeGenerationProperty for specifying a custom generator.")]
        protected internal override StatementList OnGenerateKrlModel(StatementList statements)
        {
            bool outside = !IsInBlock;
            bool withVelocity = outside || Spline.IsVelocityParamEnabled;
            bool withMovementData = outside || Spline.IsSplineParamEnabled;
            bool withColDetect = outside || Spline.IsCollisionDetectParamEnabled;

            var opening = new Fold();
            opening.Value = string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}{2}{3}{4}{5}{6} ;%{{PE}}",
                Movement,
                GetPointsText(),
                outside && moveBase.IsBlendingEnabled ? " CONT" : string.Empty,
                withVelocity ? $" Vel={moveBase.Velocity.ToString(CultureInfo.InvariantCulture)} {(IsCartesian ? "m/s" : "%")}" : string.Empty,
                withMovementData ? " " + moveBase.MovementData.DisplayName : string.Empty,
                outside ? BehaviourKrl.ToolAndBase(moveBase) : string.Empty,
                withColDetect ? BehaviourKrl.ColDetect(moveBase) : string.Empty);
            statements.Add(opening);
            statements.Add(moveBase.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

            // Triggers, conditional stop and constant velocity belong to the segment that follows them.
            if (Spline.ActionData != null)
            {
                Spline.ActionData.AddStatements(statements);
            }

            var segment = CreateSegment();
            if (withVelocity)
            {
                segment.Assignments.Add(CreateVelocityAssignment());
            }

            if (outside)
            {
                string frameData = moveBase.NameGeneratorVariable["FrameData"];
                segment.Assignments.Add(BehaviourKrl.Set("$TOOL", "STOOL2", frameData));
                segment.Assignments.Add(BehaviourKrl.Set("$BASE", "SBASE", frameData + ".BASE_NO"));
                segment.Assignments.Add(BehaviourKrl.Set("$IPO_MODE", "SIPO_MODE", frameData + ".IPO_FRAME"));
                segment.Assignments.Add(BehaviourKrl.Set("$LOAD", "SLOAD", frameData + ".TOOL_NO"));
            }

            if (withMovementData)
            {
                segment.Assignments.AddRange(CreateMovementDataAssignments());
            }

            if (withColDetect)
            {
                segment.Assignments.Add(BehaviourKrl.Set("$COLLMON_TOL_PRO[1]", "USE_CM_PRO_VALUES", moveBase.CurrentCDSetIndex));
            }

            // Inside a block the block's ENDSPLINE carries the blending.
            if (outside && moveBase.IsBlendingEnabled)
            {
                segment.BlendingParameter = BlendingParameters.C_Spl;
            }

            statements.Add("Point", segment);
            statements.Add(new FoldEnd());
            return statements;
        }

        /// <summary>$VEL, $ACC, $ORI_TYPE, ... of a Cartesian segment from its LDAT.</summary>
        protected Assignment CreateCartesianVelocityAssignment()
        {
            return BehaviourKrl.Set("$VEL", "SVEL_CP", moveBase.Velocity, string.Empty, moveBase.MovementData.VariableName);
        }

        protected IEnumerable<Assignment> CreateCartesianMovementDataAssignments(bool circular)
        {
            string ldat = moveBase.MovementData.VariableName;
            yield return BehaviourKrl.Set("$ACC", "SACC_CP", ldat);
            yield return BehaviourKrl.Set("$ORI_TYPE", "SORI_TYP", ldat);
            if (circular)
            {
                yield return BehaviourKrl.Set("$CIRC_TYPE", "SCIRC_TYP", ldat);
            }

            yield return BehaviourKrl.Set("$APO", "SAPO", ldat);
            if (circular)
            {
                yield return BehaviourKrl.Set("$CIRC_MODE", "SCIRC_M", ldat);
            }

            yield return BehaviourKrl.Set("$JERK", "SJERK", ldat);
        }

        protected internal override string GetLineChangedEntryForLogBook()
        {
            return $"SN {moveBase.Module.LineCursorWasOnOpening}: {Movement} {moveBase.Position.DisplayName} " +
                   $"{moveBase.Velocity} {(IsCartesian ? "m/s" : "%")}";
        }
    }
}
