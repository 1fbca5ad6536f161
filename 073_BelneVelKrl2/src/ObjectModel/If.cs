/*
 * Models an IF statement with a condition Expression, a THEN block that always exists, an optional
 * ELSE block and an ENDIF node linked back through SetEndIf. ToKrl writes the IF line, raises the
 * context's indentation for each block's statements and lowers it again, then writes ELSE and
 * ENDIF at the outer level. The statement's own Comment is stored on the THEN block. Clone copies
 * each part separately and then relinks the copied ENDIF to the copy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
   
   internal class If : InstructionFlow, IKrlIf
   {
      /// <summary>
      /// Null until SetEndIf is called; SetEndIf also points the ENDIF back at this statement.
      /// </summary>
      private EndIf endIfStatement;
      
      public If()
      {
         ThenStatements = new IfThen();
      }
      
      /// <summary>
      /// With false, ElseStatements stays null and ToKrl writes no ELSE section.
      /// </summary>
      public If(bool createElseBlock)
         : this()
      {
         if (createElseBlock)
         {
            ElseStatements = new IfElse();
         }
      }
      
      public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
      {
         if (visitor == null)
         {
            throw new ArgumentNullException(nameof(visitor));
         }
         visitor.VisitIf(this);
      }
      
      /// <summary>
      /// The trailing comment of the IF line is kept on the THEN block, so reading or writing it
      /// here changes ThenStatements.Comment.
      /// </summary>
      public override string Comment
      {
         get
         {
            return ThenStatements.Comment;
         }
         set
         {
            ThenStatements.Comment = value;
         }
      }

      /// <summary>
      /// Ends at the trailing comment element when there is one, otherwise at the THEN block's
      /// EndColumn.
      /// </summary>
      public override int EndColumn
      {
         get
         {
            if (CommentElement != null)
            {
               return CommentElement.EndColumn;
            }
            else
            {
               return ThenStatements.EndColumn;
            }
         }
      }

      public IKrlExpression Expression { get; set; }
      public IKrlThenBlock Then => ThenStatements;
      public IKrlElseBlock Else => ElseStatements;

      /// <summary>
      /// Each nested statement writes its own indentation, which is why the indent is raised before
      /// a block's statements and lowered right after.
      /// </summary>
      public override string ToKrl(IFormatterContext context)
      {
         var builder = new StringBuilder();
         builder.Append(context.GetIndentation());
         builder.Append("IF ");
         builder.Append(Expression.ToKrl(context));
         builder.Append(" THEN");
         AppendCommentIfExisting(builder);
         builder.AppendLine();
         context.IncreaseIndent();

         foreach (var statement in ThenStatements.GetStatements())
         {
            builder.Append(statement.ToKrl(context));
            builder.AppendLine();
         }
         context.DecreaseIndent();
         
         if (ElseStatements != null)
         {
            builder.Append(context.GetIndentation());
            builder.Append("ELSE");
            if (Else.CommentElement != null)
            {
               // The ELSE comment is written after a semicolon on the same line as ELSE.
               builder.Append(";" + Else.Comment);
            }
            builder.AppendLine();
            
            context.IncreaseIndent();
            foreach (var statement in ElseStatements.GetStatements())
            {
               builder.Append(statement.ToKrl(context));
               builder.AppendLine();
            }
            context.DecreaseIndent();
         }
 
         builder.Append(context.GetIndentation());
         builder.Append("ENDIF");
         // No line break after ENDIF; the caller places the following text.
         if (EndIf.CommentElement != null)
         {
            builder.Append(";" + EndIf.Comment);
         }
         return builder.ToString();
      }

      public IKrlEndIf EndIf
      {
         get { return endIfStatement; }
      }

      /// <summary>
      /// The Comment set in the initializer lands on the THEN block made by the constructor, which
      /// the copied THEN block then replaces; the comment survives because IfThen.Clone copies its
      /// own Comment.
      /// </summary>
      public override object Clone()
      {
         var clone = new If
         {
            Line = Line, 
            Column = Column, 
            ParsedToLine = ParsedToLine, 
            EndColumn = EndColumn,
            Comment = Comment
         };

         clone.Expression = this.CloneProperty(clone, x => x.Expression);
         clone.ThenStatements = this.CloneProperty(clone, x => x.ThenStatements);
         clone.ElseStatements = this.CloneProperty(clone, x => x.ElseStatements);
         clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);
         // SetEndIf attaches the copied ENDIF and points it back at the clone rather than at this
         // statement.
         clone.SetEndIf(this.CloneProperty(clone, x => x.EndIf.As<EndIf>()));

         return clone;
      }

      /// <summary>
      /// Yields only the condition and any comment element; branch statements are reached through
      /// GetStatements.
      /// </summary>
      public IEnumerable<IKrlNode> GetElements()
      {
         yield return Expression;
         if (CommentElement != null)
         {
            yield return CommentElement;
         }
      }

      public IKrlNode EndElement
      {
         get { return endIfStatement; }
      }
      
      /// <summary>
      /// -1 when no ENDIF has been attached yet.
      /// </summary>
      public int EndLine
      {
         get
         {
            var endIf = EndIf;
            return endIf != null ? endIf.Line : -1;
         }
      }
      
      public IKrlNode StartElement
      {
         get { return this; }
      }

      public int StartLine
      {
         get { return Line; }
      }

      /// <summary>
      /// THEN statements first, then ELSE statements, as one flat sequence; the bodies of nested
      /// statements are not expanded here.
      /// </summary>
      public IEnumerable<IKrlStatement> GetStatements()
      {
         if (ThenStatements != null)
         {
            foreach (var statement in ThenStatements.GetStatements())
            {
               yield return statement;
            }
         }

         if (ElseStatements != null)
         {
            foreach (var statement in ElseStatements.GetStatements())
            {
               yield return statement;
            }
         }
      }

      public IfThen ThenStatements { get; internal set; }
      /// <summary>
      /// Null means the statement has no ELSE branch.
      /// </summary>
      internal IfElse ElseStatements { get; set; }

      /// <summary>
      /// A null value throws before any field is changed.
      /// </summary>
      internal void SetEndIf(EndIf value)
      {
         endIfStatement = value ?? throw new ArgumentNullException(nameof(value));
         endIfStatement.IfStatement = this;
      }
   }
}
