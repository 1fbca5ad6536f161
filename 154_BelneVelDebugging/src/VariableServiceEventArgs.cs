using System;
using System.Collections.Generic;
using BelneVel.Debugging.Watch;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Event data that carries the variables affected by a variable service event.
    /// </summary>
    public class VariableServiceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableServiceEventArgs"/> class.
        /// </summary>
        /// <param name="variables">The variables associated with the related event.</param>
        public VariableServiceEventArgs(IList<VariableReference> variables)
        {
            Variables = variables;
        }

        /// <summary>
        /// Gets the variable reference associated with the related event.
        /// </summary>
        public IList<VariableReference> Variables { get; private set; }
    }
}
