namespace BelneVel.KrlInterpreter.Memory
{
    /// <summary>
    /// An exception for accesses to a signal that is not declared by the parser.
    /// </summary>
    public class SignalNotFoundException : MemoryException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignalNotFoundException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public SignalNotFoundException(string message)
            : base(message)
        {
        }
    }
}
