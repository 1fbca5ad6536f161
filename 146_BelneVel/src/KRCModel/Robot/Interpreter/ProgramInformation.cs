using System;
using JetBrains.Annotations;
using PrimaryInterOp.Cross3Krc;
using KRCServices = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// Production interpreter detailed state at instruction point (RDC).
    /// </summary>
    /// <remarks>
    /// The call stack is updated with each instruction even in run mode.<br/>
    /// MAIN state is updated at the end of a program.<br/>
    /// Obsolete fields: CallerStack, SelectedName and State have been moved to top level ProIP!<br/>
    /// All locations are approximations based on the last executed code line. The motion subsystem may run up to several
    /// thousands of code lines ahead and adjust the results of a motion instruction due to ENDLESS loop robot programming.
    /// </remarks>
    public class ProgramInformation
    {
        /// <summary>
        /// Creates a new instance with the properties of the specified source instance. This is a clone operation.
        /// </summary>
        public ProgramInformation([NotNull] ProgramInformation source)
        {
            // Checked before the copy although NotNull is only a hint to tools.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            SelectedName = source.SelectedName;
            Mode = source.Mode;
            State = source.State;
            // A null Line stays null, so this copy keeps a missing line that the other
            // constructors never produce.
            Line = (source.Line != null) ? new KRLLinePragma(source.Line) : null;
            // A null or empty source stack both become an empty array, so a copy never has a null
            // CallerStack.
            if ((source.CallerStack != null) && (source.CallerStack.Length > 0))
            {
                CallerStack = new CallerStackItem[source.CallerStack.Length];
                for (Int32 index = 0; index < source.CallerStack.Length; index++)
                {
                    CallerStackItem stackItem = source.CallerStack[index];
                    CallerStack[index] = new CallerStackItem(stackItem.Visible, stackItem.Interrupt, stackItem.LinePragma.FullName, stackItem.LinePragma.LineNumber);
                }
            }
            else
            {
                CallerStack = new CallerStackItem[0];
            }
        }

        /// <summary>
        /// Creates a new instance with the specified properties.
        /// </summary>
        /// <param name="linePragma">The detected name and line number of the program.</param>
        public ProgramInformation([NotNull] KRLLinePragma linePragma)
        {
            if (linePragma == null)
            {
                throw new ArgumentNullException(nameof(linePragma));
            }

            Line = new KRLLinePragma(linePragma);
            CallerStack = new CallerStackItem[0];
        }

        /// <summary>
        /// Creates a new instance with the specified properties.
        /// </summary>
        /// <param name="fullName"> The full file name, e.g. operand of DEFFCT statement. </param>
        /// <param name="lineNumber">The detected line number of the program.</param>
        public ProgramInformation(string fullName, int lineNumber)
        {
            // Unlike the other constructors, this leaves CallerStack null, so readers must check
            // for null.
            Line = new KRLLinePragma(fullName, lineNumber);
        }

        /// <summary>
        ///  Program calling chain of main program. First item is interpreter task in case of a property change event.
        /// </summary>
        public CallerStackItem[] CallerStack { get; set; }

        /// <summary>
        /// The detected name and line number of the program.
        /// </summary>
        /// <remarks>
        /// Events and polled local variable updates are in sync with this line pragma.
        /// </remarks>
        public KRLLinePragma Line { get; set; }

        /// <summary>
        /// The production mode.
        /// </summary>
        public ProModes Mode { get; set; }

        /// <summary>
        /// The full file name, updated at next instruction.
        /// </summary>
        /// <remarks>
        /// This value equals CallerStack[0].Linepragma.FullName.
        /// </remarks>
        public string SelectedName { get; set; }

        /// <summary>
        /// The coarse production state.
        /// </summary>
        public ProStates State { get; set; }

        /// <summary>Makes a string representation of this object.</summary>
        public override string ToString()
        {
            // Shows only Line; mode, state and call stack are left out of the text.
            return $"{{ProIP: Main {Line}}}";
        }
    }
}
