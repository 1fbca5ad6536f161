/*
 * Abstract base for flow statements that own a body of statements. The constructor creates the
 * StatementList with this statement, and the container members all delegate to it. Derived classes
 * get a body that is never null and is never replaced.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
   
   internal abstract class InstructionFlowHoldingStatements : InstructionFlow, IStatementContainer
   {
      protected InstructionFlowHoldingStatements()
      {
         Statements = new StatementList(this);
      }
      
      /// <summary>
      /// The private setter is used only by the constructor, so the list stays the same object for
      /// the statement's lifetime.
      /// </summary>
      public StatementList Statements { get; private set; }
      
      public int Count
      {
         get { return Statements.Count; }
      }

      public IKrlStatement this[int index]
      {
         get { return Statements[index]; }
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
      /// Returns the added statement unchanged.
      /// </summary>
      public IKrlStatement Add(IKrlStatement statement)
      {
         this.Statements.Add(statement);
         return statement;
      }

      public IEnumerable<IKrlStatement> GetStatements()
      {
         return Statements;
      }

   }
}
