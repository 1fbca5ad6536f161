/*
 * Converts KRL trigger statements, plain or wrapped in a spline trigger, into TriggerStatement
 * model objects, and writes a TriggerStatement back as one KRL "TRIGGER WHEN" line. On the reading
 * side, GetStatementTransformationCount claims one statement only when the first pending statement
 * is a trigger kind. Transform(IKrlToLanviTixTransformationContext) then unwraps a spline trigger
 * and copies every field as KRL text. On the writing side, CanHandle filters by type, and
 * Transform picks the distance or path layout from TriggerType before appending the comment.
 */
namespace LanviTix.Programming.Statements.Transformation
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using LanviTix.ProgrammingCore.Statements;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using KrlContracts = BelneVel.Krl2.Contracts;
    using VCSharedContracts = TelveVo.Create3D;

    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class TriggerStatementTransformer : ILanviTixStatementToKrlTransformer, IKrlToLanviTixStatementTransformer
    {
        /// <summary>
        /// An empty statement list makes FirstOrDefault return null, which matches neither trigger
        /// kind, so the method returns 0.
        /// </summary>
        public int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            var firstStatement = context.Statements.FirstOrDefault();
            if (!(firstStatement is KrlContracts.IKrlTrigger || firstStatement is KrlContracts.IKrlSplineTrigger))
            {
                return 0;
            }

            return 1;
        }

        /// <inheritdoc />
        public void Transform(IKrlToLanviTixTransformationContext context)
        {
            // The cast in the else branch relies on the count check having accepted only
            // IKrlTrigger or IKrlSplineTrigger, so any other statement kind would throw
            // InvalidCastException here.
            var firstStatement = context.GetPrimaryStatement();
            if (firstStatement is KrlContracts.IKrlSplineTrigger splineTrigger)
            {
                TransformToSimStatement(splineTrigger.Trigger, context);
            }
            else
            {
                TransformToSimStatement((KrlContracts.IKrlTrigger)firstStatement, context);
            }
        }
        public int Priority => -1;

        public bool CanHandle(VCSharedContracts.IStatement statement)
        {
            return statement is TriggerStatement;
        }

        /// <summary>
        /// A null context throws, while a statement that is not a TriggerStatement is silently
        /// skipped and writes nothing.
        /// </summary>
        public void Transform(ILanviTixStatementTransformationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (context.Statement is TriggerStatement statement)
            {
                TransformToKrl(statement, context);
            }
        }

        /// <summary>
        /// Writes path trigger to KRL code
        /// </summary>
        private static void WritePathTrigger(TriggerStatement statement, ILanviTixStatementTransformationContext context)
        {
            // Parts are concatenated as plain text, so a null property becomes empty. Example:
            // path "0", OnStart true, delay "10" and action "$OUT[1]=TRUE" give "TRIGGER WHEN PATH
            // = 0 ONSTART DELAY = 10 DO $OUT[1]=TRUE".
            context.Append("TRIGGER WHEN PATH = " + statement.PathExpression);
            // On Start only valid for path triggers
            if (statement.TriggerOnStart)
            {
                context.Append(" ONSTART");
            }

            context.Append(" DELAY = " + statement.TriggerDelay + " DO " + statement.TriggerAction);
            // PRIO is written only when the priority text has non-whitespace content, so an empty
            // priority leaves the clause out.
            if (!string.IsNullOrWhiteSpace(statement.TriggerPriority))
            {
                context.Append(" PRIO = " + statement.TriggerPriority);
            }
        }

        /// <summary>
        /// Writes distance trigger to KRL code
        /// </summary>
        private static void WriteDistanceTrigger(TriggerStatement statement, ILanviTixStatementTransformationContext context)
        {
            // The distance layout has no ONSTART clause, so TriggerOnStart is ignored for distance
            // triggers.
            context.Append(
                "TRIGGER WHEN DISTANCE = " + statement.DistanceExpression + " DELAY = " + statement.TriggerDelay + " DO " + statement.TriggerAction);
            if (!string.IsNullOrWhiteSpace(statement.TriggerPriority))
            {
                context.Append(" PRIO = " + statement.TriggerPriority);
            }
        }

        /// <summary>
        /// Absent KRL parts such as priority or delay leave the matching model property null, and a
        /// null property is later written as empty text.
        /// </summary>
        private void TransformToSimStatement(KrlContracts.IKrlTrigger statement, IKrlToLanviTixTransformationContext context)
        {
            TriggerStatement triggerStatement = context.AddStatement<TriggerStatement>();

            triggerStatement.TriggerType = statement.TriggerType;
            triggerStatement.TriggerPriority = statement.PrioExpression?.ToKrl();

            if (statement.PathExpression != null)
            {
                triggerStatement.PathExpression = statement.PathExpression?.ToKrl();
            }
            
            if (statement.Distance != null)
            {
                triggerStatement.DistanceExpression = statement.Distance?.ToKrl();
            }

            triggerStatement.TriggerDelay = statement.DelayExpression?.ToKrl();

            // A call takes precedence, and only when its text is null or empty does the assignment
            // text become the action.
            string call = statement.Call?.ToKrl();
            triggerStatement.TriggerAction = !string.IsNullOrEmpty(call) ? call : statement.Assignment?.ToKrl();

            triggerStatement.TriggerOnStart = statement.OnStart;

            triggerStatement.SetComment(statement.Comment);
        }
        private void TransformToKrl(TriggerStatement statement, ILanviTixStatementTransformationContext context)
        {
            // Every TriggerType other than WhenDistance is written in the path layout.
            if (statement.TriggerType == KrlContracts.TriggerType.WhenDistance)
            {
                WriteDistanceTrigger(statement, context);
            }
            else
            {
                WritePathTrigger(statement, context);
            }

            // The end of the trigger action must be followed by the comment
            string commentStr = statement.GetComment();
            // The comment is placed after " ;" at the very end, behind DO and PRIO, so it cannot
            // cut off part of the trigger.
            if (!string.IsNullOrEmpty(commentStr))
            {
                context.Append(" ;" + commentStr);
            }
        }
    }
}
