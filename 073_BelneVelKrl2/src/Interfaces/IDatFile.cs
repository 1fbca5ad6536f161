/*
 * Contract for a KRL file that also exposes its declaration list and can be cloned.
 */
using BelneVel.Krl2.Contracts;
using System;

namespace BelneVel.Krl2.Interfaces
{
    public interface IDatFile : IKrlFile, ICloneable
    {
        IDeclarationList DeclarationList { get; }
    }
}
