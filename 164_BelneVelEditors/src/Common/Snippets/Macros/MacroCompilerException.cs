/*
 * Thrown when macro source fails to compile, with every compiler error in its message. Deriving
 * from MacroException lets a single handler catch both kinds.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace BelneVel.Editors.Common.Snippets.Macros
{    
    public class MacroCompilerException : MacroException
    {
        #region Constructors (3) 

        public MacroCompilerException()
        {
        }

        public MacroCompilerException(string message) : base(message)
        {
        }

        public MacroCompilerException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion Constructors 

        #region Protected Constructors (1) 

        /// <summary>
        /// This is the deserialization constructor; it only forwards to the base type.
        /// </summary>
        protected MacroCompilerException([NotNull] SerializationInfo info,
                                StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Protected Constructors 
    }
}
