/*
 * Base exception for failing macros, offering the standard exception constructors, each forwarding
 * straight to Exception.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace BelneVel.Editors.Common.Snippets.Macros
{
    /// <summary>
    /// The exception that is thrown when an macro fails.
    /// </summary>
    public class MacroException : Exception
    {
        #region Constructors (3)

        public MacroException()
        {
        }

        public MacroException(string message) : base(message)
        {
        }

        public MacroException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion Constructors

        #region Protected Constructors (1) 

        /// <summary>
        /// Restores the exception from serialized data. Derived exceptions such as
        /// MacroCompilerException chain to this constructor.
        /// </summary>
        protected MacroException([NotNull] SerializationInfo info,
                                StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Protected Constructors
    }
}
