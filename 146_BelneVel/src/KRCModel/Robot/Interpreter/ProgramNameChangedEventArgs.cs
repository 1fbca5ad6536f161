using System;

namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// Arguments for a program name changed event.
    /// </summary>
    public class ProgramNameChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The new program name value that has been changed.
        /// </summary>
        public readonly string NewName;

        /// <summary>
        /// The old program name value that has been changed.
        /// </summary>
        public readonly string OldName;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oldName">The old program name.</param>
        /// <param name="newName">The new program name.</param>
        public ProgramNameChangedEventArgs(string oldName, string newName)
        {
            // Both names are stored unchanged, so either may be null or equal, e.g. on first
            // selection or a reselect.
            NewName = newName;
            OldName = oldName;
        }
    }
}
