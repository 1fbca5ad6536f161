using System.Collections.Generic;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes a MultiProg data type.
    /// </summary>
    public interface IMpDataType
    {
        /// <summary>
        /// Gets the name of the data type.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a value indicating whether the type is an array type.
        /// </summary>
        bool IsArray { get; }

        /// <summary>
        /// Gets a value indicating whether the type is a struct type.
        /// </summary>
        bool IsStruct { get; }

        /// <summary>
        /// Gets the type of List elements.
        /// </summary>
        string ArrayElementType { get; }

        /// <summary>
        /// Gets the indices of the array variable. It's empty if the variable is not an array; null if not applicable.
        /// </summary>
        IList<int> ArrayIndices { get; }
    }
}
