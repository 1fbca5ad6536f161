using System;

namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// Arguments for a program state changed event.
    /// </summary>
    public class ProgramStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The new program state value that has been changed.
        /// </summary>
        public readonly ProStates NewProState;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="newProState">The new program state.</param>
        public ProgramStateChangedEventArgs(ProStates newProState)
        {
            // Only the new state is carried, so handlers cannot tell which state was left.
            NewProState = newProState;
        }
    }
}
