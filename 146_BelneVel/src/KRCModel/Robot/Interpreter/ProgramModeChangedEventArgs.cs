using System;

namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// Arguments for a program mode changed event.
    /// </summary>
    public class ProgramModeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The new program mode value that has been changed.
        /// </summary>
        public readonly ProModes NewProMode;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="newProMode">The new program mode.</param>
        public ProgramModeChangedEventArgs(ProModes newProMode)
        {
            // Only the new mode is carried; handlers that need the old one must keep it
            // themselves.
            NewProMode = newProMode;
        }
    }
}
