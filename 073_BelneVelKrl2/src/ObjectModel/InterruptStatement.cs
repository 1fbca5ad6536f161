/*
 * Models an INTERRUPT statement made of a keyword and an optional interrupt Number. The keyword is
 * the StatementType enum name in upper case. Clone copies the type, the comment element and the
 * number.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
   internal class InterruptStatement : InstructionFlow, IKrlInterrupt
   {
      public IKrlAddition Number { get; set; }
      public InterruptStatementType StatementType { get; internal set; }
      
      public override string ToKrl(IFormatterContext context)
      {
         StringBuilder builder = new StringBuilder(context.GetIndentation());
         builder.Append("INTERRUPT ");
         if (Number != null)
         {
            // Example: a StatementType named On with Number 3 gives "INTERRUPT ON 3"; without a
            // Number only the keyword follows.
            builder.AppendFormat("{0} {1}", StatementType.ToString().ToUpper(), Number.ToKrl(context));
         }
         else
         {
            builder.Append(StatementType.ToString().ToUpper());
         }
         AppendCommentIfExisting(builder);
         return builder.ToString();
      }

      public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
      {
         if (visitor == null)
         {
            throw new ArgumentNullException(nameof(visitor));
         }
         visitor.VisitInterrupt(this);
      }

      /// <summary>
      /// StatementType is copied as a value; Number and CommentElement are cloned with the new
      /// statement passed as owner.
      /// </summary>
      public override object Clone()
      {
         var clone = new InterruptStatement
         {
            Line = Line, 
            Column = Column, 
            EndColumn = EndColumn, 
            ParsedToLine = ParsedToLine,
            Comment = Comment,
            StatementType = StatementType
         };
         clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);
         clone.Number = this.CloneProperty(clone, x => x.Number);
         return clone;
      }
   }
}
