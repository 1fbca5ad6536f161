/*
 * Converts KRL motion statements (classic and spline forms of LIN, PTP and CIRC, plus SPL) between
 * the model and text. Reading classifies the parsed statement by its interface into a motion type
 * and a motion kind, and resets the model statement with them. It then fills in blending, spline
 * assignments, target point, relative relation and, for circular moves, help point and angle.
 * Writing rebuilds the line from the identifier, an optional _REL suffix, the points, the angle,
 * spline assignments, up to two blending parameters and the relative relation. Only spline motions
 * use the "Assignments" property, in either direction.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;

using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class MotionStatementTransformer : StatementTransformer<MotionStatement, IKrlMovementStatement>
    {
        public override int Priority => -1;

        public override void TransformToKrl(MotionStatement statement, ILanviTixStatementTransformationContext context)
        {
            // For example, identifier "CIRC", not relative, help point "P2", point "P3", angle
            // "90" and no blending give "CIRC P2, P3, CA 90".
            context.Append(statement.MotionIdentifier);

            if (statement.IsRelative)
            {
                context.Append("_REL");
            }

            context.Append(" ");

            // Only circular moves carry a help point; it is written before the target, separated
            // by a comma.
            if (statement.MotionType == MotionStatementType.Circ)
            {
                context.Append(statement.CurrentHelpPointExpression);
                context.Append(", ");
            }

            context.Append(statement.CurrentPointExpression);

            // A blank angle omits the CA clause, which matches the empty string stored when a
            // parsed circle has no angle.
            if (statement.MotionType == MotionStatementType.Circ && !string.IsNullOrWhiteSpace(statement.CircAngle))
            {
                context.Append(", CA ");
                context.Append(statement.CircAngle);
            }

            if (statement.MotionKind == MotionKind.Spline)
            {
                AppendAssignments(statement, context);
            }

            if (statement.Blending1 != BlendingParameters.NONE)
            {
                // Enum.GetName writes the blending member's own name as the KRL keyword, preceded
                // by a space.
                context.Append(string.Format(" {0}", Enum.GetName(typeof(BlendingParameters), statement.Blending1)));
            }

            if (statement.Blending2 != BlendingParameters.NONE)
            {
                context.Append(string.Format(" {0}", Enum.GetName(typeof(BlendingParameters), statement.Blending2)));
            }

            if (statement.IsRelative && statement.RelativeMotionRelation != RelativeMotionRelation.Unselected)
            {
                // The relation's enum name is upper-cased, so Trans gives " #TRANS".
                context.Append(" #" + statement.RelativeMotionRelation.ToString().ToUpperInvariant());
            }
        }

        public override void TransformToSimStatement(IKrlMovementStatement statement, IKrlToLanviTixTransformationContext context)
        {
            MotionStatement motionSimStatement = context.AddStatement<MotionStatement>();
            // Clear sets the type, kind and relative flag first, because the later steps branch on
            // the resulting MotionKind and MotionType.
            motionSimStatement.Clear(GetMotionType(statement), GetMotionKind(statement), statement.IsRelative);
            if (motionSimStatement.MotionKind == MotionKind.Spline)
            {
                this.SetSplineBlending(motionSimStatement, statement);
                // Spline statements that are not IKrlSplineSegment get an empty assignment string,
                // which writing then skips.
                motionSimStatement.Assignments = statement is IKrlSplineSegment ksplinestat ? SplineAssignments.GetAssignmentsString(ksplinestat) : string.Empty;
            }
            else
            {
                this.SetMotionBlending(motionSimStatement, statement);
            }

            // The target point is handed over as its KRL expression text.
            motionSimStatement.SetPointByKrlExpression(statement.Point.ToKrl());
            motionSimStatement.RelativeMotionRelation = GetRelativeMotionRelation(statement);
            SetCircProperties(motionSimStatement, statement);
        }
        
        /// <summary>
        /// Non-relative motions always map to Unselected, whatever RelativeDirection holds; an
        /// unknown direction throws.
        /// </summary>
        private static RelativeMotionRelation GetRelativeMotionRelation(IKrlMovementStatement statement)
        {
            if (!statement.IsRelative)
            {
                return RelativeMotionRelation.Unselected;
            }
            switch (statement.RelativeDirection)
            {
                case RelativeType.Unselected:
                    return RelativeMotionRelation.Unselected;
                case RelativeType.Trans:
                    return RelativeMotionRelation.Trans;
                case RelativeType.Rot:
                    return RelativeMotionRelation.Rot;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void AppendAssignments(MotionStatement motionStatement, ILanviTixStatementTransformationContext context)
        {
            // Reads the stored "Assignments" property with a null default. Null or empty writes no
            // WITH clause; otherwise " WITH " is followed by the stored text.
            var assignments = motionStatement.GetPropertyValue("Assignments", () => null);
            if (string.IsNullOrEmpty(assignments))
                return;
            
            context.Append(" WITH ");
            context.Append(assignments);
        }
        
        private static void SetCircProperties(MotionStatement motionStatement, IKrlMovementStatement statement)
        {
            if (motionStatement.MotionType != MotionStatementType.Circ)
            {
                return;
            }

            // The cast assumes that every statement classified as Circ implements
            // IKrlHelpPointMovement; one that does not raises InvalidCastException.
            motionStatement.SetHelpPointByKrlExpression(((IKrlHelpPointMovement) statement).HelpPoint.ToKrl());

            // The three circular interfaces are matched one by one because each exposes its own
            // Angle. A missing angle becomes an empty string.
            switch (statement)
            {
                case IKrlCircStatement circStat:
                    motionStatement.CircAngle = circStat.Angle != null ? circStat.Angle.ToKrl() : string.Empty;
                    break;
                case IKrlSCircStatement circStat:
                    motionStatement.CircAngle = circStat.Angle != null ? circStat.Angle.ToKrl() : string.Empty;
                    break;
                case IKrlSCircRelStatement circStat:
                    motionStatement.CircAngle = circStat.Angle != null ? circStat.Angle.ToKrl() : string.Empty;
                    break;
                default:
                    motionStatement.CircAngle = string.Empty;
                    break;
            }
        }

        private static MotionStatementType GetMotionType(IKrlMovementStatement statement)
        {
            // Each test lists the interfaces of one motion type; a statement matching none of them
            // throws NotSupportedException.
            if (statement is IKrlLinStatement || statement is IKrlSLinStatement || statement is IKrlSLinRelStatement)
            {
                return MotionStatementType.Lin;
            }

            if (statement is IKrlPtpStatement || statement is IKrlSPtpStatement || statement is IKrlSPtpRelStatement)
            {
                return MotionStatementType.Ptp;
            }

            if (statement is IKrlCircStatement || statement is IKrlSCircStatement || statement is IKrlSCircRelStatement)
            {
                return MotionStatementType.Circ;
            }

            if (statement is IKrlSplStatement || statement is IKrlSplRelStatement)
            {
                return MotionStatementType.Spl;
            }

            throw new NotSupportedException($"Unsupported motion type {statement.GetType()}.");
        }

        /// <summary>
        /// Classic motions read both blending parameters; spline motions go through
        /// SetSplineBlending instead.
        /// </summary>
        private void SetMotionBlending(MotionStatement motionStatement, IKrlMovementStatement statement)
        {
            motionStatement.Blending1 = GetBlending1(statement);
            motionStatement.Blending2 = GetBlending2(statement);
        }

        private void SetSplineBlending(MotionStatement motionStatement, IKrlMovementStatement movementStatement)
        {
            // A spline segment carries a single blending parameter, so only Blending1 is set and
            // Blending2 is not touched here.
            if (movementStatement is IKrlSplineSegment ksplinestat)
            {
                motionStatement.Blending1 = ksplinestat.BlendingParameter;
            }
            else
            {
                motionStatement.Blending1 = BlendingParameters.NONE;
            }
        }

        private MotionKind GetMotionKind(IKrlMovementStatement statement)
        {
            // Every S-prefixed and SPL form is Spline, only the plain LIN, PTP and CIRC interfaces
            // are Classic, and anything else throws.
            if (statement is IKrlSLinStatement || statement is IKrlSLinRelStatement)
            {
                return MotionKind.Spline;
            }

            if (statement is IKrlSPtpStatement || statement is IKrlSPtpRelStatement)
            {
                return MotionKind.Spline;
            }

            if (statement is IKrlSCircStatement || statement is IKrlSCircRelStatement)
            {
                return MotionKind.Spline;

            }
            if (statement is IKrlSplStatement || statement is IKrlSplRelStatement)
            {
                return MotionKind.Spline;
            }

            if (statement is IKrlLinStatement || statement is IKrlPtpStatement ||
                statement is IKrlCircStatement)
            {
                return MotionKind.Classic;
            }

            throw new NotSupportedException($"Unsupported motion type {statement.GetType()}.");
        }

        private BlendingParameters GetBlending1(IKrlMovementStatement movementStatement)
        {
            // IMotionBlending is tested first, so a statement implementing both interfaces reports
            // its first blending parameter rather than the segment's.
            switch (movementStatement)
            {
                case IMotionBlending motionBlending:
                    return motionBlending.FirstBlendingParameter;
                case IKrlSplineSegment ksplinestat:
                    return ksplinestat.BlendingParameter;
            }

            return BlendingParameters.NONE;
        }

        private BlendingParameters GetBlending2(IKrlMovementStatement movementStatement)
        {
            // Only IMotionBlending supplies a second parameter; every other statement gets NONE.
            if (movementStatement is IMotionBlending motionBlending)
            {
                return motionBlending.SecondBlendingParameter;
            }
            return BlendingParameters.NONE;
        }
    }
}
