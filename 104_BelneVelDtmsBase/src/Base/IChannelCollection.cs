/*
 * FDT channel collection that also enumerates as IChannelBase and exposes a SyncRoot object.
 */
using System.Collections.Generic;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Base
{
    public interface IChannelCollection : IFdtChannelCollection, IEnumerable<IChannelBase>
    {
        object SyncRoot { get; }
    }
}
