using System.Collections.Generic;
using BelneVel.Debugging.Watch;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Defines the persistence of variable descriptions.
    /// </summary>
    public interface IVariableDescriptionPersistence
    {
        /// <summary>
        /// Read variable description from the persistent store.
        /// </summary>
        /// <returns><see cref="VariableDescription"/>.</returns>
        IList<VariableDescription> Read();

        /// <summary>
        /// Write variable description from the persistent store.
        /// </summary>
        /// <param name="descriptions">The variable description collection to persist.</param>
        void Write(IList<VariableDescription> descriptions);
    }
}
