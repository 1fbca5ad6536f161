/*
 * Converts between simulation speed statements and KRL comment lines of the form
 * ';@SETSIMULATIONSPEED value' or ';@SETSIMULATIONSPEED_C value'. The preparation check claims
 * empty lines whose comment carries one of these markers. SetSimulationSpeedStatement.TryParse
 * reads the speed expression and motion flag back, and GetCont builds the marker suffix when
 * writing.
 */
using System;
using System.ComponentModel.Composition;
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
    public class SetSimulationSpeedStatementTransformer : StatementTransformer<SetSimulationSpeedStatement, IKrlEmptyLine>
    {
        public override int Priority => 500;

        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            // if a set simulation speed statement is found in the statement we add the first one found
            var emptyline = context.PrimaryStatement as IKrlEmptyLine;

            if (emptyline != null)
            {
                // A missing comment becomes an empty string, which matches neither marker and so
                // gives 0.
                var comment = emptyline.Comment?.TrimStart() ?? string.Empty;

                // Each marker must be followed by a space, so '@SETSIMULATIONSPEEDX' is not
                // claimed; letter case is ignored.
                if (comment.StartsWith("@SETSIMULATIONSPEED ", StringComparison.OrdinalIgnoreCase) ||
                    comment.StartsWith("@SETSIMULATIONSPEED_C ", StringComparison.OrdinalIgnoreCase))
                    return 1;
            }

            return 0;
        }

        public override void TransformToKrl(SetSimulationSpeedStatement statement, ILanviTixStatementTransformationContext context)
        {
            // GetCont supplies the separating space. SpeedExpression '50' gives
            // ';@SETSIMULATIONSPEED 50', or ';@SETSIMULATIONSPEED_C 50' when motion related.
            context.Append($@";@SETSIMULATIONSPEED{GetCont(statement)}{statement.SpeedExpression}");
        }

        public override void TransformToSimStatement(IKrlEmptyLine statement, IKrlToLanviTixTransformationContext context)
        {
            // The statement is added before parsing, so a comment that TryParse rejects still
            // yields a statement with default values.
            var simStatement = context.AddStatement<SetSimulationSpeedStatement>();

            string speedExpression;
            bool motionRelated;

            if (SetSimulationSpeedStatement.TryParse(statement.Comment, out speedExpression, out motionRelated))
            {
                simStatement.SpeedExpression = speedExpression;
                simStatement.MotionRelated = motionRelated;
            }
        }

        private static string GetCont(SetSimulationSpeedStatement statement)
        {
            if (!statement.MotionRelated)
                return @" ";

            return "_C ";
        }
    }
}
