using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI
{
    /// <summary>
    /// Chooses one of the channels offered; null when none was chosen.
    /// </summary>
    public delegate IFdtChannelProxy FdtChannelProxySelectionRequiredEventHandler(object sender, FdtChannelProxySelectionRequiredEventArgs e);
}
