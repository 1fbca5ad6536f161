/*
 * A structure value: its elements keyed by name through the read-only dictionary it extends, plus
 * its type name.
 */
using System.Collections.Generic;

namespace BelneVel.KrlController.Core.Memory
{
    public interface IStructureValue : IReadOnlyDictionary<string, IStructureElementValue>
    {
        string TypeName { get; }
    }
}
