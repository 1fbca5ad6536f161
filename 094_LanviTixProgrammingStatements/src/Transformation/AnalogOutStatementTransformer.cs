/*
 * Converts analog-output statements in both directions between the LanviTix statement model and
 * KRL. On output, the statement's own text is first re-parsed as a KRL analog output. Text the
 * parser reports errors for is rejected with an ImpossibleTransformationException before anything
 * is appended. On input, one AnalogOutStatement is created per parsed node. Set mode keeps the
 * expression, delay and limits, while undo mode keeps only the signal name and comment.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class AnalogOutStatementTransformer : StatementTransformer<AnalogOutStatement, IKrlAnalogOutput>
    {
        /// <summary>
        /// Links the validation parse to the error check that follows it inside
        /// EnsureValidExpression, which replaces it before every parse.
        /// </summary>
        private ErrorStrategy errorStrategy = new SwallowErrorsStrategy();

        public override int Priority => -1;

        public override void TransformToKrl(AnalogOutStatement statement, ILanviTixStatementTransformationContext context)
        {
            string analogOutputString = statement.ToString();
            // Validation runs before Append, so an invalid statement throws without leaving
            // partial text in the context.
            EnsureValidExpression(analogOutputString);
            context.Append(analogOutputString);
        }

        public override void TransformToSimStatement(IKrlAnalogOutput statement, IKrlToLanviTixTransformationContext context)
        {
            switch (statement.Switch)
            {
                case IoMode.Set:
                    AnalogOutStatement analogOutSetStatement = context.AddStatement<AnalogOutStatement>();
                    analogOutSetStatement.Mode = IoMode.Set;
                    analogOutSetStatement.SignalName = statement.Identifier.Name;
                    analogOutSetStatement.Expression = statement.Expression.ToKrl();
                    // Delay, maximum and minimum are optional in the parsed node; when one is
                    // absent, the model property is set to null rather than to KRL text.
                    analogOutSetStatement.Delay = statement.Delay?.ToKrl();
                    analogOutSetStatement.Maximum = statement.Maximum?.ToKrl();
                    analogOutSetStatement.Minimum = statement.Minimum?.ToKrl();
                    analogOutSetStatement.SetComment(statement.Comment);
                    break;

                // Undo mode carries no expression, delay or limits, so only the signal name and
                // comment are copied.
                case IoMode.Undo:
                    AnalogOutStatement analogOutUndoStatement = context.AddStatement<AnalogOutStatement>();
                    analogOutUndoStatement.Mode = IoMode.Undo;
                    analogOutUndoStatement.SignalName = statement.Identifier.Name;
                    analogOutUndoStatement.SetComment(statement.Comment);
                    break;

                // Any other switch mode has no model representation and aborts the transformation.
                default:
                    throw new ImpossibleTransformationException(
                        $"Cannot transform statement from type {statement.GetType()} " +
                        $"with SwitchMode {statement.Switch}");
            }
        }

        private void EnsureValidExpression(string krlStatement)
        {
            errorStrategy = new SwallowErrorsStrategy();
            // The parsed result is discarded; the call is made only so the strategy collects any
            // parse errors for the check below.
            BelneVel.Krl2.Statements.FromString<IKrlAnalogOutput>(krlStatement, errorStrategy);
            // A fresh strategy instance is used for each call, so only errors from this parse
            // count here.
            if (errorStrategy.HasErrors)
            {
                throw new ImpossibleTransformationException("The expression " + krlStatement + " is not valid.");
            }
        }
    }
}
