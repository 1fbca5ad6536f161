/*
 * Models a jump label written as "name:" and finds the GOTO statements that target it.
 * GetGotoStatements starts at the nearest enclosing statement container and recurses into nested
 * statement holders. GetReferences scans only the direct statements of the enclosing Function.
 * Both compare names case-insensitively using the invariant culture. Cloning and visitor dispatch
 * follow the same pattern as the other statements.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System.Collections.Generic;
    using System.Linq;

    using Krl2.Annotations;
    using Krl2.Contracts;
    using Krl2.Interfaces;

    /// <summary>A goto label.</summary>
    internal class GotoLabel : InstructionFlow, IKrlGotoLabel
    {
        public override string ToKrl(IFormatterContext context)
        {
            // A label named LOOP renders as the indentation followed by "LOOP:", plus any comment.
            return AppendCommentIfExisting(context.GetIndentation() + Id.Name + ":");
        }

        public IKrlIdentifier Identifier => Id;

        public IEnumerable<IKrlGoto> GetGotoStatements()
        {
            // The nearest enclosing container is the search root, so GOTOs outside that container
            // are not found.
            var container = GetParentNode<IStatementContainer>();

            foreach (var goTo in GetGotoStatements(container.Statements))
            {
                yield return goTo;
            }
        }

        public override object Clone()
        {
            var result = new GotoLabel { Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine, Comment = Comment };
            var id = (Id)Id?.Clone();
            if (id != null)
            {
                result.Id = id;
                id.Parent = result;
            }

            var comment = (Comment)CommentElement?.Clone();
            if (comment != null)
            {
                result.CommentElement = comment;
                comment.Parent = result;
            }

            return result;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new System.ArgumentNullException(nameof(visitor));
            }

            visitor.VisitGotoLabel(this);
        }

        public Id Id { get; internal set; }

        public IEnumerable<IKrlIdentifier> GetReferences()
        {
            // Without an enclosing Function the sequence is empty.
            var function = GetParent<Function>();
            if (function == null)
            {
                yield break;
            }

            // Only top-level statements of the function are checked, so GOTOs inside nested blocks
            // are not reported here. Each match yields that GOTO's Id.
            foreach (var goTo in function.Statements.OfType<Goto>().Where(x => string.Equals(x.Id.Name, Identifier.Name, System.StringComparison.InvariantCultureIgnoreCase)))
            {
                yield return goTo.Identifier;
            }
        }

        /// <summary>
        /// Depth-first: a matching GOTO is yielded before the search descends into any statements
        /// that the same statement holds.
        /// </summary>
        private IEnumerable<IKrlGoto> GetGotoStatements(IEnumerable<IKrlStatement> statements)
        {
            foreach (var statement in statements)
            {
                var goTo = statement as IKrlGoto;
                if (goTo != null && HasSameName(goTo))
                {
                    yield return goTo;
                }

                var container = statement as IStatementHolder;

                if (container != null)
                {
                    foreach (var stmGoTo in GetGotoStatements(container.GetStatements()))
                    {
                        yield return stmGoTo;
                    }
                }
            }
        }

        private bool HasSameName(IKrlGoto gotoStatement)
        {
            return string.Equals(gotoStatement.Identifier.Name, Identifier.Name, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
