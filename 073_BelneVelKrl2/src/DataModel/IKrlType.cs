using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Interface to encapsulate KRL data type information into a proxy object that can be related to a managed type.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Interface naming pattern.")]
    public interface IKrlType
    {
        /// <summary>
        /// Gets the KRL type name expected to be found within a syntax tree.
        /// </summary>
        string KrlName { get; }

        /// <summary>
        /// Gets the type of the project model type representing the KRL data type.
        /// </summary>
        /// <remarks>The value may be null if there is no project model type for the virtualized type.</remarks>
        [CanBeNull]
        Type ManagedType { get; }
        
        /// <summary>
        /// Checks whether the type supports the bracket ([]) array operator.
        /// </summary>
        /// <remarks>The method does not give information about the amount of dimensions or the values held by the array.</remarks>
        /// <returns><c>true</c> if the type supports the array operator, <c>false</c> otherwise.</returns>
        bool IsArrayType();
    }
}
