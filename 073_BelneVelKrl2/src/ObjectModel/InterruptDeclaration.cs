/*
 * Models an interrupt declaration: an optional GLOBAL flag and brake, a priority, a trigger
 * condition and the call to run. ToKrl writes the declaration text only when priority, condition
 * and call are all set; otherwise it writes only the indentation and any comment. The call is held
 * internally as the concrete Call type and exposed through the interface property. GetElements
 * yields the child nodes in source order.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.Krl2.ObjectModel
{
   
   internal class InterruptDeclaration : InstructionFlow, IKrlInterruptDeclaration
   {
      public override string ToKrl(IFormatterContext context)
      {
         StringBuilder builder = new StringBuilder(context.GetIndentation());
         // Example: Global true with a brake set gives "GLOBAL INTERRUPT WITH <brake> DECL
         // <priority> WHEN <condition> DO <call>".
         if (Priority != null && Call != null && Condition != null)
         {
            if (Global)
            {
               builder.Append("GLOBAL ");
            }
            builder.Append("INTERRUPT ");
            if (BrakeStatement != null)
            {
               builder.Append($"WITH {BrakeStatement.ToKrl()} ");
            }
            builder.Append("DECL ");

            builder.Append(Priority.ToKrl());
            builder.Append(" WHEN ");
            builder.Append(Condition.ToKrl());
            builder.Append(" DO ");
            builder.Append(Call.ToKrl());
         }

         AppendCommentIfExisting(builder);

         return builder.ToString();
      }

      /// <summary>
      /// Explicit implementation so callers see the call through the interface type while code in
      /// this assembly uses Call.
      /// </summary>
      IKrlCall IKrlInterruptDeclaration.Call
      {
         get { return Call; }
      }
      
      public IKrlExpression Condition { get; set; }
      public bool Global { get; set; }
      public IKrlAddition Priority { get; set; }
      public IKrlBrake BrakeStatement { get; internal set; }

      public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
      {
         if (visitor == null)
         {
            throw new ArgumentNullException(nameof(visitor));
         }
         visitor.VisitInterruptDeclaration(this);
      }

      public override object Clone()
      {
         var clone = new InterruptDeclaration
         {
            Line = Line, 
            Column = Column, 
            EndColumn = EndColumn, 
            ParsedToLine = ParsedToLine,
            Global = Global,
            Comment = Comment
         };
         // Each child is cloned with the new declaration passed as the owner.
         clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);
         clone.Call = this.CloneProperty(clone, x => x.Call);
         clone.BrakeStatement = this.CloneProperty(clone, x => x.BrakeStatement);
         clone.Condition = this.CloneProperty(clone, x => x.Condition);
         clone.Priority = this.CloneProperty(clone, x => x.Priority);
         return clone;
      }

      /// <summary>
      /// Order: brake if present, then priority, condition and call, then the comment if present;
      /// priority, condition and call are yielded even when null.
      /// </summary>
      public IEnumerable<IKrlNode> GetElements()
      {
         if (BrakeStatement != null)
         {
            yield return BrakeStatement;
         }
         yield return Priority;
         yield return Condition;
         yield return Call;
         if (CommentElement != null)
         {
            yield return CommentElement;
         }
      }

      internal Call Call { get;  set; }
   }
}
