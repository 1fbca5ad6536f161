/*
 * Base node contract covering position by line and column, parent and module links, the parent
 * fold, a typed ancestor lookup, KRL text output, emptiness, path and source.
 */
using BelneVel.Krl2.Annotations;
using System;
using BelneVel.Krl2.ErrorHandling;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlNode : ICloneable
    {
        int Column { get; }

        int EndColumn { get; }

        int Line { get; }

        IKrlModule Module { get; }

        IKrlNode Parent { get; }

        bool HasModule { get; }

        int ParsedToLine { get; }

        IKrlFold ParentFold { get; }

        /// <summary>
        /// The type argument must be a class that implements IKrlNode.
        /// </summary>
        T GetParentNode<T>() where T : class, IKrlNode;

        string ToKrl();

        string ToKrl(IFormatterContext context);

        bool IsEmpty();

        string GetPath();

        IKrlSource GetSource();
    }
}
