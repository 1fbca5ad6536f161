/*
 * Converts KRL INTERRUPT ON, OFF, ENABLE and DISABLE statements between the model and text.
 * Reading maps the parser's statement type onto the model's interrupt mode. Writing prints that
 * mode by its enum name, followed by the interrupt number.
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
    public class InterruptStatementTransformer : StatementTransformer<InterruptStatement, IKrlInterrupt>
    {
        public override int Priority => -1;

        public override void TransformToKrl(InterruptStatement statement, ILanviTixStatementTransformationContext context)
        {
            // The mode is written by its enum name, so the member names must match the KRL
            // keywords: mode ON with number "2" gives "INTERRUPT ON 2".
            context.Append("INTERRUPT " + statement.InterruptMode + " " + statement.Number);
            context.Append(GetComment(statement, context));
        }

        public override void TransformToSimStatement(IKrlInterrupt statement, IKrlToLanviTixTransformationContext context)
        {
            InterruptStatement enterst = context.AddStatement<InterruptStatement>();
            enterst.InterruptMode = ToInterruptMode(statement.StatementType);
            // The number is kept as KRL expression text, not parsed to an integer.
            enterst.Number = statement.Number.ToKrl();
            enterst.SetComment(statement.Comment);
        }

        private static InterruptMode ToInterruptMode(InterruptStatementType statementType)
        {
            // Only the four known statement types map; any other value throws
            // InvalidOperationException naming the type.
            switch (statementType)
            {
                case InterruptStatementType.INTERRUPT_ON:
                    return InterruptMode.ON;
                case InterruptStatementType.INTERRUPT_OFF:
                    return InterruptMode.OFF;
                case InterruptStatementType.INTERRUPT_ENABLE:
                    return InterruptMode.ENABLE;
                case InterruptStatementType.INTERRUPT_DISABLE:
                    return InterruptMode.DISABLE;
                default:
                    throw new InvalidOperationException($"Unknown statement type {statementType}.");
            }
        }
    }
}
