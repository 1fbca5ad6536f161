/*
 * Event data for IInterpreter.StepModeChanged, holding the step mode before and after the change.
 */
using System;

namespace BelneVel.KrlController.Core
{
    public class StepModeChangedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        public StepModeChangedEventArgs(StepMode previous, StepMode current)
        {
            this.Previous = previous;
            this.Current = current;
        }

        #endregion

        #region Public Properties

        public StepMode Current { get; }

        public StepMode Previous { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Prints Current first, which is the reverse of the constructor's argument order.
        /// </summary>
        public override string ToString()
        {
            return $"Current: {this.Current}, Previous: {this.Previous}";
        }

        #endregion
    }
}
