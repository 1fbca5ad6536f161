using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// An error that is thrown by the data model when a variable is added to it that is not supported
    /// </summary>
    public class TypeNotSupportedException : DataModelException
    {
        /// <summary>Initializes a new instance of the <see cref="TypeNotSupportedException"/> class.</summary>
        /// <param name="type">The type.</param>
        public TypeNotSupportedException(Type type) : base($"The type {type.FullName} is not supported by the data model functions.")
        {
            // The constructor reads FullName before this assignment, so a null type throws
            // NullReferenceException.
            Type = type;
        }

        /// <summary>Gets the type.</summary>
        /// <value>The type.</value>
        public Type Type { get; }
    }
}
