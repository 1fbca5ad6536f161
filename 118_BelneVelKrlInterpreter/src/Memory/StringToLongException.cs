using System;

namespace BelneVel.KrlInterpreter.Memory
{
    /// <summary>
    /// This exception is thrown when a <see cref="string"/> is converted to a <see cref="char"/> array, but the string does not fit into array length.
    /// </summary>
    public class StringToLongException : MemoryException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringToLongException"/> class.
        /// </summary>
        /// <param name="stringValue">The original string that should be converted.</param>
        /// <param name="maximumLength">The maximum length of the string which could be put into the array.</param>
        public StringToLongException(string stringValue, int maximumLength)
            : base(InterpreterError.StringToLong(stringValue, maximumLength))
        {
            // The rejected string and its limit are kept so callers can report them.
            this.StringValue = stringValue;
            // MaximumLength is the capacity of the target CHAR array that the string exceeded.
            this.MaximumLength = maximumLength;
        }

        /// <summary>
        /// Gets the original string that should be converted.
        /// </summary>
        public string StringValue { get; }

        /// <summary>
        /// Gets the maximum length of the string which could be put into the array.
        /// </summary>
        public int MaximumLength { get; }
    }
}
