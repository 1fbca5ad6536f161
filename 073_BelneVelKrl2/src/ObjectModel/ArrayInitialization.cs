/*
 * Models the initialisation of one array element in a data list, NAME[i,j]=constant, as an id
 * reference plus a constant. The reference supplies both the name and the indices. Indices asks it
 * for each position through GetIndex, and HasValidIndices is false if any of those comes back
 * null. ToKrl writes the indented reference, '=', the constant and any trailing comment.
 * GetElements yields the same children in that source order and skips the ones that are null.
 * Clone copies the position and the comment text, then clones each child with the new instance
 * passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// NAME[1,2]=constant: the initialisation of one array element in a data list.
    /// </summary>
    internal class ArrayInitialization : Declaration, IKrlArrayInitialization, IConstantHolding, IMultiElementLine
    {
        public IdReference IdReference { get; internal set; }

        public IKrlConstant Constant { get; set; }

        public string ArrayName => IdReference?.Name;

        public string Identifier => ArrayName;

        public IKrlIdentifierReference IdentifierReference => IdReference;

        /// <summary>
        /// A new list is built on every read, with one entry per index of the reference in order.
        /// It is empty when the reference or its index list is null.
        /// </summary>
        public IReadOnlyCollection<int?> Indices =>
            Enumerable.Range(0, IdReference?.Indices?.Count ?? 0).Select(i => IdReference.GetIndex(i)).ToList();

        /// <summary>
        /// False for an empty list, so a name written without brackets never counts as having valid
        /// indices.
        /// </summary>
        public bool HasValidIndices => Indices.Count > 0 && Indices.All(i => i.HasValue);

        public IVariableDeclaration GetArrayDeclaration()
        {
            // Null when there is no reference, or when the declaration it finds is not a variable
            // declaration.
            return IdReference?.GetDeclaration() as IVariableDeclaration;
        }

        public string GetComment() => Comment;

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.VisitArrayInitialization(this);
        }

        public override object Clone()
        {
            var clone = new ArrayInitialization
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment
            };
            clone.IdReference = CloneProperty(clone, x => x.IdReference);
            clone.Constant = CloneProperty(clone, x => x.Constant);
            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            return clone;
        }

        public override string ToKrl(IFormatterContext context)
        {
            var krl = new StringBuilder();
            krl.Append(context.GetIndentation());
            // StringBuilder.Append adds nothing for a null string, so a missing reference or
            // constant can leave the line as just '=' plus the comment.
            krl.Append(IdReference?.ToKrl(context));
            krl.Append("=");
            krl.Append(Constant?.ToKrl(context));
            AppendCommentIfExisting(krl);
            return krl.ToString();
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            if (IdReference != null)
                yield return IdReference;
            if (Constant != null)
                yield return Constant;
            if (CommentElement != null)
                yield return CommentElement;
        }
    }
}
