/*
 * Describes a context object, which may be null, and the objects currently selected in it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Commands
{
    public interface IContextDescriptor
    {
        [CanBeNull]
        object Context { get; }

        IEnumerable<object> GetSelectedObjects();
    }
}
