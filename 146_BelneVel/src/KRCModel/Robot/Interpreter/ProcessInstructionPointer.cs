namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// The KRC step mode stop condition. A step mode break occurs when motion, program main execution and a motion has finished.
    /// </summary>
    public class ProcessInstructionPointer
    {
        /// <summary>
        /// True if a dynamic motion instruction finished IPO processing.
        /// </summary>
        public readonly bool I_Executed;

        /// <summary>
        /// The detected name and line number of the program.
        /// </summary>
        public readonly KRLLinePragma LinePragma;

        /// <summary>
        /// The full name and line number where the last motion instruction has been executed.
        /// </summary>
        /// <remarks>
        /// This value may be actualized later than Line!
        /// </remarks>
        public readonly KRLLinePragma MoveLinePragma;

        /// <summary>
        /// The coarse path planning state of the last motion instruction.
        /// </summary>
        /// <remarks>
        /// This value may be actualized later than Line!
        /// </remarks>
        public readonly PathStates PathState;

        /// <summary>
        /// The point name in the called TOUCHUP instruction or $NULLPOS at end of program execution.
        /// </summary>
        /// <remarks>
        /// This value may be actualized later than Line!
        /// </remarks>
        public readonly string PointName;

        /// <summary>
        /// Needs a non-null Line, since the KRLLinePragma copy constructor throws on null.
        /// </summary>
        public ProcessInstructionPointer(ProgramInformationMovement movementInfo)
        {
            LinePragma = new KRLLinePragma(movementInfo.Line);
            if (movementInfo.MoveLine != null)
            {
                MoveLinePragma = new KRLLinePragma(movementInfo.MoveLine);
            }
            else
            {
                // A missing move line becomes an empty name with line 0, so subscribers never
                // receive a null MoveLinePragma.
                MoveLinePragma = new KRLLinePragma(string.Empty, 0);
            }
            I_Executed = movementInfo.InstructionExecuted;
            PathState = movementInfo.PathState;
            PointName = movementInfo.PointName;
        }
    }
}
