/*
 * Holds the statements of an If's THEN branch in a StatementList created with this block, and
 * counting, indexing, inserting and removing all go through that list. It also stores the comment
 * that belongs to the IF line. ToKrl returns just the keyword, since If.ToKrl writes the branch
 * contents. Clone copies the comment and every statement.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
   internal class IfThen : KrlElement, IKrlThenBlock
   {   
      private readonly StatementList statements;
      public IfThen()
      {
         statements = new StatementList(this);
      }
      
      public string Comment { get; set; }
      public IKrlComment CommentElement { get; set; }
      
      /// <summary>
      /// Always -1; line positions are taken from the owning If and its ENDIF instead.
      /// </summary>
      public int EndLine
      {
         get { return -1; }
      }

      public int StartLine
      {
         get { return -1; }
      }
      
      public StatementList Statements
      {
         get { return statements; }
      }

      public int Count
      {
         get { return this.Statements.Count; }
      }

      public IKrlStatement this[int index]
      {
         get { return this.Statements[index]; }
      }

      public int IndexOf(IKrlStatement statement)
      {
         return this.Statements.IndexOf(statement);
      }
      
      public void Insert(int index, IKrlStatement statement)
      {
         this.Statements.Insert(index, statement);
      }

      public void Remove(IKrlStatement statement)
      {
         this.Statements.Remove(statement);
      }

      /// <summary>
      /// Returns its argument unchanged.
      /// </summary>
      public IKrlStatement Add(IKrlStatement statement)
      {
         statements.Add(statement);
         return statement;
      }

      public IEnumerable<IKrlStatement> GetStatements()
      {
         return this.Statements;
      }

      /// <summary>
      /// Only the keyword; If.ToKrl writes "THEN" and the statements without calling this method.
      /// </summary>
      public override string ToKrl(IFormatterContext context)
      {
         return "THEN";
      }

      /// <summary>
      /// Each statement is cast to Statement, cloned and appended in its original order.
      /// </summary>
      public override object Clone()
      {
         var clone = new IfThen {Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn, Comment = Comment};
         clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);
         
         foreach (var statement in this.Statements)
         {
            var clonedStatement = (Statement)statement.Clone();
            clone.Add(clonedStatement);
         }
         
         return clone;
      }
   }
}
