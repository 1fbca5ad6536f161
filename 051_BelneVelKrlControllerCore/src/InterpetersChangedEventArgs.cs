/*
 * Event data for InterpretersChanged on IKrlController: the interpreter concerned and whether it
 * was selected or deselected. Both properties are read-only once the object is built.
 */
using System;

namespace BelneVel.KrlController.Core
{
    public class InterpetersChangedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        public InterpetersChangedEventArgs(InterpreterChangeType changeType, IInterpreter interpreter)
        {
            this.ChangeType = changeType;
            this.Interpreter = interpreter;
        }

        #endregion

        #region Public Properties

        public InterpreterChangeType ChangeType { get; }

        public IInterpreter Interpreter { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Readable form for logs and debugging. The interpreter part relies on the interpreter's
        /// own ToString.
        /// </summary>
        public override string ToString()
        {
            return $"ChangeType: {this.ChangeType}, Interpreter: {this.Interpreter}";
        }

        #endregion
    }
}
