using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// An exception that is thrown when a <see cref="KrlVariable"/> is used, that was invalidated.
    /// </summary>
    public class VariableInvalidatedException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="VariableInvalidatedException"/> class.</summary>
        /// <param name="name">The variable name.</param>
        public VariableInvalidatedException(string name) : base($"The variable {name} was already invalidated and can not longer be used. This normally happens when it was deleted.")
        {
        }
    }
}
