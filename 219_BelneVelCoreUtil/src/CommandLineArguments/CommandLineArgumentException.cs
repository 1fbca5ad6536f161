/*
 * The exception the command line parser throws for unknown, repeated, missing or malformed
 * arguments. The parameterless form uses a generic message, and the protected constructor supports
 * serialization.
 */
namespace BelneVel.CoreUtil.CommandLineArguments
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class CommandLineArgumentException : Exception
    {
        public CommandLineArgumentException()
            : base("Invalid command line arguments.")
        {
        }

        public CommandLineArgumentException(string message)
            : base(message)
        {
        }

        protected CommandLineArgumentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
