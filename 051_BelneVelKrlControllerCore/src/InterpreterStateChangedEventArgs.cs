/*
 * Event data for IInterpreter.StateChanged, holding the state before and after a transition.
 */
using System;

namespace BelneVel.KrlController.Core
{
    public class InterpreterStateChangedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// Previous comes first and current second. Swapping the arguments would report the
        /// transition backwards without any error.
        /// </summary>
        public InterpreterStateChangedEventArgs(
            InterpreterState previousState,
            InterpreterState currentState)
        {
            this.PreviousState = previousState;
            this.CurrentState = currentState;
        }

        #endregion

        #region Public Properties

        public InterpreterState CurrentState { get; }

        public InterpreterState PreviousState { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Lists the current state before the previous one, which is the reverse of the
        /// constructor's order.
        /// </summary>
        public override string ToString()
        {
            return $"CurrentState: {this.CurrentState}, PreviousState: {this.PreviousState}";
        }

        #endregion
    }
}
