namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// Information about an executed KRL instruction.
    /// </summary>
    /// <remarks>
    /// Note that the reverse call stack display in smartHMI excludes program interrupts and hidden subprograms (see DEFFCT statement attribute!).
    /// </remarks>
    public class KRLLinePragma
    {
        /// <summary>
        /// Gets the full name of a program, extended names with attributes are normalized.
        /// </summary>
        public readonly string FullName;

        /// <summary>
        /// Specifies the line number of an executed KRL instruction.
        /// </summary>
        /// <remarks>
        /// This can be either a KRL line number or the physical file line number (see EKRLPragmaLineNumber).
        /// </remarks>
        public readonly int LineNumber;

        /// <summary>
        /// Creates a new instance that is a clone of the specified instance.
        /// </summary>
        public KRLLinePragma(KRLLinePragma source)
        {
            // Throws NullReferenceException for a null source; callers check for null before
            // copying.
            FullName = source.FullName;
            LineNumber = source.LineNumber;
        }

        /// <summary>
        /// Creates a new instance with some properties.
        /// </summary>
        public KRLLinePragma(string fullName, int lineNumber)
        {
            FullName = fullName;
            LineNumber = lineNumber;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            KRLLinePragma other = obj as KRLLinePragma;
            if (other == null)
            {
                return false;
            }

            if (this.FullName != other.FullName)
            {
                return false;
            }

            if (this.LineNumber != other.LineNumber)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Throws for a null FullName, although Equals accepts it; XOR of name and line is
            // symmetric, so it stays consistent with Equals.
            return FullName.GetHashCode() ^ LineNumber.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // The text has no closing parenthesis.
            return $"(Fullname: {FullName}, Line: {LineNumber}";
        }
    }
}
