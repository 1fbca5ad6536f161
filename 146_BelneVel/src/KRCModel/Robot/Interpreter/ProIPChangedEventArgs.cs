using System;

namespace BelneVel.KRCModel.Robot.Interpreter
{
    /// <summary>
    /// Arguments for a process instruction pointer changed event.
    /// </summary>
    public class ProIPChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The call stack at the instruction point.
        /// </summary>
        public readonly CallerStackItem[] CallerStack;

        /// <summary>
        /// The new process instruction pointer structure.
        /// </summary>
        public readonly ProcessInstructionPointer NewIP;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="newIP">The new procee instruction pointer value.</param>
        /// <param name="callerStack">The new call stack at newIP.</param>
        public ProIPChangedEventArgs(ProcessInstructionPointer newIP, CallerStackItem[] callerStack)
        {
            // Both references are stored as given, so a handler that changes the stack array also
            // changes it for every later handler.
            NewIP = newIP;
            CallerStack = callerStack;
        }
    }
}
