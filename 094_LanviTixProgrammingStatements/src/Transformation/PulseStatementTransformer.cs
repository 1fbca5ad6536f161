/*
 * Maps KRL calls named Pulse, in any letter case, to pulse statements and back. Reading takes the
 * output, the value and the time from the first three call arguments by position, and extracts the
 * output number from the bracketed index. Writing builds a PULSE call on $OUT from those fields.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class PulseStatementTransformer : StatementTransformer<PulseStatement, IKrlCall>
    {
        public override int Priority => -1;

        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            if (!(context.PrimaryStatement is IKrlCall call) ||
                !string.Equals(call.FunctionName, "Pulse", StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }

            return 1;
        }

        public override void TransformToKrl(PulseStatement statement, ILanviTixStatementTransformationContext context)
        {
            // OutNumber 5, PulseValue true and time "0.5" give "PULSE ($OUT[5], True, 0.5)", since
            // a bool is formatted as True or False.
            context.Append($"PULSE ($OUT[{statement.OutNumber}], {statement.PulseValue}, {statement.PulseTime})");
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlCall statement, IKrlToLanviTixTransformationContext context)
        {
            var krlCall = statement;
            // Arguments are read by position, so the call needs at least three; with fewer,
            // ElementAt throws.
            string pulse = krlCall.Arguments.ElementAt(1).ToKrl();

            var landaliaStatement = context.AddStatement<PulseStatement>();
            if (context.GetPrimaryStatement().Comment != null)
            {
                landaliaStatement.SetComment(context.GetPrimaryStatement().Comment);
                // The primary statement's comment also becomes the statement's name.
                landaliaStatement.Name = context.GetPrimaryStatement().Comment;
            }
            string stOut = krlCall.Arguments.ElementAt(0).ToKrl();
            string validTime = krlCall.Arguments.ElementAt(2).ToKrl();
            // The lazy pattern takes the text between the first "[" and the next "]", so
            // "$OUT[12]" yields 12. No bracket, or a non-integer index such as a variable, gives
            // -1.
            string search = @"(?<=\[).+?(?=\])";

            if (!int.TryParse(Regex.Match(stOut, search).Value, out var result))
            {
                result = -1;
            }

            landaliaStatement.OutNumber = result;
            // Only the text "True", in any case, counts as true; any other value reads as false.
            landaliaStatement.PulseValue = string.Equals(pulse, "True", StringComparison.OrdinalIgnoreCase);
            landaliaStatement.PulseTime = validTime;
        }
    }
}
