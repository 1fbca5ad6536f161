/*
 * Models a GOTO statement that holds its target's Id and an optional trailing comment. It renders
 * as indentation, "GOTO " and the target name, and it dispatches to the visitor's VisitGoto.
 * GetTargetLabel resolves the label by searching enclosing statement containers from the innermost
 * outward. Clone deep-copies the Id and the comment element and re-parents both copies to the new
 * statement.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Krl2.Annotations;
    using Krl2.Contracts;
    using Krl2.Interfaces;

    /// <summary>A goto.</summary>
    internal class Goto : InstructionFlow, IKrlGoto, IMultiElementLine
    {
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new System.ArgumentNullException(nameof(visitor));
            }

            visitor.VisitGoto(this);
        }

        public override object Clone()
        {
            // The Comment value is copied here, while CommentElement is cloned below so that the
            // copy owns its own comment node.
            var result = new Goto { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn, Comment = Comment };
            var id = (Id)Id?.Clone();
            if (id != null)
            {
                result.Id = id;
                id.Parent = result;
            }

            if (CommentElement != null)
            {
                var cmt = (Comment)CommentElement.Clone();
                cmt.Parent = result;
                result.CommentElement = cmt;
            }

            return result;
        }

        public override string ToKrl(IFormatterContext context)
        {
            var sb = new StringBuilder(context.GetIndentation() + "GOTO ");
            // Id must be set; the name is written exactly as stored.
            sb.Append(Id.Name);
            AppendCommentIfExisting(sb);

            return sb.ToString();
        }

        public IKrlIdentifier Identifier => Id;

        public IKrlGotoLabel GetTargetLabel()
        {
            // Only the direct statements of each container are checked, and the first container
            // holding a matching label wins. Names compare case-insensitively, so GOTO loop finds
            // LOOP: in an outer block. The result is null when no container has the label.
            for (var stmCont = GetParentNode<IStatementContainer>(); stmCont != null; stmCont = stmCont.GetParentNode<IStatementContainer>())
            {
                var label = stmCont?.Statements.OfType<IKrlGotoLabel>().FirstOrDefault(x => string.Equals(x.Identifier.Name, Identifier.Name, System.StringComparison.InvariantCultureIgnoreCase));

                if (label != null)
                {
                    return label;
                }
            }

            return null;
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            yield return Id;
        }

        internal Id Id { get; set; }
    }
}
