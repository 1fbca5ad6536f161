using System;

namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// Arguments for a program information changed event.
    /// </summary>
    public class ProgramInfoChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The new program information value.<br/>
        /// Contains always mode, state, call stack and line pragma.
        /// </summary>
        public readonly ProgramInformation NewProgramInfo;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="progInfo">The new information value.</param>
        public ProgramInfoChangedEventArgs(ProgramInformation progInfo)
        {
            // Stored without copying; handlers share one instance and should treat it as
            // read-only.
            NewProgramInfo = progInfo;
        }
    }
}
