/*
 * Creates a process channel proxy for an FDT channel from channel parameters given as XML.
 */
using System.Xml.Linq;
using Jigfdt.Fdt100;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
    public interface IChannelProxyFactory
    {
        ProcessChannelProxy GetChannelProxy(IFdtChannel channel, XDocument channelParameters);
    }
}
