/*
 * Converts generic folds into FoldStatements that hold their inner statements.
 * GetStatementTransformationCount reports how many prepared statements one fold consumes, from the
 * opening fold through its ENDFOLD. TransformToSimStatement hands the remaining statements, minus
 * the ENDFOLD, to the context to be transformed as children.
 */
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class FoldStatementTransformer : StatementTransformer<FoldStatement, IKrlFold>
    {
        public override int Priority => -1;

        /// <summary>
        /// Returns 0 when the first statement is not a fold or when its EndFold never appears.
        /// Otherwise the count includes both ends, so FOLD, two statements, ENDFOLD gives 4.
        /// </summary>
        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            IKrlFold foldStart = null;
            int transformationCount = 0;
            foreach (IKrlStatement currentStatement in context.Statements)
            {
                if (foldStart == null)
                {
                    foldStart = currentStatement as IKrlFold;
                    if (foldStart == null)
                    {
                        return 0;
                    }
                }

                transformationCount++;
                if (Equals(currentStatement, foldStart.EndFold))
                {
                    return transformationCount;
                }
            }

            return 0;
        }

        public override void TransformToKrl(FoldStatement statement, ILanviTixStatementTransformationContext context)
        {
            // Empty or whitespace text writes a bare ";FOLD", while text "Grip" writes ";FOLD
            // Grip".
            context.AppendLine(string.IsNullOrWhiteSpace(statement.Text) ? ";FOLD" : ";FOLD " + statement.Text);
            context.TransformAndAppendLine(statement.Statements);
            context.Append(";ENDFOLD");
        }

        public override void TransformToSimStatement(IKrlFold statement, IKrlToLanviTixTransformationContext context)
        {
            FoldStatement foldStatement = context.AddStatement<FoldStatement>();
            foldStatement.Text = statement.Value;

            // ToList copies the remaining statements, so the ENDFOLD can be removed without
            // altering the context's sequence; Remove drops only its first occurrence.
            var foldStatements = context.GetRemainingStatements().ToList();
            foldStatements.Remove(statement.EndFold);
            context.Transform(foldStatements, foldStatement);
        }
    }
}
