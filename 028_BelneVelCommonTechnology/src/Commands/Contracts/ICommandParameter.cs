/*
 * A named parameter holding an untyped Value with typed accessors, plus a label, a unit and child
 * parameters, so that parameters can form a tree.
 */
using System.Collections.Generic;

namespace BelneVel.Common.Technology.Commands.Contracts
{
    public interface ICommandParameter
    {
        IEnumerable<ICommandParameter> Children { get; set; }
        string Label { get; set; }
        string Name { get; }
        string Unit { get; set; }
        object Value { get; set; }

        T GetValue<T>();

        void SetValue<T>(T value);
    }
}
