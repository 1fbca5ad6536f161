/*
 * Converts KRL interrupt declarations between the model and text. Writing builds one line from the
 * global flag, an optional brake clause, the priority, the condition and the call. Reading copies
 * those parts from the parsed declaration and derives the brake settings from whether a brake
 * statement is present. Two private helpers map the model's brake mode to its text suffix and the
 * parser's force flags to the model's brake mode.
 */
using System;
using System.ComponentModel.Composition;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class InterruptDeclarationStatementTransformer : StatementTransformer<InterruptDeclarationStatement, IKrlInterruptDeclaration>
    {
        public override int Priority => -1;

        public override void TransformToKrl(InterruptDeclarationStatement statement, ILanviTixStatementTransformationContext context)
        {
            if (statement.IsGlobal)
            {
                context.Append("GLOBAL ");
            }
            // A global declaration with brake mode F, priority "3", condition "$IN[1]" and call
            // "REACT()" gives "GLOBAL INTERRUPT WITH BRAKE F DECL 3 WHEN $IN[1] DO REACT()". The
            // brake suffix carries its own leading space.
            context.Append("INTERRUPT" + GetBrakeIdentifier(statement) +" DECL "+ statement.Priority +" WHEN "+statement.Condition+" DO "+statement.Call);
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlInterruptDeclaration statement, IKrlToLanviTixTransformationContext context)
        {
            InterruptDeclarationStatement enterde = context.AddStatement<InterruptDeclarationStatement>();
            
            enterde.IsGlobal = statement.Global;
            enterde.Priority = statement.Priority.ToKrl();
            enterde.Condition = statement.Condition.ToKrl();
            enterde.Call = statement.Call.ToKrl();
            enterde.SetComment(statement.Comment);

            // Without a brake statement, Brake is false and the mode is None. A brake statement
            // without flags still sets Brake to true with mode None, which writes back as plain "
            // WITH BRAKE".
            if (statement.BrakeStatement == null)
            {
                enterde.Brake = false;
                enterde.BrakeMode = BrakeMode.None;
            }
            else
            {
                enterde.Brake = true;
                enterde.BrakeMode = ConvertBrakeMode(statement.BrakeStatement.Flags);   
            }
        }

        private static string GetBrakeIdentifier(InterruptDeclarationStatement statement)
        {
            // When Brake is false there is no suffix, whatever BrakeMode holds.
            if (!statement.Brake)
            {
                return string.Empty;
            }

            switch (statement.BrakeMode)
            {
                case BrakeMode.None:
                    return " WITH BRAKE";
                case BrakeMode.F:
                    return " WITH BRAKE F";
                case BrakeMode.FF:
                    return " WITH BRAKE FF";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        private static BrakeMode ConvertBrakeMode(ForceFlags brakeStatementFlags)
        {
            // Maps the three force flags one to one onto brake modes; any other value throws
            // ArgumentOutOfRangeException.
            switch (brakeStatementFlags)
            {
                case ForceFlags.None:
                    return BrakeMode.None;
                case ForceFlags.F:
                    return BrakeMode.F;
                case ForceFlags.FF:
                    return BrakeMode.FF;
                default:
                    throw new ArgumentOutOfRangeException(nameof(brakeStatementFlags), brakeStatementFlags, null);
            }
        }
    }
}
