/*
 * A statement-holding node whose statements sit in a StatementList and can be counted, indexed,
 * searched, added, inserted at a position and removed; Add returns an IKrlStatement.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// A node containing a list of statements.
    /// </summary>
    public interface IStatementContainer : IStatementHolder, IKrlNode, ICloneable
    {
        int Count { get; }

        StatementList Statements { get; }

        IKrlStatement this[int index] { get; }

        IKrlStatement Add(IKrlStatement statement);

        int IndexOf(IKrlStatement statement);

        void Insert(int index, IKrlStatement statement);

        void Remove(IKrlStatement statement);
    }
}
