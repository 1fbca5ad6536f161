namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// Production interpreter call stack entry.
    /// </summary>
    /// <remarks>
    /// The first stack entry represents the interpreter task itself (e.g. IR_TASK.SRC).</br>
    /// The step mode stack displayed in smartHMI is the reverse call stack without interrupt programs.
    /// </remarks>
    public class CallerStackItem
    {
        /// <summary>
        /// Gets a value indicating if the program has been called or started by an interrupt.
        /// </summary>
        public readonly bool Interrupt;

        /// <summary>
        /// Gets the name and line number of the program in call stack.
        /// </summary>
        public readonly KRLLinePragma LinePragma;

        /// <summary>
        /// Gets a value indicating whether the program appears in the step mode reverse call stack.
        /// </summary>
        public readonly bool Visible;

        /// <summary>
        /// Creates a new instance with the specified some properties.
        /// </summary>
        /// <param name="visible">True if this program appears in the step mode reverse call stack (not hidden).</param>
        /// <param name="interrupt">Specifies if the program has been called or started by an interrupt.</param>
        /// <param name="fullName">The full file name of the program in the call stack.</param>
        /// <param name="lineNumber">The current line number of the program in the call stack.</param>
        public CallerStackItem(bool visible, bool interrupt, string fullName, int lineNumber)
            : this(visible, interrupt, new KRLLinePragma(fullName, lineNumber))
        {
        }

        /// <summary>
        /// Creates a new instance with the specified some properties.
        /// </summary>
        /// <param name="visible">True if this program appears in the step mode reverse call stack (not hidden).</param>
        /// <param name="interrupt">Specifies if the program has been called or started by an interrupt.</param>
        /// <param name="linePragma">The name and line number of the program in the stack.</param>
        public CallerStackItem(bool visible, bool interrupt, KRLLinePragma linePragma)
        {
            // Fields are readonly, so a stack entry cannot change once built; ProgramInformation
            // copies entries field by field instead of sharing them.
            this.Visible = visible;
            this.Interrupt = interrupt;
            this.LinePragma = linePragma;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"({LinePragma}; Visible={Visible}; Interrupt={Interrupt})";
        }
    }
}
