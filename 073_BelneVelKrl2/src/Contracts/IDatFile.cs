namespace BelneVel.Krl2.Contracts
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// An interface representing a KRL data file.
    /// </summary>
    public interface IDatFile : IKrlFile, IEnumerable<IKrlFilePart>, ICloneable
    {
        /// <summary>
        /// Gets the DeclarationList of the data file.
        /// </summary>
        IDeclarationList DeclarationList { get; }
    }
}
