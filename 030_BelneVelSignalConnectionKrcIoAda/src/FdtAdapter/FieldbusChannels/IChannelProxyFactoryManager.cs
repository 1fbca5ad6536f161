/*
 * Returns a channel proxy factory for a DTM, chosen by a bus category identifier and an XML
 * namespace.
 */
using System;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.FieldbusChannels
{
    public interface IChannelProxyFactoryManager
    {
        IChannelProxyFactory GetChannelProxyFactory(IDtmProxy dtm, Guid busCategory, string xmlNamespace);
    }
}
