/*
 * Translates BRAKE statements, mapping the model's BrakeMode to the KRL force flags and back.
 * Output is the keyword, an optional mode suffix and the comment. Input reads the flags of the
 * parsed brake node.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class BrakeStatementTransformer : StatementTransformer<BrakeStatement, IKrlBrake>
    {
        public override int Priority => -1;

        public override void TransformToKrl(BrakeStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append("BRAKE");
            context.Append(ComputeBrakeMode(statement));
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlBrake statement, IKrlToLanviTixTransformationContext context)
        {
            BrakeStatement brakeStatement = context.AddStatement<BrakeStatement>();
            brakeStatement.BrakeMode = IsStopMode1(statement);
            brakeStatement.SetComment(statement.Comment);
        }

        /// <summary>
        /// Returns the suffix with its leading space. F yields "BRAKE F", FF yields "BRAKE FF", and
        /// any other mode, including None, yields a bare "BRAKE".
        /// </summary>
        private static string ComputeBrakeMode(BrakeStatement statement)
        {
            switch (statement.BrakeMode)
            {
                case BrakeMode.F:
                    return " F";
                case BrakeMode.FF:
                    return " FF";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps the parsed force flags to the model mode. Flags other than F or FF give None, which
        /// ComputeBrakeMode later writes as BRAKE with no suffix.
        /// </summary>
        private static BrakeMode IsStopMode1(IKrlBrake statement)
        {
            switch (statement.Flags)
            {
                case ForceFlags.F:
                    return BrakeMode.F;
                case ForceFlags.FF:
                    return BrakeMode.FF;
                default:
                    return BrakeMode.None;
            }
        }
    }
}
