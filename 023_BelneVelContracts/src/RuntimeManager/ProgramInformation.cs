namespace BelneVel.Contracts.RuntimeManager
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Text;

    /// <summary>
    /// Program information
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class ProgramInformation
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the call stack.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false)]
        public IList<CallStackItem> CallStack { get; set; }

        /// <summary>
        /// Gets or sets the dry run line.
        /// </summary>
        [DataMember(Order = 5, IsRequired = false)]
        public LinePragma DryRunLine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the instruction is executed.
        /// </summary>
        [DataMember(Order = 6, IsRequired = false)]
        public bool InstructionExecuted { get; set; }

        /// <summary>
        /// Gets or sets the type of the interpreter.
        /// </summary>
        [DataMember(Order = 1, IsRequired = true)]
        public InterpreterType Interpreter { get; set; }

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        [DataMember(Order = 2, IsRequired = true)]
        public LinePragma Line { get; set; }

        /// <summary>
        /// Gets or sets the execution mode.
        /// </summary>
        [DataMember(Order = 7)]
        public ProModes Mode { get; set; }

        /// <summary>
        /// Gets or sets the move line.
        /// </summary>
        [DataMember(Order = 4, IsRequired = false)]
        public LinePragma MoveLine { get; set; }

        /// <summary>
        /// Gets or sets the state of the path.
        /// </summary>
        [DataMember(Order = 10, IsRequired = false)]
        public PathStates PathState { get; set; }

        /// <summary>
        /// Gets or sets the name of the point.
        /// </summary>
        [DataMember(Order = 11, IsRequired = false)]
        public string PointName { get; set; }

        /// <summary>
        /// Gets or sets the name of the selected program.
        /// </summary>
        [DataMember(Order = 8)]
        public string SelectedProgram { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(Order = 9)]
        public ProStates State { get; set; }

        #endregion

        /// <summary>
        /// A human-readable textual representation of this object.
        /// </summary>
        /// <returns>A human-readable textual representation of this object.</returns>
        public override string ToString()
        {
            // The header ends in "\n\r", while every later line uses AppendLine and so
            // Environment.NewLine. 300 is only a starting capacity; longer output still grows the
            // buffer.
            var builder = new StringBuilder("ProgramInformation:\n\r", 300);

            // The output order is fixed here and differs from the wire order, which the Order
            // values set from Interpreter (1) through PointName (11).
            builder.Append("Type: ").AppendLine(this.Interpreter.ToString());
            builder.Append("Line: ").AppendLine(this.Line.ToString());

            // A null or empty call stack leaves out the whole section, including its header and
            // the blank line after it.
            if (this.CallStack != null && this.CallStack.Count > 0)
            {
                builder.AppendLine("CallStack:");
                foreach (var item in this.CallStack)
                {
                    builder.AppendLine(item.ToString());
                }

                builder.AppendLine();
            }

            // DryRunLine, PathState and PointName are printed only when MoveLine is set, whatever
            // their own values.
            if (this.MoveLine != null)
            {
                builder.Append("MoveLine: ").AppendLine(this.MoveLine.ToString());
                builder.Append("DryRunLine: ").AppendLine(this.DryRunLine?.ToString());
                builder.Append("PathState: ").AppendLine(this.PathState.ToString());
                builder.Append("PointName: ").AppendLine(this.PointName);
            }

            builder.Append("InstructionExecuted: ").AppendLine(this.InstructionExecuted.ToString());
            builder.Append("Mode: ").AppendLine(this.Mode.ToString());
            builder.Append("State: ").AppendLine(this.State.ToString());
            // A null SelectedProgram still ends the line, because AppendLine(null) appends only
            // the newline.
            builder.Append("SelectedProgram: ").AppendLine(this.SelectedProgram);
            return builder.ToString();
        }
    }
}
