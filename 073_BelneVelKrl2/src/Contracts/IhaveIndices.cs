namespace BelneVel.Krl2.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Nodes inheriting from <see cref="IHaveIndices"/> are able to provide array indices.
    /// </summary>
    public interface IHaveIndices : IKrlNode, ICloneable
    {
        /// <summary>
        /// Gets a collection of all IArrayIndex defintions.
        /// </summary>
        IReadOnlyList<IKrlAddition> Indices { get; }
    }
}
