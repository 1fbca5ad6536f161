using System;
using JetBrains.Annotations;
using KRCServices = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// Production interpreter detailed state at instruction point including motion (RDC).
    /// </summary>
    public class ProgramInformationMovement : ProgramInformation
    {
        /// <summary>
        /// Creates a new instance with the properties of the specified source instance. This is a clone operation.
        /// </summary>
        public ProgramInformationMovement([NotNull] ProgramInformationMovement source)
            : base(source)
        {
            // The base constructor dereferences source first, so a null source throws there and
            // this check never fires.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Reading the obsolete property here gives a compiler warning, but keeps the clone
            // complete.
            InstructionExecuted = source.InstructionExecuted;
            DryRunLine = (source.DryRunLine != null) ? new KRLLinePragma(source.DryRunLine) : null;
            MoveLine = (source.MoveLine != null) ? new KRLLinePragma(source.MoveLine) : null;
            PathState = source.PathState;
            PointName = source.PointName;
        }

        /// <summary>
        /// Creates a new instance with the specified properties.
        /// </summary>
        /// <param name="mainLinePragma">The detected name and line number of the program.</param>
        public ProgramInformationMovement(KRLLinePragma mainLinePragma)
            : base(mainLinePragma)
        {
        }

        /// <summary>
        /// The full name and line number where the motion instruction is executed in step dryrun mode.
        /// </summary>
        /// <remarks>
        /// Obsolete, propagated to top level ProIP only!<br/>
        /// This value may be actualized later than Line!</br>
        /// </remarks>
        public KRLLinePragma DryRunLine { get; set; }

        /// <summary>
        /// True if a dynamic motion instruction finished IPO processing.
        /// </summary>
        /// <remarks>
        /// Setting is always true and is clear inhibited by <see cref="GenericAssignmentVisitor"/>.
        /// </remarks>
        [Obsolete("Propagated to top level ProIP!")]
        public bool InstructionExecuted { get; set; }

        /// <summary>
        /// The full name and line number where the last motion instruction has been executed.
        /// </summary>
        /// <remarks>
        /// Obsolete, propagated to top level ProIP only!<br/>
        /// This value may be actualized later than Line!</br>
        /// </remarks>
        public KRLLinePragma MoveLine { get; set; }

        /// <summary>
        /// The coarse path planning state of the last motion instruction.
        /// </summary>
        /// <remarks>
        /// Obsolete, propagated to top level ProIP only!<br/>
        /// This value may be actualized later than Line!</br>
        /// </remarks>
        public PathStates PathState { get; set; }

        /// <summary>
        /// The name of the point in the TOUCHUP instruction or $NULLPOS at end of program execution in run mode.
        /// </summary>
        /// <remarks>
        /// Obsolete, propagated to top level ProIP only!<br/>
        /// This value may be actualized later than Line!</br>
        /// </remarks>
        public string PointName { get; set; }

        /// <summary>Makes a string representation of this object.</summary>
        public override string ToString()
        {
            // Sections are joined without separators, e.g. "Main (…)Move (…)DryRun(…)".
            return $"{{ProIP: Main {Line}Move {MoveLine}DryRun{DryRunLine}State {PathState}Point {PointName}}}";
        }
    }
}
