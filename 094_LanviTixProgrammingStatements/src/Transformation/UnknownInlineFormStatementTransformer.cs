/*
 * Handles inline-form statements that have no dedicated model type. The number of statements that
 * TransformationUtils.SelectInlineFormStatements picks out becomes the transformation count. On
 * reading, the KRL text of every statement in the context is joined into a single
 * UnknownInlineFormStatement. On writing, that stored text is emitted unchanged, followed by the
 * comment if there is one.
 */
namespace LanviTix.Programming.Statements.Transformation
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Text;
    using LanviTix.ProgrammingCore.Statements;
    using LanviTix.ProgrammingCore.Transformation;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using KrlContracts = BelneVel.Krl2.Contracts;

    /// <summary>
    /// Provides methods for transforming <see cref="UnknownInlineFormStatement"/>.
    /// </summary>
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class UnknownInlineFormStatementTransformer : StatementTransformer<UnknownInlineFormStatement, KrlContracts.IKrlStatement>
    {
        public override int Priority => 1;

        /// <inheritdoc />
        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            // The count is the number of statements that
            // TransformationUtils.SelectInlineFormStatements picks out of context.Statements.
            var statements = TransformationUtils.SelectInlineFormStatements(context.Statements);

            var count = statements.Count();
            return count;
        }

        /// <inheritdoc />
        public override void TransformToKrl(UnknownInlineFormStatement statement, ILanviTixStatementTransformationContext context)
        {
            var comment = statement.GetComment();
            // The comment is attached after " ;" only when it has non-whitespace content;
            // otherwise the stored code is written alone.
            var line = !string.IsNullOrWhiteSpace(comment) ? statement.InlineFormCode + " ;" + comment : statement.InlineFormCode;
            context.Append(line);
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(KrlContracts.IKrlStatement statement, IKrlToLanviTixTransformationContext context)
        {
            var builder = new StringBuilder();
            // Every statement in the context becomes one line. Example: statements rendering "A"
            // and "B" give "A", newline, "B", and the trailing line break is trimmed at the end.
            IEnumerable<KrlContracts.IKrlStatement> statements = context.GetAllStatements();
            foreach (KrlContracts.IKrlStatement krlStatement in statements)
            {
                builder.AppendLine(krlStatement.ToKrl());
            }

            UnknownInlineFormStatement simStatement;
            simStatement = context.AddStatement<UnknownInlineFormStatement>();
            simStatement.InlineFormCode = builder.ToString().TrimEnd('\r', '\n');
        }
    }
}
