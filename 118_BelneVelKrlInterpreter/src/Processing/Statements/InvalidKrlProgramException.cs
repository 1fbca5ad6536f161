/*
 * Exception for rejecting a KRL program, with constructors taking a message and optionally an
 * inner exception.
 */
using System;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    public class InvalidKrlProgramException : Exception
    {
        public InvalidKrlProgramException(string message)
            : base(message)
        {
        }

        public InvalidKrlProgramException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
