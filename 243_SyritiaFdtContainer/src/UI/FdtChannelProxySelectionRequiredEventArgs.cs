using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI
{
    /// <summary>
    /// A DTM has several channels that take a new device: one of <see cref="UsableFdtChannelProxies"/> must be chosen.
    /// </summary>
    public class FdtChannelProxySelectionRequiredEventArgs : EventArgs
    {
        public FdtChannelProxySelectionRequiredEventArgs(IList<IFdtChannelProxy> usableFdtChannelProxies)
        {
            this.UsableFdtChannelProxies = usableFdtChannelProxies;
        }

        public IList<IFdtChannelProxy> UsableFdtChannelProxies { get; }
    }
}
