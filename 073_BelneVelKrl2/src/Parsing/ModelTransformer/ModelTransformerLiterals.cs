/*
 * Shared base for literal transformers. It reports an initial value written outside a data file,
 * underlining from the end of the declaration's last identifier to the end of that value.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using System.Linq;
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ErrorHandling;
    using BelneVel.Krl2.ObjectModel;
    using BelneVel.Krl2.Properties;

    internal abstract class ModelTransformerLiterals : BaseModelTransformer
    {
        protected void EnsureIsInDatFile(VariableDeclaration variableDeclaration, CommonTree initialization)
        {
            // Reports unless IsDatfile is exactly true. Only an error is raised; the caller still
            // assigns the constant.
            if (this.IsDatfile != true)
            {
                int lineNum = variableDeclaration.Line;
                int col = this.GetColumnOfLastIdsEnd(variableDeclaration);
                int length = ComputeLength(initialization, col);
                ErrorStrategy.ReportError(ErrorHandling.ErrorSource.Transformer, this.File, new Messenger.Message(this.File, Resources.InvalidInitialisationInSourceFile, lineNum, col, length));
            }
        }

        /// <summary>
        /// Column just past the last identifier's name, or the declaration's own column when it has
        /// no identifiers.
        /// </summary>
        protected int GetColumnOfLastIdsEnd(VariableDeclaration variableDeclaration)
        {
            IKrlIdentifier lastId = variableDeclaration.GetIds().LastOrDefault();
            if (lastId != null)
            {
                return lastId.Column + lastId.Name.Length;
            }

            return variableDeclaration.Column;
        }

        /// <summary>
        /// Length from the given column to the end of the initial value. E.g. column 10 and a last
        /// child "5" at zero-based position 20 give an end of 22 and a length of 12. A node without
        /// children measures itself.
        /// </summary>
        private static int ComputeLength(CommonTree initialization, int column)
        {
            int GetEndColumnOfLastChild()
            {
                var lastChild = initialization.Children?.LastOrDefault() ?? initialization;

                return lastChild.CharPositionInLine + 1 + lastChild.Text.Length;
            }

            // For an Aggregate node the end is the last child's zero-based position plus 2, the
            // column just after that child's first character.
            if (initialization.Text.Equals("Aggregate"))
            {
                return initialization.Children.Last().CharPositionInLine + 2 - column;
            }

            return GetEndColumnOfLastChild() - column;
        }
    }
}
