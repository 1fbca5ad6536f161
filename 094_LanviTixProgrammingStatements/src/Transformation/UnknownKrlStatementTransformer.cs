/*
 * Stores any KRL statement as raw text in an UnknownKrlStatement and writes that text back
 * unchanged. It claims one statement whatever the context holds and has the lowest possible
 * Priority value, int.MinValue.
 */
namespace LanviTix.Programming.Statements.Transformation
{
    using System.ComponentModel.Composition;
    using LanviTix.ProgrammingCore.Transformation;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using KrlContracts = BelneVel.Krl2.Contracts;

    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class UnknownKrlStatementTransformer : StatementTransformer<UnknownKrlStatement, KrlContracts.IKrlStatement>
    {
        public override int Priority => int.MinValue;

        /// <summary>
        /// Returns 1 without inspecting the context, so this transformer accepts whatever statement
        /// is offered.
        /// </summary>
        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            return 1;
        }

        /// <inheritdoc />
        public override void TransformToKrl(UnknownKrlStatement statement, ILanviTixStatementTransformationContext context)
        {
            // No separate comment is appended; the text stored from ToKrl is written exactly as it
            // was read.
            context.Append(statement.Krl);
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(KrlContracts.IKrlStatement statement, IKrlToLanviTixTransformationContext context)
        {
            context.AddStatement<UnknownKrlStatement>().Krl = statement.ToKrl();
        }
    }
}
