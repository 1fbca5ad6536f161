/*
 * A node that also lists its signals.
 */
using System.Collections.Generic;

namespace LanviTix.FieldBus.Interfaces
{
    public interface ISignalProvider : INode, IIdentification
    {
        IEnumerable<ISignal> Signals { get; }
    }
}
